/*
 * Maps a true flag to 0 and a false flag to 201.
 */
using System;
using System.Windows.Data;

namespace Antelope
{
    public class HideDevicesListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a bool.
            if ((bool)value)
                return 0;

            return 201;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
