using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Antelope
{
    /// <summary>
    /// Column series of the histogram and pulse graphs (GraphHistogramViewModel,
    /// GraphPulseViewModel).
    /// </summary>
    public class FullColumnRenderableSeries : FastColumnRenderableSeries
    {
    }
}
