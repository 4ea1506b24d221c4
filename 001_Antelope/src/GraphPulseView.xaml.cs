/*
 * Code-behind whose two button handlers open and close the graph settings popup by setting its
 * IsOpen property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Antelope
{
    public partial class GraphPulseView : UserControl // Pulse View
    {
        public GraphPulseView()
        {
            InitializeComponent();
        }

        private void ShowSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            GraphSettingPopup.IsOpen = true;
        }
        private void HideSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            // Closing only sets IsOpen, so the popup keeps its contents.
            GraphSettingPopup.IsOpen = false;
        }
    }
}
