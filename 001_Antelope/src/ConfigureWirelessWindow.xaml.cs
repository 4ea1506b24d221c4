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
    }
}
