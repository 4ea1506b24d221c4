/*
 * Multi-value converter that yields Hidden when a text box's top-left corner, in main-window
 * coordinates, lies left of the graph control's width plus 50. The values must be the window, the
 * text box and the graph control, in that order. Any exception, such as a wrong type or an element
 * that is not a descendant of the window, yields Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Antelope
{
    internal class ShowAllControlsConverter : MarkupExtensionSingleton<ShowAllControlsConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                FrameworkElement mainWindow = (FrameworkElement)values[0];
                FrameworkElement textbox = (FrameworkElement)values[1];
                FrameworkElement graphControl = (FrameworkElement)values[2];
                Point point = textbox.TransformToAncestor(mainWindow).Transform(new Point(0, 0));
                // A zero width, as before layout has run, is treated as 200. For example, with a
                // width of 300 a text box at X 320 is hidden, because 320 < 350.
                var width = graphControl.ActualWidth == 0 ? 200 : graphControl.ActualWidth;
                if (point.X < width + 50)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
            catch
            {
                return Visibility.Visible;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
