/*
 * Dialog whose Save sets DialogResult to true before closing, so ShowDialog returns true; Cancel
 * closes without setting it.
 */
using System.Windows;

namespace Antelope
{
    public partial class TriggerConfigurationWindow : Window
    {
        public TriggerConfigurationWindow()
        {
            InitializeComponent();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
