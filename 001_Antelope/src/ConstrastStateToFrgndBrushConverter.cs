using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Antelope
{
    [ValueConversion(typeof(bool), typeof(Brush))]
    class ConstrastStateToFrgndBrushConverter: MarkupExtensionSingleton<ConstrastStateToFrgndBrushConverter>, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-bool value throws on this cast.
            bool darkMode = (bool)value;
            
            // A priori darkMode is true because the background color of the large
            // numeric view is black. Utilize a modified brush for fore-ground
            // for sake of visibility.
            Color color = darkMode ? Colors.White : Colors.Black;
            // A new brush is created on every conversion.
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
