/*
 * Turns a dark-mode flag and a base icon name into an image taken from the application's icon
 * resources. The white variant is chosen in dark mode, and the first frame of the decoded icon is
 * returned; any failure is logged and yields null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows;
using Wrapper;

namespace Antelope
{
    [ValueConversion(typeof(bool), typeof(System.Windows.Media.ImageSource))]
    class ConstrastStateToImageConverter : MarkupExtensionSingleton<ConstrastStateToImageConverter>, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool darkMode = (bool)value;
            // The binding parameter is the base name, e.g. "stop" with dark mode on becomes
            // "/Icons/stop_white.ico".
            string iconBaseName = (string)parameter;

            // A priori darkMode is true because the background color of the large
            // numeric view is black. Utilize a modified icon for sake of
            // visibility.
            string iconPath = "/Icons/" + iconBaseName;
            if (darkMode)
                iconPath += "_white";
            iconPath += ".ico";

            try
            {
                // The relative URI is resolved against the application's resources.
                StreamResourceInfo sResourceInfo = Application.GetResourceStream(new Uri(iconPath, UriKind.Relative));
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(sResourceInfo.Stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                return bitmapDecoder.Frames[0];
            }
            catch (Exception err)
            {
                // Any exception, such as a missing resource or an undecodable stream, is logged
                // with the attempted path.
                AppTrace.Trace(Module.AntApp, Level.ERROR, String.Format("{0}: {1}: {2}.{3}() [\"{4}\"]: {5}",
                    "Error", "LargeNumericView", "ConstrastStateToImageConverter", "Convert", iconPath, err.Message));
            }

           // Null leaves the bound image empty.
           return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
