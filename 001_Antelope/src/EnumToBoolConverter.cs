using System;
using System.Globalization;
using System.Windows.Data;

namespace Antelope
{
    /// <summary>
    /// True when the bound enum value equals the parameter; checking a radio button sets the bound
    /// value to the parameter, and unchecking one leaves it alone.
    /// </summary>
    class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true.Equals(value) ? parameter : Binding.DoNothing;
        }
    }
}
