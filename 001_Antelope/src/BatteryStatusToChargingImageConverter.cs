/*
 * Turns a nullable battery status into a small overlay icon: a bolt while charging, a plug on
 * external power, and no image otherwise. Convert sorts the status into one of two flags, builds a
 * relative path under /Icons, loads that .ico through the application resource stream and returns
 * its first decoded frame. A failed load is traced as an error and also yields null, so the
 * binding shows nothing. The converter is handed out as one shared instance by its
 * markup-extension base, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Antelope
{
    [ValueConversion(typeof(Wrapper.WCsBatteryStatus?), typeof(System.Windows.Media.ImageSource))]
    class BatteryStatusToChargingImageConverter : MarkupExtensionSingleton<BatteryStatusToChargingImageConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Wrapper.WCsBatteryStatus? status = (Wrapper.WCsBatteryStatus?)value;
            // A null status leaves here, so the switch below always sees a value.
            if (!status.HasValue) return null;

            bool isCharging = false;
            bool isExternalPower = false;

            if (status.HasValue)
            {
                // Any status not listed in this switch leaves both flags false and so ends with no
                // image.
                switch (status.Value)
                {
                    case Wrapper.WCsBatteryStatus.None:
                    case Wrapper.WCsBatteryStatus.AA:		// Fully charged
                    case Wrapper.WCsBatteryStatus.FiveAA:		// Good
                    case Wrapper.WCsBatteryStatus.FiveAAA:		// Ok
                    case Wrapper.WCsBatteryStatus.SixAA:		// Low
                    case Wrapper.WCsBatteryStatus.Discharge:	// Very Low
                        isCharging = false;
                        break;

                    case Wrapper.WCsBatteryStatus.Charging_Full:		// Fully charged
                    case Wrapper.WCsBatteryStatus.Charging_Good:		// Good
                    case Wrapper.WCsBatteryStatus.Charging_Ok:		// Ok
                    case Wrapper.WCsBatteryStatus.Charging_Low:		// Low
                        isCharging = true;
                        break;
			
                    case Wrapper.WCsBatteryStatus.ExternalPower:		// NA
                        isExternalPower = true;
                        break;
                }
            }

            // Charging takes precedence over external power. For example Charging_Low gives "bolt"
            // and the path "/Icons/bolt.ico", while AA sets neither flag and returns null below.
            string imageName = isCharging ? "bolt" : isExternalPower ? "plug" :  null;
            if (string.IsNullOrEmpty(imageName))
            {
                return null;
            }

            // Get the icon from the Resource.
            string uriPath = "/Icons/" + imageName + ".ico";
            try
            {
                Uri uri = new Uri(uriPath, UriKind.Relative);
                // Any exception from opening the resource or decoding it is caught below rather
                // than reaching the binding.
                System.Windows.Resources.StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);

                BitmapDecoder decoder = BitmapDecoder.Create(resourceInfo.Stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                // An .ico can hold several images; only the first frame is returned.
                return decoder.Frames[0];
            }
            catch (Exception ex)
            {
                // The message names the view, class, method and the failed path, so the trace
                // shows which icon could not be loaded.
                Wrapper.AppTrace.Trace(Wrapper.Module.General, Wrapper.Level.Error, string.Format("{0}: {1}: {2}.{3}() [\"{4}\"]: {5}"
                    , "Error", "HeadChannelView", "BatteryStatusToChargingImageConverter", "Convert", uriPath, ex.Message));
            }

            return null;
        }



        /// <summary>
        /// NOT SUPPORTED 
        /// </summary>
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, since any write-back ends in this
            // throw.
            throw new NotImplementedException();
        }
    }
}
