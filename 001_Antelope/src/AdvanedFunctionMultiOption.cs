/*
 * Holds one choice of a multi-option advanced function: its display name, the command that selects
 * it, and whether it is selected, all fixed at construction.
 */
using System.Windows.Input;

namespace Antelope
{
    public struct AdvanedFunctionMultiOption
    {
        public AdvanedFunctionMultiOption(string name, ICommand selectCommand, bool isSelected)
            : this()
        {
            Name = name;
            SelectCommand = selectCommand;
            IsSelected = isSelected;
        }

        public string Name { get; private set; }
        public ICommand SelectCommand { get; private set; }
        public bool IsSelected { get; private set; }
    }
}
