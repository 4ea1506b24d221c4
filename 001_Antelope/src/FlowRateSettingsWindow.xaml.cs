namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for FlowRateSettingsWindow.xaml
    /// </summary>
    public partial class FlowRateSettingsWindow : Window
    {
        public FlowRateSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
