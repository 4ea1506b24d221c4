/*
 * Code-behind for the graph gauge view: it builds the XAML content and opens or closes
 * GraphSettingPopup from two button click handlers.
 */
namespace Antelope
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class GraphGaugeView : UserControl   // view class behind graph gauged control
    {
        public GraphGaugeView()
        {
            InitializeComponent();
        }

        private void ShowSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            GraphSettingPopup.IsOpen = true;
        }

        private void HideSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            GraphSettingPopup.IsOpen = false;
        }
    }
}
