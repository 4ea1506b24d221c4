/*
 * Presents one log channel for display. It holds the channel and its group, wraps the channel in
 * ChannelFunctions, and builds one settings line per log setting in the constructor. Its title,
 * tooltip, colour and head-channel flags read from the channel and fall back to fixed values when
 * Channel is null. Dispose releases the functions object and the settings lines and drops the
 * channel and group, so those properties then return their fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

using Wrapper;

namespace Antelope
{
    public class LogHeadChannelViewModel : ChannelViewModelBase, IPageViewModel
    {
        private WLogChannelGroup _channelGroup;
        private ObservableCollection<LogHeadSettingsLine> _headSettingsLines;
        private ChannelFunctions _functions;
        public FunctionsPopUpWindow FunctionsWindow { get; private set; }

        public LogHeadChannelViewModel(WLogChannelGroup channelGroup, WLogChannel channel)
            : base(channel, null)
        {
            _channelGroup = channelGroup;
            // This Channel property is typed as WLogChannel. Code that reads Channel through
            // ChannelViewModelBase, such as removeAndDispose in the container, gets the base
            // member set by the base constructor, not this property.
            this.Channel = channel;

            _headSettingsLines = new ObservableCollection<LogHeadSettingsLine>();
            _functions = new ChannelFunctions(channel);
            // Must run after _headSettingsLines is created, because refillSettings calls Clear on
            // it.
            refillSettings();

            // A one-item list holding the channel's sensor type, captured once at construction.
            DeviceType = new List<string>() { Channel.SensorType };

        }

        public WLogChannel Channel { get; private set; }

        #region Dispose
        /// <summary>
        /// Channel is nulled before base.Dispose, so after disposal ChannelTitle, ChannelToolTip
        /// and ChannelColor return "", "" and white.
        /// </summary>
        public override void Dispose()
        {
            _functions.Dispose();
            this.Channel = null;
            _channelGroup = null;
            foreach (LogHeadSettingsLine l in HeadSettingsLines)
            {
                l.Dispose();
            }
            base.Dispose();
        }
        #endregion // Dispose

        #region Properties

        public ObservableCollection<LogHeadSettingsLine> HeadSettingsLines
        {
            get { return _headSettingsLines; }
            // Replacing the collection raises a change notification. Dispose then disposes the
            // lines in whichever collection is current.
            set
            {
                _headSettingsLines = value;
                OnPropertyChanged("HeadSettingsLines");
            }
        }

        public ChannelFunctions Functions { get { return _functions; } }

        #region IPageViewModel

        public string Name
        {
            get { return "ChannelSettingsView"; }
        }
        #endregion // IPageViewModel

        public string ChannelTitle
        {
            get
            {
                if (Channel == null)
                    return "";
                return Channel.BriefTitle;
            }
        }

        public string ChannelTitleSecondLine
        {
            get
            {
                // Only head channels get a second line, formatted as "s/n:" plus the serial
                // number. For serial 1234 this gives "s/n:1234".
                if (Channel != null && Channel.IsHeadChannel)
                {
                    return String.Format("s/n:{0}", Channel.SerialNumber);
                }
                else { return String.Empty; }
            }
        }

        public string ChannelToolTip
        {
            get
            {
                if (Channel == null)
                    return "";
                return Channel.ChannelInfo;
            }
        }

        public bool IsHeadChannel
        {
            get
            {
                if (Channel != null && Channel.IsHeadChannel)
                    return true;
                return false;
            }
        }

        public bool ShowChannelIcon
        {
            get
            {
                // The icon is hidden only for an uploaded file. After Dispose the group is null,
                // so this returns true.
                if( _channelGroup != null && _channelGroup.IsUploadedFile )
                {
                    return false;
                }
                return true;
            }
        }

        public RGBColor ChannelColor
        {
            get
            {
                // White (255,255,255) is the fallback colour when there is no channel.
                if (Channel == null)
                    return new RGBColor(255, 255, 255);
                else
                    return Channel.Color;
            }
        }
        #endregion // Properties

        /// <summary>
        /// Clears and then adds one line per entry of Channel.LogSettings, in that order. Without a
        /// channel it leaves the current lines untouched.
        /// </summary>
        private void refillSettings()
        {
            if (Channel == null)
                return;

            HeadSettingsLines.Clear();
            foreach (WLogSetting setting in Channel.LogSettings)
            {
                HeadSettingsLines.Add(new LogHeadSettingsLine(setting));
            }
        }

        public IList<string> DeviceType { get; private set; }
    }
}
