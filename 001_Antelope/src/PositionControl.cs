/*
 * A circular WPF control that plots a position on crossed axes. The template supplies a root grid,
 * a label grid and a pointer path. DrawScale renders the axis lines and ticks into a VisualHost
 * and places four range labels, and MovePointer moves the pointer, plus an optional filled circle,
 * to the data point. A size change rescales Radius to fit and redraws, label or Offset changes
 * redraw the scale, and CurrentValue changes move the pointer. OnApplyTemplate must run before any
 * drawing, which relies on the template parts and the stored pointer length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Antelope
{
    [TemplatePart(Name = templateGridPartName, Type = typeof(Grid))]
    [TemplatePart(Name = templateScaleWrapperGridPartName, Type = typeof(Grid))]
    [TemplatePart(Name = templatePointerPartName, Type = typeof(Path))]
    public class PositionControl : Control, IDisposable
    {
        private const string templateGridPartName = "MainLayoutGrid";
        private const string templateScaleWrapperGridPartName = "ScaleWrapperGrid";
        private const string templatePointerPartName = "Pointer";

        #region Dependency property declaration

        public PositionData CurrentValue
        {
            get { return (PositionData) GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        /// <summary>
        /// A new value reaches OnCurrentValueChanged, which moves the pointer to the value's X, Y
        /// and RadiusSize.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register(
                "CurrentValue", typeof (PositionData), typeof (PositionControl),
                new PropertyMetadata(OnCurrentValuePropertyChanged));

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set
            {
                // Zero or negative radii set through this setter are ignored and the previous
                // value is kept; RedrawAll divides by Radius.
                if (value <= 0)
                {
                    return;
                }
                SetValue(RadiusProperty, value);
            }
        }

        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register(
                "Radius", typeof (double), typeof (PositionControl));

        public double PointerLength
        {
            get { return (double)GetValue(PointerLengthProperty); }
            set { SetValue(PointerLengthProperty, value); }
        }

        /// <summary>
        /// DrawScale rewrites PointerLength from the length captured when the template was applied,
        /// so a value set from outside lasts only until the next redraw.
        /// </summary>
        public static readonly DependencyProperty PointerLengthProperty =
            DependencyProperty.Register(
                "PointerLength", typeof (double), typeof (PositionControl));

        public System.Windows.Size ScaleLabelSize
        {
            get { return (System.Windows.Size)GetValue(ScaleLabelSizeProperty); }
            set { SetValue(ScaleLabelSizeProperty, value); }
        }
                                
        public static readonly DependencyProperty ScaleLabelSizeProperty =
            DependencyProperty.Register(
                "ScaleLabelSize", typeof(System.Windows.Size), typeof(PositionControl));
        
        public int ScaleLabelFontSize
        {
            get { return (int)GetValue(ScaleLabelFontSizeProperty); }
            set { SetValue(ScaleLabelFontSizeProperty, value); }
        }
                                
        public static readonly DependencyProperty ScaleLabelFontSizeProperty =
            DependencyProperty.Register(
                "ScaleLabelFontSize", typeof(int), typeof(PositionControl));

        public Color ScaleLabelForeground
        {
            get { return (Color)GetValue(ScaleLabelForegroundProperty); }
            set { SetValue(ScaleLabelForegroundProperty, value); }
        }
                                
        public static readonly DependencyProperty ScaleLabelForegroundProperty =
            DependencyProperty.Register(
                "ScaleLabelForeground", typeof(Color), typeof(PositionControl));

        public Color CircleBackgroundColor
        {
            get { return (Color)GetValue(CircleBackgroundColorProperty); }
            set { SetValue(CircleBackgroundColorProperty, value); }
        }
                                
        public static readonly DependencyProperty CircleBackgroundColorProperty =
            DependencyProperty.Register(
                "CircleBackgroundColor", typeof(Color), typeof(PositionControl));

        public Color PositionBackgroundColor
        {
            get { return (Color)GetValue(PositionBackgroundColorProperty); }
            set { SetValue(PositionBackgroundColorProperty, value); }
        }
                                
        public static readonly DependencyProperty PositionBackgroundColorProperty =
            DependencyProperty.Register(
                "PositionBackgroundColor", typeof(Color), typeof(PositionControl));

        public double ScaleLabelX
        {
            get { return (double) GetValue(ScaleLabelXProperty); }
            set { SetValue(ScaleLabelXProperty, value); }
        }

        /// <summary>
        /// ScaleLabelX is both the text of the horizontal labels and the data range that maps onto
        /// Radius in MovePointer, CenterX and CenterY; changing it redraws the scale.
        /// </summary>
        public static readonly DependencyProperty ScaleLabelXProperty =
            DependencyProperty.Register(
                "ScaleLabelX", typeof (double), typeof (PositionControl), 
                new PropertyMetadata(OnDepPropertyChanged));

        public double ScaleLabelY
        {
            get { return (double)GetValue(ScaleLabelYProperty); }
            set { SetValue(ScaleLabelYProperty, value); }
        }
                                
        /// <summary>
        /// ScaleLabelY only sets the text of the vertical labels; vertical positions are still
        /// scaled with ScaleLabelX.
        /// </summary>
        public static readonly DependencyProperty ScaleLabelYProperty =
            DependencyProperty.Register(
                "ScaleLabelY", typeof(double), typeof(PositionControl),
                new PropertyMetadata(OnDepPropertyChanged));

        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Offset moves the point where the axes cross, in data units converted by Radius /
        /// ScaleLabelX.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register(
                "Offset", typeof (Point), typeof (PositionControl),
                new PropertyMetadata(OnDepPropertyChanged));

        #endregion


        #region Private members

        private Grid rootGrid;
        private Path pointer;
        private Grid scaleWrapperGrid;
        /// <summary>
        /// The last position given to MovePointer, kept so DrawScale can put the pointer back after
        /// a redraw; a null _size means no circle is drawn.
        /// </summary>
        private double _x, _y;
        private double? _size;

        private Path _circlePath = new Path();
        private TextBlock _tbLeftScale = new TextBlock();
        private TextBlock _tbUpScale = new TextBlock();
        private TextBlock _tbRightScale = new TextBlock();
        private TextBlock _tbBottomScale = new TextBlock();
        private VisualHost _visualHost = new VisualHost();

        private Pen _pen = new Pen(Brushes.Black, 2);
        /// <summary>
        /// Pointer length read in OnApplyTemplate; DrawScale divides it by 1, 1.5, 2 or 3 depending
        /// on Radius.
        /// </summary>
        private double _storedPointerLength = 0;

        #endregion

        static PositionControl()
        {
            // Makes the default style lookup use this type, so a theme style can supply the
            // template with the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PositionControl), new FrameworkPropertyMetadata(typeof(PositionControl)));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // RedrawAll updates Radius first, so the clip is a circle of the new radius centred at
            // (Radius, Radius).
            RedrawAll(sizeInfo);
            rootGrid.Clip = new EllipseGeometry(new Point(this.Radius, this.Radius), this.Radius, this.Radius);
        }

        public void Dispose()
        {
            _visualHost.Clear();
            rootGrid.Children.Clear();
        }

        #region Invocation handling methods

        private static void OnCurrentValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PositionControl control = d as PositionControl;
            control.OnCurrentValueChanged(e);
        }

        public virtual void OnCurrentValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // Values set before the template is applied are ignored here, and OnApplyTemplate does
            // not replay them, so the pointer stays hidden until a later change.
            if (pointer == null)
            {
                return;
            }

            // The pointer becomes visible even when the new value is null; in that case it keeps
            // its last position.
            pointer.Visibility = System.Windows.Visibility.Visible;

            PositionData data = (PositionData)e.NewValue;
            
            if (data == null) return;

            MovePointer(data.X, data.Y, data.RadiusSize);
        }

        public static void OnDepPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PositionControl control = d as PositionControl;
            // Changes that arrive before the template is applied are skipped; the first size
            // change draws the scale anyway.
            if (control.rootGrid == null)
            {
                return;
            }
            control.DrawScale();
        }

        #endregion

        #region Private methods

        private void AddVisualHost()
        {
            // The Contains check means repeated redraws never add the host to the grid a second
            // time.
            if (!rootGrid.Children.Contains(_visualHost))
            {
                rootGrid.Children.Add(_visualHost);
            }
        }

        private void RemoveVisualHost()
        { 
            _visualHost.Clear();
            if (rootGrid.Children.Contains(_visualHost))
            {
                rootGrid.Children.Remove(_visualHost);
            }
        }

        public void RedrawAll(SizeChangedInfo sizeInfo)
        {
            // A zero width or height is skipped, because the arithmetic below would set Radius to
            // zero.
            if ((sizeInfo.NewSize.Height == 0) || (sizeInfo.NewSize.Width == 0))
            {
                return;
            }

            // Radius becomes half the smaller side. For a 300 by 200 size and Radius 50, s = 200 /
            // 2 / 50 = 2, so Radius becomes 100.
            double s = sizeInfo.NewSize.Height > sizeInfo.NewSize.Width ? sizeInfo.NewSize.Width : sizeInfo.NewSize.Height;
            s /= 2;
            s /= this.Radius;
            this.Radius *= s;

            DrawScale();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            rootGrid = GetTemplateChild(templateGridPartName) as Grid;
            pointer = GetTemplateChild(templatePointerPartName) as Path;
            scaleWrapperGrid = GetTemplateChild(templateScaleWrapperGridPartName) as Grid;

            // The pointer is drawn above the axes host, and both sit above children left at the
            // default z-index, such as the circle path.
            System.Windows.Controls.Panel.SetZIndex(_visualHost, 100000);
            System.Windows.Controls.Panel.SetZIndex(pointer, 100001);

            // The pointer stays hidden until the first CurrentValue change makes it visible.
            pointer.Visibility = System.Windows.Visibility.Hidden;

            // Captured once, so DrawScale can shorten PointerLength for small radii without
            // compounding the cut on each redraw.
            this._storedPointerLength = this.PointerLength;
        }

        public void MovePointer(double x, double y, double? size)
        {
            this._x = x;
            this._y = y;
            this._size = size;

            // The stroke is white when a circle is drawn under the pointer and black otherwise.
            if (_size.HasValue)
            {
                pointer.Stroke = Brushes.White;
            }
            else
            {
                pointer.Stroke = Brushes.Black;
            }

            double scaleFactor = ScaleLabelX;

            // One data unit equals Radius / ScaleLabelX pixels. With Radius 100 and ScaleLabelX
            // 10, the point (3, 2) moves the pointer 30 right and 20 up; Y is negated because
            // screen Y grows downward.
            double k = Radius / scaleFactor;

            TranslateTransform translate = new TranslateTransform();            
            translate.X = _x * k;
            translate.Y = -1 * _y * k;

            TransformGroup group = new TransformGroup();
            group.Children.Add(translate);
            pointer.RenderTransform = group;
                      
            // The old circle is removed on every move, so a position without a size leaves no
            // circle behind.
            rootGrid.Children.Remove(_circlePath);

            if (_size.HasValue)
            {
                // The circle is centred at (Radius, Radius) and moved by the same translation as
                // the pointer. A size of 4 with k = 10 gives a radius of 40 pixels.
                EllipseGeometry circle = new EllipseGeometry(
                    new Point(Radius, Radius), k * _size.Value, k * _size.Value);
                _circlePath.Data = circle;
                _circlePath.Fill = new SolidColorBrush(CircleBackgroundColor);
                _circlePath.Opacity = 0.8;

                translate = new TranslateTransform();
                translate.X = _x * k;
                translate.Y = -1 * _y * k;

                group = new TransformGroup();
                group.Children.Add(translate);
                _circlePath.RenderTransform = group;

                rootGrid.Children.Remove(_circlePath);
                rootGrid.Children.Add(_circlePath); 
            }
        }

        /// <summary>
        /// Applies the shared font, colour and size settings, then shifts the centred label by the
        /// given offset.
        /// </summary>
        private void ConfigureScaleLabel(TextBlock tb, double transformX, double transformY)
        {
            tb.FontSize = this.ScaleLabelFontSize;
            tb.Foreground = new SolidColorBrush(this.ScaleLabelForeground);
            tb.TextAlignment = TextAlignment.Center;
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.Height = ScaleLabelSize.Height;
            tb.Width = ScaleLabelSize.Width;
            tb.FontFamily = new FontFamily("{StaticResource ResourceKey=StarLabAppFont}");
            tb.FontWeight = System.Windows.FontWeights.SemiBold;

            TranslateTransform translate = new TranslateTransform();
            translate.X = transformX;
            translate.Y = transformY;

            TransformGroup group = new TransformGroup();
            group.Children.Add(translate);

            tb.RenderTransform = group;

            // Removing before adding leaves exactly one copy of each label in the grid after
            // repeated redraws.
            scaleWrapperGrid.Children.Remove(tb);
            scaleWrapperGrid.Children.Add(tb);
        }

        private void DrawScale()
        {            
            // The integer part of ScaleLabelX sets the number of tick intervals per half axis, and
            // smaller radii thin the ticks and shorten the pointer. For ScaleLabelX 10 and Radius
            // 120, scaleFactor becomes 5 and PointerLength becomes the stored length divided by
            // 1.5. Integer division truncates, so 5 / 2 would give 2.
            int scaleFactor = (int)this.ScaleLabelX;

            if (this.Radius > 150)
            {
                this.PointerLength = this._storedPointerLength;
            }
            else if (this.Radius > 100)
            {
                this.PointerLength = this._storedPointerLength / 1.5;
                scaleFactor /= 2;
            }
            else if (this.Radius > 50)
            {
                this.PointerLength = this._storedPointerLength / 2;
                scaleFactor /= 3;
            }
            else
            {
                this.PointerLength = this._storedPointerLength / 3;
                scaleFactor /= 4;
            }

            int lineLength = 5;
            // Since k = Radius / scaleFactor, scaleFactor * k equals Radius, so the labels below
            // are shifted Radius plus 20 pixels from their centred spot.
            double k = Radius / scaleFactor;            

            _pen.Thickness = 1;
            // The previous drawing is dropped and the host is taken out of the grid before the new
            // drawing is built; AddVisualHost puts it back at the end.
            RemoveVisualHost();

            //create the drawing
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            drawingContext.DrawLine(_pen, new Point(0, CenterY), new Point(Radius * 2, CenterY));

            // horizontal axis ticks
            double ymax = CenterY + lineLength;
            double ymin = CenterY - lineLength;
            double xPositive = 0, xNegative = CenterX;

            // Ticks step k pixels out from the centre and reach 5 pixels to each side of the axis,
            // for at most 2 * scaleFactor - 1 steps. Because the bound is tested before each step,
            // the last tick drawn can lie just past the diameter.
            for (int i = 1; i < scaleFactor * 2 && xPositive < Radius * 2; i++)
            {
                xPositive = CenterX + k * i;
                drawingContext.DrawLine(_pen, new Point(xPositive, ymax), new Point(xPositive, ymin));
            }
            for (int i = 1; i < scaleFactor * 2 && xNegative > 0; i++)
            {
                xNegative = CenterX - k * i;
                drawingContext.DrawLine(_pen, new Point(xNegative, ymax), new Point(xNegative, ymin));
            }



            // vertical axis
            drawingContext.DrawLine(_pen, new Point(CenterX, Radius * 2), new Point(CenterX, 0));
            
            double xmax = CenterX + lineLength;
            double xmin = CenterX - lineLength;
            double yPositive = 0, yNegative = CenterX;

            for (int i = 1; i < scaleFactor * 2 && yPositive < Radius * 2; i++)
            {
                yPositive = CenterY + k * i;
                drawingContext.DrawLine(_pen, new Point(xmax, yPositive), new Point(xmin, yPositive));
            }

            for (int i = 1; i < scaleFactor * 2 && yNegative > 0; i++)
            {
                yNegative = CenterY - k * i;
                drawingContext.DrawLine(_pen, new Point(xmax, yNegative), new Point(xmin, yNegative));
            }
            
            // The context must be closed before the visual is handed to the host, because closing
            // commits the drawn content.
            drawingContext.Close();
            _visualHost.AddVisual(drawingVisual);

            int scaleLabelSpacing = 20;
            
            // The left and bottom labels show the negated values; the horizontal labels use
            // ScaleLabelX and the vertical ones use ScaleLabelY.
            _tbLeftScale.Text = String.Format("-{0}", ScaleLabelX);
            ConfigureScaleLabel(_tbLeftScale, ((scaleFactor * k) + scaleLabelSpacing) * -1, 0);

            _tbUpScale.Text = String.Format("{0}", ScaleLabelY);
            ConfigureScaleLabel(_tbUpScale, 0, ((scaleFactor * k) + scaleLabelSpacing) * -1);

            _tbRightScale.Text = String.Format("{0}", ScaleLabelX);
            ConfigureScaleLabel(_tbRightScale, (scaleFactor * k) + scaleLabelSpacing, 0);

            _tbBottomScale.Text = String.Format("-{0}", ScaleLabelY);
            ConfigureScaleLabel(_tbBottomScale, 0, (scaleFactor * k) + scaleLabelSpacing);

            AddVisualHost();

            // Restores the last position, since a redraw can change Radius and so the placement of
            // the pointer and circle.
            MovePointer(_x, _y, _size);
        }

        /// <summary>
        /// Hides the pointer and removes the circle but keeps the stored position. A later redraw
        /// moves the still-hidden pointer and re-adds the circle if a size was stored.
        /// </summary>
        public void Clear()
        {
            pointer.Visibility = System.Windows.Visibility.Hidden;
            rootGrid.Children.Remove(_circlePath);
        }

        #endregion

        private double CenterX
        {
            get
            {
                if (rootGrid != null)
                {
                    // The crossing point is the grid's middle shifted by Offset in data units. For
                    // example, Width 200, Radius 100, ScaleLabelX 10 and Offset.X 2 give 100 + 20
                    // = 120; a zero ScaleLabelX disables the shift.
                    return (rootGrid.Width / 2) + (ScaleLabelX != 0
                                                       ? Offset.X * (Radius / ScaleLabelX)
                                                       : 0);
                }
                return 0;
            }
        }

        private double CenterY
        {
            get
            {
                if (rootGrid != null)
                {
                    // Offset.Y is subtracted so that a positive value moves the crossing point up
                    // on screen.
                    return (rootGrid.Height / 2) - (ScaleLabelX != 0
                                                       ? Offset.Y * (Radius / ScaleLabelX)
                                                       : 0);
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// Hosts raw Visuals inside the layout tree. WPF renders only what VisualChildrenCount and
    /// GetVisualChild report, so each visual is both kept in the list and registered as a visual
    /// and logical child.
    /// </summary>
    public class VisualHost : FrameworkElement
    {
        List<Visual> _visuals = new List<Visual>();

        protected override int VisualChildrenCount
        {
            get { return _visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        public void AddVisual(Visual visual)
        {
            _visuals.Add(visual);
            this.AddVisualChild(visual);
            this.AddLogicalChild(visual);
        }

        public void RemoveVisual(Visual visual)
        {
            _visuals.Remove(visual);
            this.RemoveVisualChild(visual);
            this.RemoveLogicalChild(visual);
        }

        /// <summary>
        /// Empties the list, so the host reports no children and renders nothing; RemoveVisual is
        /// the path that also detaches a visual from the host.
        /// </summary>
        public void Clear()
        {
            _visuals.Clear();
        }
    }
}
