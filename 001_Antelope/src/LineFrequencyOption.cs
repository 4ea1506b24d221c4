/*
 * Holds one line frequency choice: its name, the command that selects it, and whether it is
 * selected, all set only by the constructor.
 */
using System.Windows.Input;
namespace Antelope
{
    public struct LineFrequencyOption
    {
        public string Name { get; private set; }
        public ICommand SelectCommand { get; private set; }
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Chaining to this() zero-fills the struct before its auto-properties are assigned.
        /// </summary>
        public LineFrequencyOption(string name, ICommand selectCommand, bool isSelected)
            : this()
        {
            Name = name;
            SelectCommand = selectCommand;
            IsSelected = isSelected;
        }
    }
}
