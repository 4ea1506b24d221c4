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
    }
}
