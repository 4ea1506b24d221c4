namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for ConfigureWirelessWindow.xaml
    /// </summary>
    public partial class ConfigureWirelessWindow : Window
    {
        public ConfigureWirelessWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The opener keeps the edited settings only when ShowDialog returns true.
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
