// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): renderable series keep their settings, nothing draws.
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    public enum LineDrawMode { Gaps, ClosedLines }

    public interface IRenderableSeries
    {
        string XAxisId { get; set; }
        string YAxisId { get; set; }
        IAxis XAxis { get; set; }
        bool IsSelected { get; set; }
        int StrokeThickness { get; set; }
    }

    /// <summary>
    /// A plain class here, where SciChart's renderable series are WPF controls with dependency
    /// properties, so XAML cannot bind or style these settings.
    /// </summary>
    public abstract class BaseRenderableSeries : IRenderableSeries
    {
        public string XAxisId { get; set; }
        public string YAxisId { get; set; }
        public IAxis XAxis { get; set; }
        public bool IsSelected { get; set; }
        public int StrokeThickness { get; set; }
        public Color SeriesColor { get; set; }
        public bool AntiAliasing { get; set; }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries
    {
        public LineDrawMode DrawNaNAs { get; set; }
    }

    public class FastColumnRenderableSeries : BaseRenderableSeries
    {
        public Brush FillBrush { get; set; }
        public bool UseUniformWidth { get; set; }
        public double DataPointWidth { get; set; }
    }
}

namespace Abt.Controls.SciChart
{
    public interface IChartSeriesViewModel
    {
        IDataSeries DataSeries { get; set; }
        IRenderableSeries RenderSeries { get; set; }
    }

    public class ChartSeriesViewModel : IChartSeriesViewModel
    {
        public ChartSeriesViewModel(IDataSeries dataSeries, IRenderableSeries renderSeries)
        {
            DataSeries = dataSeries;
            RenderSeries = renderSeries;
        }

        public IDataSeries DataSeries { get; set; }
        public IRenderableSeries RenderSeries { get; set; }
    }
}
