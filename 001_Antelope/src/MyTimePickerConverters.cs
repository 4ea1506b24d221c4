/*
 * Value converters for MyTimePicker. Three of them turn a total-seconds int into two-digit hours,
 * minutes and seconds text, and two decide from the whole control whether its up and down buttons
 * are enabled. ConvertBack throws in every converter, so all of them are one-way. The enable
 * converters expect the MyTimePicker itself as the bound value and return false for anything else.
 */
using System;
using System.Windows.Data;

namespace Antelope
{
    internal class ValueToHoursConverter : MarkupExtensionSingleton<ValueToHoursConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Whole hours, padded to two digits: 3725 gives "01". Three or more digits pass
            // unpadded, so 360000 gives "100".
            hours = ((Int32)value / 3600).ToString();
            if (hours.Length < 2) hours = String.Format("0{0}", hours);

            return hours;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Intermediate results are kept in fields rather than locals, so each call overwrites the
        /// previous call's values.
        /// </summary>
        private string hours;
    }

    internal class ValueToMinutesConverter : MarkupExtensionSingleton<ValueToMinutesConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Takes the remainder after whole hours, then the whole minutes in it: 3725 leaves
            // 125, which gives "02".
            Math.DivRem((Int32)value, 3600, out nMinutes);

            minutes = (nMinutes / 60).ToString();
            if (minutes.Length < 2) minutes = String.Format("0{0}", minutes);

            return minutes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private int nMinutes;
        private string minutes;
    }

    internal class ValueToSecondsConverter : MarkupExtensionSingleton<ValueToSecondsConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The remainder after whole minutes: 3725 gives 5, shown as "05".
            Math.DivRem((Int32)value, 60, out nSeconds);

            seconds = nSeconds.ToString();
            if (seconds.Length < 2) seconds = String.Format("0{0}", seconds);

            return seconds;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private int nSeconds;
        private string seconds;
    }

    internal class DownValueToEnableConverter : MarkupExtensionSingleton<DownValueToEnableConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Down is enabled only above MinValue, and not when the selected box shows "00" and a
            // step in that unit would take Value below zero.
            if (value is MyTimePicker && (value as MyTimePicker).Value > (value as MyTimePicker).MinValue)
            {
                // Block operations that would lead to negative values
                MyTimePicker tmp = (MyTimePicker)value;
                // For example 120 (00:02:00) with Seconds selected stays enabled because Value is
                // at least 60, 30 with Minutes selected is disabled, and Hours at "00" is always
                // disabled. The check uses the box's displayed Text and its Name.
                if (tmp.SelectedTextBox.Text == "00")
                {
                    switch (tmp.SelectedTextBox.Name)
                    {
                        case "Seconds":
                            if (tmp.Value < 60) return false;
                            break;
                        case "Minutes":
                            if (tmp.Value < 3600) return false;
                            break;
                        case "Hours":
                            return false;
                    }
                }
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    internal class UpValueToEnableConverter : MarkupExtensionSingleton<UpValueToEnableConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Enabled while Value is below MaxValue. The selected box plays no part here, so a
            // step can overshoot and is then clamped by the control.
            if (value is MyTimePicker && (value as MyTimePicker).Value < (value as MyTimePicker).MaxValue)
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
