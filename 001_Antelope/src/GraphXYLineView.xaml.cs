/*
 * Code-behind for a WPF user control whose content is defined in XAML.
 */
namespace Antelope {

    /// <summary>
    /// GraphXYLineView
    /// </summary>
    public partial class GraphXYLineView : System.Windows.Controls.UserControl {

        public GraphXYLineView() {
            // Builds the XAML content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
