/*
 * Declares callback signatures for device detection and detector status updates.
 */
namespace Wrapper.BluetoothComms
{
    unsafe delegate void DeviceDetectedDelegate(WirelessDeviceInfo* device);
    delegate void StatusUpdateDelegate(CBluetoothCommSystem.DeviceDetector.Status status);
}
