/*
 * Confirm-or-cancel dialog: only Save sets DialogResult to true.
 */
using System.Windows;

namespace Antelope
{
    /// <summary>
    /// Interaction logic for TriggerConfigurationWindowForPulsar.xaml
    /// </summary>
    public partial class TriggerConfigurationWindowForPulsar : Window
    {
        public TriggerConfigurationWindowForPulsar()
        {
            InitializeComponent();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows setting DialogResult only on a window opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves DialogResult unset, so ShowDialog does not return true.
            this.Close();
        }
    }
}
