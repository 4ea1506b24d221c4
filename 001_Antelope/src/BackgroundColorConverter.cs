using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Antelope
{
	public class BackgroundColorConverter : IValueConverter
	{
		public object Convert(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture)
		{
			// The value must be a boxed Color; null or any other type throws here.
			var headerColor = (Color)value;

			//Get a new brush to use
    		var radialBrush = new RadialGradientBrush();
			
			//Get the first gradient stop
			var firstGradientStop = new GradientStop();
			firstGradientStop.Offset = 0.982;
			firstGradientStop.Color = headerColor;

			//Get the second gradient stop
			var secondGradientStop = new GradientStop();
			// This stop keeps the default offset 0, so the brush runs from this grey at the centre
			// to the header colour at 98.2% of the radius.
			secondGradientStop.Color = Color.FromArgb(255, 175, 178, 176);

			// Add gradientStop to brush
			radialBrush.GradientStops.Add(firstGradientStop);
			radialBrush.GradientStops.Add(secondGradientStop);

			return radialBrush;
		}

		public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture)
		{
			// One-way only; a two-way binding would throw.
			throw new NotImplementedException();
		}
	}
}
