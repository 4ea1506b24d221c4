/*
 * Shows the diagnostics view. Close shuts the window without setting DialogResult, so ShowDialog
 * returns false to its opener.
 */
namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for DiagnosticsWindow.xaml
    /// </summary>
    public partial class DiagnosticsWindow : Window
    {
        public DiagnosticsWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
