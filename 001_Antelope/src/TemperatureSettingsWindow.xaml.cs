namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for TemperatureSettingsWindow.xaml
    /// </summary>
    public partial class TemperatureSettingsWindow : Window
    {
        public TemperatureSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
