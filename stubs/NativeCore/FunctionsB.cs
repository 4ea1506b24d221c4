// Stand-in for the native core's device detector functions: a detector is made and freed; it never finds a device here.
using System;

internal partial class Module1
{
    internal static unsafe CBluetoothCommSystem.DeviceDetector* CreateDeviceDetector(k.DeviceDetectedDelegate onDevice, k.StatusUpdateDelegate onStatus)
    {
        return (CBluetoothCommSystem.DeviceDetector*)@new((uint)sizeof(CBluetoothCommSystem.DeviceDetector));
    }

    internal static unsafe CEthernetCommSystem.DeviceDetector* CreateEthernetDeviceDetector(uint address, v.DeviceDetectedDelegate onDevice, v.StatusUpdateDelegate onStatus)
    {
        return (CEthernetCommSystem.DeviceDetector*)@new((uint)sizeof(CEthernetCommSystem.DeviceDetector));
    }

    internal static unsafe CBgxCommSystem.DeviceDetector* CreateBgxDeviceDetector(z.DeviceDetectedDelegate onDevice, z.StatusUpdateDelegate onStatus)
    {
        return (CBgxCommSystem.DeviceDetector*)@new((uint)sizeof(CBgxCommSystem.DeviceDetector));
    }

    internal static unsafe void DestroyEthernetDeviceDetector(CEthernetCommSystem.DeviceDetector* detector) { }
    internal static unsafe void DestroyBgxDeviceDetector(CBgxCommSystem.DeviceDetector* detector) { }
}
