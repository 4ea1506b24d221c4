using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Wrapper
{
    public unsafe partial class WHeadChannel
    {
        /// <summary>
        /// Head events are handled on the dispatcher of the thread that creates the channel.
        /// </summary>
        internal WHeadChannel(CHeadChannel* channel, GraphChannelSetup graphSetup, HeadInfo info)
            : base((CChannel*)channel, graphSetup)
        {
            m_info = info;
            m_dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // The core tells the head channel of its events, range changes, settings changes and
            // mode changes through these.
            m_onHeadEvent = onHeadEvent;
            m_onRangeChanged = onRangeChanged;
            m_onHeadSettingsChanged = onHeadSettingsChanged;
            m_onModeChanged = onModeChanged;
            channel->SetHeadCallbacks(Marshal.GetFunctionPointerForDelegate(m_onHeadEvent), Marshal.GetFunctionPointerForDelegate(m_onRangeChanged),
                Marshal.GetFunctionPointerForDelegate(m_onHeadSettingsChanged), Marshal.GetFunctionPointerForDelegate(m_onModeChanged));
        }

        private delegate void HeadEventDelegate([MarshalAs(UnmanagedType.U1)] bool isIdleEvent);
        private readonly HeadEventDelegate m_onHeadEvent;
        private readonly Action m_onRangeChanged, m_onHeadSettingsChanged;
        private readonly ModeChangedDelegate m_onModeChanged;

        private void handleEvents() { m_channel->HandleEvents(); GC.KeepAlive(this); }
        private void handleIdleEvents() { m_channel->HandleIdleEvents(); GC.KeepAlive(this); }

        public WCsBatteryStatus BatteryStatus { get { var ret = (WCsBatteryStatus)Module1.hln(GetNative())->m_batteryStatus; GC.KeepAlive(this); return ret; } }

        /// <summary>
        /// The channel, its head's type and serial number, e.g. "A:Probe Photodiode s/n:123".
        /// </summary>
        public string ChannelInfo { get { return BriefTitle + " " + TypeName + " s/n:" + HeadSerialNumber; } }

        public IList<WHeadSetting> HeadSettings
        {
            get
            {
                List<WHeadSetting> settings = new List<WHeadSetting>();
                CHead* head = Module1.hln(GetNative());
                for (int i = 0; i < head->m_headSettingCount; i++)
                    settings.Add(new WHeadSetting(&head->m_headSettings[i]));
                GC.KeepAlive(this);
                return settings;
            }
        }

        /// <summary>
        /// Writes the head settings into the head, so it starts with them next time.
        /// </summary>
        public void SaveHeadSettings() { Module1.hln(GetNative())->SaveHeadSettings(); GC.KeepAlive(this); }

        /// <summary>
        /// Null when the head gives no calibration date.
        /// </summary>
        public DateTime? GetNextCalibration()
        {
            long ticks = Module1.hln(GetNative())->m_nextCalibration;
            GC.KeepAlive(this);
            return ticks == 0 ? (DateTime?)null : new DateTime(ticks);
        }

        public void Start() { Module1.hln(GetNative())->Start(); GC.KeepAlive(this); }
        public void Stop() { Module1.hln(GetNative())->Stop(); GC.KeepAlive(this); }

        public bool IsSingleShotEnergy() { var ret = Module1.hln(GetNative())->m_singleShotEnergy; GC.KeepAlive(this); return ret; }
    }
}
