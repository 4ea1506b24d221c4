// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): axes keep their settings and map values to coordinates, nothing draws.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    public enum AxisAlignment { Default, Left, Top, Right, Bottom }

    public interface ILabelFormatter
    {
        void Init(IAxis parentAxis);
        void OnBeginAxisDraw();
        string FormatLabel(IComparable dataValue);
        string FormatCursorLabel(IComparable dataValue);
    }

    public interface IAxis
    {
        string Id { get; set; }
        bool IsPrimaryAxis { get; set; }
        Visibility Visibility { get; set; }
        AutoRange AutoRange { get; set; }
        IRange VisibleRange { get; set; }
        IComparable MajorDelta { get; set; }
        Canvas ModifierAxisCanvas { get; }
        double GetCoordinate(IComparable value);
    }

    /// <summary>
    /// Every property here is a plain CLR property, where SciChart's axes register dependency
    /// properties, so XAML bindings, styles and change callbacks do not reach them.
    /// </summary>
    public class NumericAxis : Control, IAxis
    {
        private readonly Canvas m_modifierAxisCanvas = new Canvas();

        public NumericAxis()
        {
            VisibleRange = new DoubleRange(0, 10);
        }

        public string Id { get; set; }
        public AxisAlignment AxisAlignment { get; set; }
        public bool IsPrimaryAxis { get; set; }
        public AutoRange AutoRange { get; set; }
        public IRange VisibleRange { get; set; }
        public IRange GrowBy { get; set; }
        public IComparable MajorDelta { get; set; }
        public IComparable MinorDelta { get; set; }
        public bool AutoTicks { get; set; }
        public bool DrawMajorGridLines { get; set; }
        public bool DrawMinorGridLines { get; set; }
        public bool DrawMajorTicks { get; set; }
        public bool DrawMinorTicks { get; set; }
        public bool DrawMajorBands { get; set; }
        public bool DrawLabels { get; set; }
        public Color AxisBandsFill { get; set; }
        public Brush TickTextBrush { get; set; }
        public ILabelFormatter LabelFormatter { get; set; }
        public Canvas ModifierAxisCanvas { get { return m_modifierAxisCanvas; } }

        private bool IsHorizontalAxis { get { return AxisAlignment == AxisAlignment.Top || AxisAlignment == AxisAlignment.Bottom; } }

        /// <summary>
        /// Pixel position of a value along the axis: from the left edge for a horizontal axis,
        /// from the top edge (largest value) for a vertical one.
        /// </summary>
        public double GetCoordinate(IComparable value)
        {
            // This is a plain linear mapping over the control's own ActualWidth or ActualHeight,
            // where SciChart maps through the axis's coordinate calculator, which also honours
            // flipped coordinates.
            double min = Convert.ToDouble(VisibleRange.Min), max = Convert.ToDouble(VisibleRange.Max);
            double fraction = max == min ? 0 : (Convert.ToDouble(value) - min) / (max - min);
            return IsHorizontalAxis ? fraction * ActualWidth : (1 - fraction) * ActualHeight;
        }
    }

    public class AxisCollection : ObservableCollection<IAxis>
    {
        public AxisCollection() { }
        public AxisCollection(IEnumerable<IAxis> axes) : base(axes) { }

        public IAxis GetAxisById(string id)
        {
            return this.FirstOrDefault(axis => axis.Id == id);
        }
    }
}
