/*
 * Multi-binding converter that is true when the first value is a ComboBoxItem whose content equals
 * the last item of the item collection in the second value.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Antelope
{
    class LastItemConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(values[0] is ComboBoxItem))
                return false;

            // The last position in the collection, e.g. 3 for four items.
            int index  = (values[1] as ItemCollection).Count - 1;
            if ((values[0] as ComboBoxItem).Content.Equals((values[1] as ItemCollection)[index]))
                return true;

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
