using System;

namespace Wrapper
{
    /// <summary>
    /// Searches for BGX wireless devices. Devices and status changes come from the
    /// native detector's thread.
    /// </summary>
    public class BgxDeviceDetector : IDisposable
    {
        /// <summary>
        /// Same order as the native detector's status, which is cast to it.
        /// </summary>
        public enum Status : int { Ongoing, CantSearch, NotSearching }

        public event Action<WWirelessDeviceInfo> DeviceDetected;
        public event Action<Status> StatusUpdate;

        private unsafe CBgxCommSystem.DeviceDetector* m_native;

        // Held here while the native detector may call them.
        private BgxDeviceDetectorCallbacks.DeviceDetectedDelegate m_onDeviceDetected;
        private BgxDeviceDetectorCallbacks.StatusUpdateDelegate m_onStatusUpdate;

        /// <summary>
        /// Starts a new search, ending the one before.
        /// </summary>
        public unsafe void Start()
        {
            Clear();
            m_onDeviceDetected = new BgxDeviceDetectorCallbacks.DeviceDetectedDelegate(onDeviceDetected);
            m_onStatusUpdate = new BgxDeviceDetectorCallbacks.StatusUpdateDelegate(onStatusUpdate);
            m_native = Module1.CreateBgxDeviceDetector(m_onDeviceDetected, m_onStatusUpdate);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Ends the search and reports NotSearching, also when none was running.
        /// </summary>
        public void Stop()
        {
            Clear();
            onStatusUpdate(CBgxCommSystem.DeviceDetector.Status.NotSearching);
        }

        private unsafe void Clear()
        {
            CBgxCommSystem.DeviceDetector* native = m_native;
            m_native = null;
            if (native != null)
            {
                Module1.DestroyBgxDeviceDetector(native);
                Module1.delete(native, (uint)sizeof(CBgxCommSystem.DeviceDetector));
            }
        }

        internal unsafe void onDeviceDetected(WirelessDeviceInfo* device)
        {
            WWirelessDeviceInfo info = new WWirelessDeviceInfo(device);
            Action<WWirelessDeviceInfo> handler = DeviceDetected;
            if (handler != null)
                handler(info);
            GC.KeepAlive(this);
        }

        internal void onStatusUpdate(CBgxCommSystem.DeviceDetector.Status status)
        {
            Action<Status> handler = StatusUpdate;
            if (handler != null)
                handler((Status)status);
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            Clear();
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
