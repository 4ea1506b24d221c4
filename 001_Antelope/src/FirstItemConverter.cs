/*
 * Multi-binding converter that is true when the first value is a ComboBoxItem whose content equals
 * the second value.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Antelope
{
    public class FirstItemConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other first value gives false.
            if (!(values[0] is ComboBoxItem))
                return false;

            if ((values[0] as ComboBoxItem).Content.Equals(values[1]))
                return true;

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
