/*
 * Turns a list of device icon names, plus an optional enabled flag, into an image from the
 * application's DeviceIcons resources. It tries names from the last to the first and returns the
 * first one that loads. When none loads, it returns a fixed unsupported-device icon, which has no
 * disabled variant.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace Antelope
{
    [ValueConversion(typeof(IList<string>), typeof(ImageSource))]
    internal class DeviceTypeToImageConverter : MarkupExtensionSingleton<DeviceTypeToImageConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList<string> icons = (IList<string>)values[0];
            // Only an explicit false in a second binding value selects the "_disable" file; with a
            // single value the normal icon is used.
            bool useDisabledVariant =
                values.Length > 1 &&
                (bool)values[1] == false;
            
            // search starting with the last element.
            for (int i = icons.Count - 1; i >= 0; i--)
            {
                // For names ["a","b"] with the flag false, this tries /DeviceIcons/b_disable.png
                // and then a_disable.png. Any exception while loading, such as a missing resource,
                // moves on to the next name; an empty list goes straight to the fallback.
                try
                {
                    string path = "/DeviceIcons/" + icons[i] +
                                  (useDisabledVariant ? "_disable" : "") +
                                  ".png";

                    StreamResourceInfo sri = Application.GetResourceStream(new Uri(path, UriKind.Relative));
                    BitmapDecoder decoder = BitmapDecoder.Create(sri.Stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    return decoder.Frames[0];
                }
                catch
                {
                    continue;
                }
            }

            // failed to load from the stream; return the generic "missing/error" icon
            return new BitmapImage(new Uri("/DeviceIcons/unsupported_device.png", UriKind.Relative));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way; binding back from an image to icon names is rejected.
            throw new NotSupportedException();
        }
    }
}
