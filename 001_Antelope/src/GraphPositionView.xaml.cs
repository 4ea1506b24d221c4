/*
 * Lets the view model clear the position chart. On load the view subscribes to the view model's
 * ClearDataEvent, and on unload it unsubscribes; the handler calls Clear on myPositionControl.
 */
using System.Windows;
using System.Windows.Controls;


namespace Antelope

{
    public partial class GraphPositionView : UserControl // Position View
    {
        public GraphPositionView()
        {
            InitializeComponent();
        }
       
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
            // If DataContext is not a GraphPositionViewModel, the cast gives null and nothing
            // subscribes.
            GraphPositionViewModel vm = DataContext as GraphPositionViewModel;
            if (vm != null)
                vm.ClearDataEvent += vm_ClearDataEvent;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler stops the view model's event from holding this unloaded view
            // alive.
            GraphPositionViewModel vm = DataContext as GraphPositionViewModel;
            if (vm != null)
                vm.ClearDataEvent -= vm_ClearDataEvent;
        }

        private void vm_ClearDataEvent()
        {
            myPositionControl.Clear();
        }
    }
}
