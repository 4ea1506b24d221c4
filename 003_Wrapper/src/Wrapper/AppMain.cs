using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;


namespace Wrapper
{
    public partial class AppMain : IDisposable
    {
        private int m_appCriticalBusyCount;
        private bool m_systemToDetect;

        private readonly CliUtil.MeasuringMainHandle m_measuringMain;
        private readonly Dictionary<Int32, WChannelGroup> m_dicChannelGroup;
        Dispatcher m_dispatcher;
        readonly Action m_plugAndPlay;

        /// <summary>
        /// Creates the native measuring main and has it report plug and play on this thread's
        /// dispatcher.
        /// </summary>
        private unsafe AppMain()
        {
            m_measuringMain = new CliUtil.MeasuringMainHandle();
            m_dicChannelGroup = new Dictionary<Int32, WChannelGroup>();
            commSystems = new List<WCommSystem>();
            m_dispatcher = Dispatcher.CurrentDispatcher;
            m_plugAndPlay = OnPlugAndPlay;
            m_measuringMain.op_MemberSelection()->SetPlugAndPlayCallback(System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(m_plugAndPlay));
        }
        
        /// <summary>
        /// Scope guard for the critical busy count. The constructor increments it and Dispose
        /// decrements it, so use it in a using block to keep the count balanced. It needs
        /// AppMain.Instance to be set.
        /// </summary>
        public class Busy : IDisposable
        {
            public Busy()
            {
                AppMain.Instance.IncrementAppBusy();
            }


            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                    Wrapper.AppMain.Instance.DecrementAppBusy();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        private void Shutdown()
        {
            // Only groups that implement IDisposable are disposed. The others are skipped.
            foreach (var pair in m_dicChannelGroup)
            {
                var disposable = pair.Value as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            AppTrace.Trace(Module.General, Level.info, "AppMain shutdown");
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block releases the native measuring main after the groups, even if
                // disposing a group throws.
                try
                {
                    Shutdown();
                }
                finally { m_measuringMain.Dispose(); }
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        // instance
        static AppMain m_instance;

        public static AppMain Instance { get { return m_instance; } }

        public static void CreateInstance()
        {
            m_instance = new AppMain();
        }

        public static void DestroyInstance()
        {
            m_instance.Dispose();
            m_instance = null;
        }

        /// <summary>
        /// Marshals the bool as a single byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool HasInstance ()
		{
            return m_instance != null;
		}


        readonly List<WCommSystem> commSystems;

        /// <summary>
        /// Cancel a  detect
        /// </summary>
        /// <param name="system"></param>
        public unsafe void CancelDetect(WCommSystem system)
        {
            CMeasuringMain*     measuringMain   = this.m_measuringMain.op_MemberSelection();
            CCommSystem*        commSystem      = system.GetNative();
            Module1.CancelDetect(measuringMain, commSystem);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The comm systems detection runs on.
        /// </summary>
        public unsafe List<WCommSystem> getWCommSystems()
        {
            CMeasuringMain* measuringMain = m_measuringMain.op_MemberSelection();
            commSystems.Clear();
            for (int i = 0; i < measuringMain->m_commSystemCount; i++)
                commSystems.Add(new WCommSystem(&measuringMain->m_commSystems[i]));
            GC.KeepAlive(this);
            return commSystems;
        }

        /// <summary>
        /// Searches the comm system, telling the callback what is found; returns when the search
        /// is over or cancelled.
        /// </summary>
        public unsafe void Detect(IInstrumentsDetectCallback callback, WCommSystem system)
        {
            m_measuringMain.op_MemberSelection()->Detect(system.GetNative(), new DetectListener(callback));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Passes the core's reports on a detect to the callback.
        /// </summary>
        private unsafe class DetectListener : IInstrumentsDetectListener
        {
            private readonly IInstrumentsDetectCallback m_callback;

            public DetectListener(IInstrumentsDetectCallback callback)
            {
                m_callback = callback;
            }

            public void BeginSystem(bool searchIndividually) { m_callback.BeginSystem(searchIndividually); }
            public void InstrumentFound(CInstrument* instrument) { m_callback.InstrumentFound(new InstrumentInfo(instrument)); }
            public void SystemsDone() { m_callback.SystemsDone(); }
        }

        private static unsafe CHead*[] NativeHeads(IEnumerable<HeadInfo.HeadPtr> heads)
        {
            List<HeadInfo.HeadPtr> list = new List<HeadInfo.HeadPtr>(heads);
            CHead*[] native = new CHead*[list.Count];
            for (int i = 0; i < list.Count; i++)
                native[i] = list[i].value;
            return native;
        }

        /// <summary>
        /// The heads given stay with their instruments through the next detect.
        /// </summary>
        public unsafe void UpdateCommSystems(IEnumerable<HeadInfo.HeadPtr> heads)
        {
            CHead*[] native = NativeHeads(heads);
            fixed (CHead** first = native)
                m_measuringMain.op_MemberSelection()->UpdateCommSystems(first, native.Length);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Closes the instruments found before, but for those of the heads given.
        /// </summary>
        public unsafe void TidyInstruments(IEnumerable<HeadInfo.HeadPtr> heads)
        {
            CHead*[] native = NativeHeads(heads);
            fixed (CHead** first = native)
                m_measuringMain.op_MemberSelection()->TidyInstruments(first, native.Length);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Opens the heads as one live channel group, a head channel for each.
        /// </summary>
        public unsafe WLiveChannelGroup CreateLiveChannelGroup(IEnumerable<HeadInfo.HeadPtr> heads)
        {
            CHead*[] native = NativeHeads(heads);
            CLiveChannelGroup* group;
            fixed (CHead** first = native)
                group = m_measuringMain.op_MemberSelection()->CreateLiveChannelGroup(first, native.Length);
            WLiveChannelGroup channelGroup = new WLiveChannelGroup(group);
            m_dicChannelGroup.Add(channelGroup.Id, channelGroup);
            GC.KeepAlive(this);
            return channelGroup;
        }

        /// <summary>
        /// Reads the log file into a channel group. The group comes back even when the file
        /// cannot be shown, then without channels, with the error and the line it was met at; the
        /// caller closes it with CloseChannelGroup.
        /// </summary>
        public unsafe WLogChannelGroup OpenLogChannelGroup(string fileName, out LogError error, out int errorLine)
        {
            int nativeError, line;
            CLogChannelGroup* group = m_measuringMain.op_MemberSelection()->OpenLogChannelGroup(fileName, &nativeError, &line);
            error = (LogError)nativeError;
            errorLine = line;
            GC.KeepAlive(this);
            return new WLogChannelGroup(group);
        }

        /// <summary>
        /// Forgets the group and disposes it; a live group's channels are closed in the core, a
        /// log group is released there.
        /// </summary>
        public unsafe void CloseChannelGroup(WChannelGroup group)
        {
            foreach (var pair in m_dicChannelGroup)
            {
                if (pair.Value == group)
                {
                    m_dicChannelGroup.Remove(pair.Key);
                    break;
                }
            }
            var disposable = group as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            var liveGroup = group as WLiveChannelGroup;
            if (liveGroup != null)
                m_measuringMain.op_MemberSelection()->CloseChannelGroup(liveGroup.GetNative());
            var logGroup = group as WLogChannelGroup;
            if (logGroup != null)
                m_measuringMain.op_MemberSelection()->CloseLogChannelGroup(logGroup.GetNative());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get back all open heads and close them
        /// </summary>
        public unsafe void TidyInstruments()
        {
            m_measuringMain.op_MemberSelection()->TidyInstruments();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Reset all devices
        /// </summary>
        public unsafe void ResetDevices()
        {
            StopAllGroupsMeasurement();
            m_measuringMain.op_MemberSelection()->ResetDevices();
            RestartAllGroupsMeasurement();

        }
        
        /// <summary>
        /// Stop all groups measurement
        /// </summary>
        public void StopAllGroupsMeasurement()
        {
            foreach (var pair in m_dicChannelGroup)
                pair.Value.StopMeasurement();
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Restart all groups measurement (when it was stopped in an appBusy context)
        /// </summary>
        public void RestartAllGroupsMeasurement()
        {
            foreach (var pair in m_dicChannelGroup)
                pair.Value.StartMeasurement();
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Reset all data
        /// </summary>
        public void ClearAllGroups()
        {
            foreach (var pair in m_dicChannelGroup)
                pair.Value.ClearData();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Check if H head is open 
        /// </summary>
        /// <param name="head"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool IsHeadOpen(HeadInfo.HeadPtr head)
        {
            var result = m_measuringMain.op_MemberSelection()->IsHeadOpen(head.value);
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Functions when the ntdlus tells thta something has been plugged
        /// </summary>
        void OnPlugAndPlay()
        {
            // Queues the treatment on m_dispatcher's thread and returns without waiting. The busy
            // count and the detect flag are then handled on that thread.
            m_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(TreatPlugAndPlay));
            GC.KeepAlive(this);
        }

        void TreatPlugAndPlay()
        {
            AppMain.Busy busy = null;      
            AppTrace.Trace(Module.PnP, Level.info, "AppMain::TreatPlugAndPlay");
            // While the application is critically busy, detection is only recorded.
            // DecrementAppBusy runs it once the count falls back to zero.
            if (m_appCriticalBusyCount > 0)
            {
                m_systemToDetect = true;
                return;
            }
            // Holding Busy during detection makes any plug event that arrives meanwhile defer,
            // instead of starting a second detection.
            using (busy = new AppMain.Busy())
            {            
                StopAllGroupsMeasurement();
                AppTrace.Trace(Module.PnP, Level.info, "AppMain::TreatPlugAndPlay TidyInstruments");
                TidyInstruments();
                RestartAllGroupsMeasurement();
            }
        }


        // plug and play stuffs
        void IncrementAppBusy()
        {
            AppTrace.Trace(Module.PnP, Level.debug, "AppMain::IncrementAppBusy");
            ++m_appCriticalBusyCount;
        }

        /// <summary>
        /// If the busy count is 0, progressively close all devices
        /// </summary>
        void DecrementAppBusy()
        {
            AppMain.Busy busy = null;            
            --m_appCriticalBusyCount;
            AppTrace.Trace(Module.PnP, Level.debug, "AppMain::DecrementAppBusy");
            // Only the release that brings the count to zero runs the deferred detection. The flag
            // is cleared before the work, so it runs once.
            if (m_appCriticalBusyCount == 0 && m_systemToDetect)
            {
                m_systemToDetect = false; // acquitt Syetm to detec
                // Taking Busy here moves the count from 0 to 1. Its Dispose calls back in and
                // takes it back to 0, and since the flag is already false, no loop follows.
                using (busy = new AppMain.Busy())
                {
                    StopAllGroupsMeasurement();
                    AppTrace.Trace(Module.PnP, Level.debug, "AppMain::DecrementAppBusy TidyInstruments");
                    TidyInstruments();  // détecter les périphériques
                    RestartAllGroupsMeasurement();
                }

            }
        }
    }

}
