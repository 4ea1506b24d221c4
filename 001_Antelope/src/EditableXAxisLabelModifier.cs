/*
 * Overlays an editable TextBox on the X axis chosen by AxisId, at the screen position of
 * DataValue, and binds the box's text to this modifier's Text so typed edits flow out through it.
 * The constructor creates and binds the box once. After each render of the parent surface, update
 * looks up the axis and moves the box onto that axis's modifier canvas if the axis changed. It
 * then centres the box over DataValue, or hides it when there is no axis or the value is outside
 * the visible range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Model; 
using System.Windows.Data;

namespace Antelope
{
    /// <summary>
    /// Displays an editable label on an arbitrary X axis at the position of DataValue
    /// </summary>
    public class EditableXAxisLabelModifier : ChartModifierBase
    {
        /// <summary>
        /// Looked up again on every render, so changing it moves the label to another axis at the
        /// next render; unset, the lookup uses "DefaultAxisId".
        /// </summary>
        public static readonly DependencyProperty AxisIdProperty = DependencyProperty.Register("AxisId",
                                                                                               typeof(string),
                                                                                               typeof(EditableXAxisLabelModifier),
                                                                                               new PropertyMetadata("DefaultAxisId"));

        /// <summary>
        /// No default metadata is given, so the value starts at 0.0 and the label is placed at 0
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty DataValueProperty = DependencyProperty.Register("DataValue",
                                                                                                  typeof(double),
                                                                                                  typeof(EditableXAxisLabelModifier));
        /// <summary>
        /// Reuses TextBox's Text property with an empty default; because it binds two-way by
        /// default, a XAML binding on Text also receives what the user types.
        /// </summary>
        public static DependencyProperty TextProperty = TextBox.TextProperty.AddOwner(typeof(EditableXAxisLabelModifier),
                                                                 new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));  



        public string AxisId
        {
            get { return (string)GetValue(AxisIdProperty); }
            set { SetValue(AxisIdProperty, value); }
        }

        public double DataValue
        {
            get { return (double)GetValue(DataValueProperty); }
            set { SetValue(DataValueProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private IAxis _axis;
        private TextBox _textBox;

        public EditableXAxisLabelModifier()
        {
            _textBox = new EntryTextBox();
            // TextBox.Text binds two-way by default, so typing writes back into this modifier's
            // Text and setting Text refreshes the box.
            _textBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source=this });
            // Stays hidden until a render finds an axis and an in-range DataValue.
            _textBox.Visibility = Visibility.Hidden;        
            _textBox.MinWidth = 40;
            _textBox.MaxWidth = 80;
        }

        public override void OnParentSurfaceRendered(SciChartRenderedMessage e)
        {
            update();
        }

        private void update()
        {
            try
            {
                IAxis axis = GetXAxis(AxisId);
                // Reattachment runs only when the lookup returns a different axis (null included),
                // so repeated renders on the same axis skip this block.
                if (axis != _axis)
                {
                    if (_axis != null)
                    {
                        _textBox.Visibility = Visibility.Hidden;
                        // A WPF element can have only one parent, so the box must leave the old
                        // canvas before it can be added to another.
                        _axis.ModifierAxisCanvas.Children.Remove(_textBox);
                        _axis = null;
                    }

                    if (axis != null)
                    {
                        // attach to the new one
                        axis.ModifierAxisCanvas.Children.Add(_textBox);
                        _axis = axis;
                        // Measuring with unlimited space fills DesiredSize, so the centring below
                        // has a width before the box has been laid out; MinWidth and MaxWidth keep
                        // it between 40 and 80.
                        _textBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }
                }
                //ReadValue from property
                double value  = DataValue;

                // Update place, text etc on the label
                if (_axis != null && _axis.VisibleRange.IsValueWithinRange(value))
                {
                    var xCoord = _axis.GetCoordinate(value);
                    Size desiredSize = _textBox.DesiredSize;
                    // Example: if DataValue maps to x = 200 and the box wants 60 wide, Left
                    // becomes 170, centring the box on 200; Top 2 keeps it just below the canvas's
                    // top edge.
                    Canvas.SetLeft(_textBox, xCoord - desiredSize.Width/2);
                    Canvas.SetTop(_textBox, 2);
                    _textBox.Visibility = Visibility.Visible;
                }
                else
                {
                    // Covers both the case where no axis was found and a DataValue that is
                    // off-screen, such as after panning it out of view.
                    _textBox.Visibility = Visibility.Hidden;
                }

            }
            catch (NullReferenceException)
            {
            }
        }

    }
}
