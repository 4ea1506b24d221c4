/*
 * WPF code-behind that, on a press over a graph's grid, hands that grid's bound graph view model
 * to the container view model to select it.
 */
using System.Windows.Controls;


namespace Antelope
{
    public partial class GraphContainerView : UserControl
    {
        // ----------------------------------------------------------------------------------------
        //                     CONSTRUCTOR
        // ----------------------------------------------------------------------------------------
        public GraphContainerView()
        {
            InitializeComponent();
        }

        // ----------------------------------------------------------------------------------------
        //                     Event Handlers
        // ----------------------------------------------------------------------------------------
        private void GraphGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Being a Preview (tunneling) event, this runs before child controls can handle the
            // press.
            var grid = sender as System.Windows.FrameworkElement;
            GraphBaseViewModel graphBase = (GraphBaseViewModel)grid.DataContext;
            // The control's own DataContext is the container, while the grid's above is one graph.
            GraphContainerViewModel graphContainer = (GraphContainerViewModel)DataContext;
            graphContainer.SelectGraph(graphBase);
        }
    }
}
