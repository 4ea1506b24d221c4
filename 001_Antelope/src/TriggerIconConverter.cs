/*
 * Converts a trigger mode name into the image of the matching icon in the application's
 * TriggerTypeIcons resources, for one-way bindings. Convert builds the resource path from the
 * name, decodes the stream and returns its first frame.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace Antelope
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    internal class TriggerIconConverter : MarkupExtensionSingleton<TriggerIconConverter>, IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws here, outside the try; a null value yields the path
            // "/TriggerTypeIcons/.ico".
            string triggerMode = (string) values;

            // Build URI
            try
            {
                string uri = "/TriggerTypeIcons/" + triggerMode + ".ico";
                StreamResourceInfo imgStream = Application.GetResourceStream(new Uri(uri, UriKind.Relative));

                BitmapDecoder imgDecoder =
                    BitmapDecoder.Create(imgStream.Stream, BitmapCreateOptions.None, BitmapCacheOption.Default);

                return imgDecoder.Frames[0];
            }
            catch
            {
                // Any failure to find or decode the icon gives null.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
