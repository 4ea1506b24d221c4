using System;

namespace Wrapper
{
    /// <summary>
    /// Searches one local network for Ethernet devices. Devices and status changes come from the
    /// native detector's thread.
    /// </summary>
    public class EthernetDeviceDetector : IDisposable
    {
        /// <summary>
        /// Same order as the native detector's status, which is cast to it.
        /// </summary>
        public enum Status : int { Ongoing, CantSearch, NotSearching }

        public event Action<WEthernetDeviceInfo> DeviceDetected;
        public event Action<Status> StatusUpdate;

        private unsafe CEthernetCommSystem.DeviceDetector* m_native;

        // Held here while the native detector may call them.
        private EthernetDeviceDetectorCallbacks.DeviceDetectedDelegate m_onDeviceDetected;
        private EthernetDeviceDetectorCallbacks.StatusUpdateDelegate m_onStatusUpdate;

        /// <summary>
        /// Starts a new search on the network of the given local address (0 for the default
        /// network), ending the one before.
        /// </summary>
        public unsafe void Start(uint address)
        {
            Clear();
            m_onDeviceDetected = new EthernetDeviceDetectorCallbacks.DeviceDetectedDelegate(onDeviceDetected);
            m_onStatusUpdate = new EthernetDeviceDetectorCallbacks.StatusUpdateDelegate(onStatusUpdate);
            m_native = Module1.CreateEthernetDeviceDetector(address, m_onDeviceDetected, m_onStatusUpdate);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Ends the search and reports NotSearching, also when none was running.
        /// </summary>
        public void Stop()
        {
            Clear();
            onStatusUpdate(CEthernetCommSystem.DeviceDetector.Status.NotSearching);
        }

        private unsafe void Clear()
        {
            CEthernetCommSystem.DeviceDetector* native = m_native;
            m_native = null;
            if (native != null)
            {
                Module1.DestroyEthernetDeviceDetector(native);
                Module1.delete(native, (uint)sizeof(CEthernetCommSystem.DeviceDetector));
            }
        }

        internal unsafe void onDeviceDetected(EthernetDeviceInfo* device)
        {
            WEthernetDeviceInfo info = new WEthernetDeviceInfo(device);
            Action<WEthernetDeviceInfo> handler = DeviceDetected;
            if (handler != null)
                handler(info);
            GC.KeepAlive(this);
        }

        internal void onStatusUpdate(CEthernetCommSystem.DeviceDetector.Status status)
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
