// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): the surface, its modifiers and annotations; nothing draws.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Abt.Controls.SciChart.Visuals.Axes;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart")]

namespace Abt.Controls.SciChart
{
    public class SciChartSurface : Control
    {
        public static readonly DependencyProperty XAxesProperty = DependencyProperty.Register("XAxes", typeof(AxisCollection), typeof(SciChartSurface));
        public static readonly DependencyProperty YAxesProperty = DependencyProperty.Register("YAxes", typeof(AxisCollection), typeof(SciChartSurface));
        public static readonly DependencyProperty SeriesSourceProperty = DependencyProperty.Register("SeriesSource", typeof(ObservableCollection<IChartSeriesViewModel>), typeof(SciChartSurface));

        public SciChartSurface()
        {
            XAxes = new AxisCollection();
            YAxes = new AxisCollection();
        }

        public AxisCollection XAxes
        {
            get { return (AxisCollection)GetValue(XAxesProperty); }
            set { SetValue(XAxesProperty, value); }
        }

        public AxisCollection YAxes
        {
            get { return (AxisCollection)GetValue(YAxesProperty); }
            set { SetValue(YAxesProperty, value); }
        }

        /// <summary>The series the surface shows, each a data series with its renderable series.</summary>
        public ObservableCollection<IChartSeriesViewModel> SeriesSource
        {
            get { return (ObservableCollection<IChartSeriesViewModel>)GetValue(SeriesSourceProperty); }
            set { SetValue(SeriesSourceProperty, value); }
        }
    }

    /// <summary>Sent to the modifiers after the surface has rendered.</summary>
    public class SciChartRenderedMessage
    {
    }
}

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Nothing here attaches a modifier or renders, so ParentSurface stays null unless this
    /// assembly sets it, GetXAxis and GetYAxis give null, and OnParentSurfaceRendered is never
    /// called; SciChart sets the surface on attach and calls it after each render.
    /// </summary>
    public abstract class ChartModifierBase : ContentControl
    {
        public SciChartSurface ParentSurface { get; internal set; }

        public virtual void OnParentSurfaceRendered(SciChartRenderedMessage e) { }

        public IAxis GetXAxis(string axisId)
        {
            return ParentSurface == null ? null : ParentSurface.XAxes.GetAxisById(axisId);
        }

        public IAxis GetYAxis(string axisId)
        {
            return ParentSurface == null ? null : ParentSurface.YAxes.GetAxisById(axisId);
        }
    }
}

namespace Abt.Controls.SciChart.Visuals.Annotations
{
    public enum AnnotationCoordinateMode { Absolute, Relative, RelativeX, RelativeY }

    public abstract class AnnotationBase : ContentControl
    {
        /// <summary>
        /// Only IsHidden and X1 are dependency properties here, where SciChart also registers X2,
        /// Y1, Y2 and the other annotation settings.
        /// </summary>
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register("IsHidden", typeof(bool), typeof(AnnotationBase));
        public static readonly DependencyProperty X1Property = DependencyProperty.Register("X1", typeof(IComparable), typeof(AnnotationBase));

        public IComparable X1
        {
            get { return (IComparable)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        public IComparable X2 { get; set; }
        public IComparable Y1 { get; set; }
        public IComparable Y2 { get; set; }
        public AnnotationCoordinateMode CoordinateMode { get; set; }
        public bool IsEditable { get; set; }
        public string XAxisId { get; set; }
    }

    public abstract class LineAnnotationBase : AnnotationBase
    {
        public Brush Stroke { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class VerticalLineAnnotation : LineAnnotationBase { }

    public class BoxAnnotation : AnnotationBase { }

    public class AnnotationCollection : ObservableCollection<AnnotationBase> { }
}
