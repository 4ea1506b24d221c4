// Stand-in for the native core's device detector functions: a detector is made and freed; it never finds a device here.
using System;

internal partial class Module1
{
    internal static unsafe CBluetoothCommSystem.DeviceDetector* CreateDeviceDetector(WirelessDeviceDetectorCallbacks.DeviceDetectedDelegate onDevice, WirelessDeviceDetectorCallbacks.StatusUpdateDelegate onStatus)
    {
        return (CBluetoothCommSystem.DeviceDetector*)@new((uint)sizeof(CBluetoothCommSystem.DeviceDetector));
    }

    internal static unsafe CEthernetCommSystem.DeviceDetector* CreateEthernetDeviceDetector(uint address, EthernetDeviceDetectorCallbacks.DeviceDetectedDelegate onDevice, EthernetDeviceDetectorCallbacks.StatusUpdateDelegate onStatus)
    {
        return (CEthernetCommSystem.DeviceDetector*)@new((uint)sizeof(CEthernetCommSystem.DeviceDetector));
    }

    internal static unsafe CBgxCommSystem.DeviceDetector* CreateBgxDeviceDetector(BgxDeviceDetectorCallbacks.DeviceDetectedDelegate onDevice, BgxDeviceDetectorCallbacks.StatusUpdateDelegate onStatus)
    {
        return (CBgxCommSystem.DeviceDetector*)@new((uint)sizeof(CBgxCommSystem.DeviceDetector));
    }

    internal static unsafe void DestroyEthernetDeviceDetector(CEthernetCommSystem.DeviceDetector* detector) { }
    internal static unsafe void DestroyBgxDeviceDetector(CBgxCommSystem.DeviceDetector* detector) { }
}
