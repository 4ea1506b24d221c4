/*
 * Converts between the wrapper's IGraphChannelSetup.Range, SciChart's DoubleRange and
 * ScrollZoomer.Range. Convert first reduces any input to the wrapper Range, then builds whichever
 * of the other two types targetType asks for, or else returns the wrapper Range. ConvertBack runs
 * the same conversion, because the choice depends only on the value's runtime type and targetType.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Antelope
{
    class RangeConverter : MarkupExtensionSingleton<RangeConverter>, IValueConverter
	{
        #region Conversions

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Wrapper.IGraphChannelSetup.Range range;
            if (value is Wrapper.IGraphChannelSetup.Range)
            {
                range = (Wrapper.IGraphChannelSetup.Range)value;
            }
            else if (value is Abt.Controls.SciChart.DoubleRange)
            {
                Abt.Controls.SciChart.DoubleRange doubleRange = (Abt.Controls.SciChart.DoubleRange)value;
                range = new Wrapper.IGraphChannelSetup.Range(doubleRange.Min, doubleRange.Max);
            }
            else
            {
                // Any value that is not one of the first two types is treated as a
                // ScrollZoomer.Range.
                ScrollZoomer.Range zoomers = (ScrollZoomer.Range)value;
                range = new Wrapper.IGraphChannelSetup.Range(zoomers.Minimum, zoomers.Maximum);
            }

            if (targetType == typeof(Abt.Controls.SciChart.DoubleRange))
            {
                return new Abt.Controls.SciChart.DoubleRange(range.Min, range.Max);
            }
            else if (targetType == typeof(ScrollZoomer.Range))
            {
                return new ScrollZoomer.Range(range.Min, range.Max);
            }

            // For any other target type, for example the wrapper Range itself or object, the
            // normalised wrapper Range is returned unchanged.
            return range;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }

        #endregion
    }
}
