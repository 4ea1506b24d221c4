using Abt.Controls.SciChart.Visuals.Axes;

namespace Antelope
{
    /// <summary>
    /// X axis of the histogram (GraphHistogramViewModel), set with AutoTicks off and one
    /// MajorDelta a bin.
    /// </summary>
    public class FixedLabelNumericAxis : NumericAxis
    {
    }
}
