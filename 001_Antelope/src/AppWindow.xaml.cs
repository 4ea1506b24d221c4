using System.Windows;

namespace Antelope
{
    /// <summary>
    /// A main window; its view model, set as DataContext by the opener, follows its closing.
    /// </summary>
    public partial class AppWindow : Window
    {
        public AppWindow()
        {
            InitializeComponent();
        }
    }
}
