namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for UpgradingWindow.xaml
    /// </summary>
    public partial class UpgradingWindow : Window
    {
        public UpgradingWindow()
        {
            InitializeComponent();
        }
    }
}
