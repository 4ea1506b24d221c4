namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for FlowRateSettingsWindow.xaml. Save writes straight into the head's
    /// settings and leaves the window open.
    /// </summary>
    public partial class FlowRateSettingsWindow : Window
    {
        public FlowRateSettingsWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
