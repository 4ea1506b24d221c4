using System;

namespace Wrapper.EthernetComms
{
    // Delegate for the device detected callback.
    unsafe delegate void DeviceDetectedDelegate(EthernetDeviceInfo* device);

    // Delegate for the status update callback.
    delegate void StatusUpdateDelegate(CEthernetCommSystem.DeviceDetector.Status status);
}
