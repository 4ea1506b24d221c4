/*
 * Maps a nullable battery status to one of five level icons, "battery_N-4.ico", where N runs from
 * 0 for full to 4 for very low, or to "question.ico" for None. Charging and non-charging statuses
 * of the same level share an icon, because the charging state is drawn by a separate converter.
 * The chosen icon is loaded from the application resources and its first frame is returned. A
 * failed load is traced and yields null.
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
    internal class BatteryStatusToLevelImageConverter : MarkupExtensionSingleton<BatteryStatusToLevelImageConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Wrapper.WCsBatteryStatus? status = (Wrapper.WCsBatteryStatus?)value;
            if (!status.HasValue) return null;

            string imageName = "battery";   // e.g. battery_2-4.ico
            // Starting at 0 means any status not matched by the switch shows the full-battery
            // icon.
            int chargeLevel = 0;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case Wrapper.WCsBatteryStatus.AA:		// Full
                    case Wrapper.WCsBatteryStatus.Charging_Full:		// Full
                        chargeLevel = 0;
                        break;

                    case Wrapper.WCsBatteryStatus.FiveAA:		// Good
                    case Wrapper.WCsBatteryStatus.Charging_Good:		// Good
                        chargeLevel = 1;
                        break;

                    case Wrapper.WCsBatteryStatus.FiveAAA:		// Ok
                    case Wrapper.WCsBatteryStatus.Charging_Ok:		// Ok
                        chargeLevel = 2;
                        break;

                    case Wrapper.WCsBatteryStatus.SixAA:		// Low
                    case Wrapper.WCsBatteryStatus.Charging_Low:		// Low
                        chargeLevel = 3;
                        break;

                    case Wrapper.WCsBatteryStatus.Discharge:	// Very Low
                    // External power has no level of its own, so it shares the very-low icon with
                    // Discharge.
                    case Wrapper.WCsBatteryStatus.ExternalPower:
                        chargeLevel = 4;
                        break;

                    case Wrapper.WCsBatteryStatus.None:
                        imageName = "question";
                        // -1 is a marker telling the path builder below to leave off the level
                        // suffix.
                        chargeLevel = -1;
                        break;
                }
            }

            // Get the icon from the Resource.
            string uriPath = "/Icons/" + imageName;
            // For example FiveAAA gives level 2 and "/Icons/battery_2-4.ico", while None gives
            // "/Icons/question.ico".
            if (chargeLevel != -1) uriPath += ("_" + chargeLevel.ToString() + "-4");
            uriPath += ".ico";
            try
            {
                Uri uri = new Uri(uriPath, UriKind.Relative);
                System.Windows.Resources.StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);

                BitmapDecoder decoder = BitmapDecoder.Create(resourceInfo.Stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                // Only the first image in the .ico is used.
                return decoder.Frames[0];
            }
            catch (Exception ex)
            {
                // The failed path is included so the trace shows which level icon is missing or
                // unreadable.
                Wrapper.AppTrace.Trace(Wrapper.Module.General, Wrapper.Level.Error, string.Format("{0}: {1}: {2}.{3}() [\"{4}\"]: {5}"
                    , "Error", "HeadChannelView", "BatteryStatusToLevelImageConverter", "Convert", uriPath, ex.Message));
            }

            return null;
        }



        /// <summary>
        /// NOT SUPPORTED 
        /// </summary>
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // The binding must be one-way; a write-back ends in this exception.
            throw new NotImplementedException();
        }
    }
}
