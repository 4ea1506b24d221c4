using System.Windows.Controls;

namespace Antelope
{
    /// <summary>
    /// The dial of the needle gauge view (GraphGaugeView.xaml), which places it and gives it
    /// nothing to bind.
    /// </summary>
    public class CircularGaugeControl : Control
    {
    }
}
