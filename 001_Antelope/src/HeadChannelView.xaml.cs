using System.Windows;
using System.Windows.Controls;

namespace Antelope
{
    /// <summary>
    /// One head channel of the channel box. Its view model asks it for the expanded state when the
    /// configuration is saved, and keeps its functions popup.
    /// </summary>
    public partial class HeadChannelView : UserControl
    {
        public HeadChannelView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            HeadChannelViewModel vm = DataContext as HeadChannelViewModel;
            if (vm != null)
            {
                vm.GetSettingsExpanded += settingsExpanded;
                vm.setFunctionsWindow(functionsPopup);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            HeadChannelViewModel vm = DataContext as HeadChannelViewModel;
            if (vm != null)
            {
                vm.GetSettingsExpanded -= settingsExpanded;
            }
        }

        private bool settingsExpanded()
        {
            return settingsExpander.IsExpanded;
        }
    }
}
