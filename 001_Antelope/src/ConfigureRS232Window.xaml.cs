namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for ConfigureRS232Window.xaml
    /// </summary>
    public partial class ConfigureRS232Window : Window
    {
        public ConfigureRS232Window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK button's command, which runs after this handler and before ShowDialog returns,
        /// writes the ticked ports into the settings.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
