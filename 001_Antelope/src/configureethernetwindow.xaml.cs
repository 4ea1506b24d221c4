/*
 * Backs a dialog whose OK handler sets DialogResult to true and closes, so the caller's ShowDialog
 * returns true.
 */
namespace Antelope
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ConfigureEthernetWindow.xaml
    /// </summary>
    public partial class ConfigureEthernetWindow : Window
    {
        public ConfigureEthernetWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false at the caller.
            this.Close();
        }
    }
}
