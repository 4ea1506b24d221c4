/*
 * Shows a notice with no choice to make: OK only closes the window and sets no DialogResult.
 */
namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for DowngradingWindow.xaml
    /// </summary>
    public partial class DowngradingWindow : Window
    {
        public DowngradingWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
