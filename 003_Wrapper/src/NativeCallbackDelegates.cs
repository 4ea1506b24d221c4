/*
 * Declares the callback signatures for device detectors and graph data sources, grouped by
 * namespace so that matching names like SetDataDelegate and DeviceDetectedDelegate can repeat.
 * Delegates whose arguments point to native containers (std and boost types) or device-info
 * structs are declared unsafe, so handlers must run in an unsafe context.
 */
namespace WirelessDeviceDetectorCallbacks
{
    internal unsafe delegate void DeviceDetectedDelegate(WirelessDeviceInfo* device);
    internal delegate void StatusUpdateDelegate(CBluetoothCommSystem.DeviceDetector.Status status);
}

namespace StabilityGraphDataCallbacks
{
    /// <summary>
    /// The element count arrives as a separate argument next to the vector pointer, together with
    /// the numeric value.
    /// </summary>
    internal unsafe delegate void SetDataDelegate(std.NativeVector* values, int count, StabilityNumeric numeric);
    internal delegate void SetGraphLimitsDelegate(double lower, double upper, double step);
}

namespace PositionGraphDataCallbacks
{
    internal unsafe delegate void SetDataDelegate(boost.NativeRange* first, boost.NativeRange* second, boost.NativeRange* third);
}

namespace HistogramGraphDataCallbacks
{
    internal unsafe delegate void SetDataDelegate(CChannelId channelId, std.NativeVector* values);
}

namespace EthernetDeviceDetectorCallbacks
{
    internal unsafe delegate void DeviceDetectedDelegate(EthernetDeviceInfo* device);
    internal delegate void StatusUpdateDelegate(CEthernetCommSystem.DeviceDetector.Status status);
}

namespace BgxDeviceDetectorCallbacks
{
    /// <summary>
    /// Uses the same WirelessDeviceInfo pointer as the wireless detector, but its status type comes
    /// from CBgxCommSystem.
    /// </summary>
    internal unsafe delegate void DeviceDetectedDelegate(WirelessDeviceInfo* device);
    internal delegate void StatusUpdateDelegate(CBgxCommSystem.DeviceDetector.Status status);
}

namespace XyLineGraphDataCallbacks
{
    internal unsafe delegate void AddDataDelegate(CChannelId channelId, std.NativeList* values);
}

namespace ExposureGraphDataCallbacks
{
    internal unsafe delegate void SetDataDelegate(boost.NativeRange* data);
    internal delegate void StoppedDelegate();
}

namespace GaugeGraphDataCallbacks
{
    /// <summary>
    /// The lower and upper bounds are passed by value as optional values, while the data and values
    /// arrive as pointers.
    /// </summary>
    internal unsafe delegate void SetDataDelegate(boost.NativeRange* data, boost.NativeOptionalValue lower, boost.NativeOptionalValue upper, std.NativeVector* values);
}

namespace PulseGraphDataCallbacks
{
    internal unsafe delegate void SetDataDelegate(std.NativeArray* data);
    internal delegate void SetTotalPulsesDelegate(int totalPulses);
}
