// Stand-in for the C++ runtime shapes (std, boost, msclr, callback roots, placement-new tags) the wrapper points at: opaque native layouts, reached only through pointers; the readings and containers that collectors hand over have their fields.
namespace std
{
    internal struct ChannelKeyCompare { }
    internal struct ChannelMap { }
    internal struct ChannelTree { }
    internal struct ChannelTreeHead { }
    internal struct ChannelTreeNode { }
    internal struct ChannelTreeNodes { }
    internal struct CharAllocator { }
    internal struct FormatItemVector { }
    internal struct FormatStringBuf { }
    internal struct GrowableStringBuf { }
    internal struct HandleHolderVector { }
    internal struct IntAllocator { }
    internal struct IntVector { internal struct _Reallocation_guard { } }
    internal struct IosBase { }
    internal struct LineQueue { }
    internal struct NarrowString { }
    internal struct NarrowStringPair { }
    internal struct NarrowStringValue { internal struct _Bxty { } }
    // What collectors hand over: pulses, points and counts from first to last.
    internal unsafe struct NativeArray { public PulseDataBlock* m_first, m_last; }
    internal unsafe struct NativeList { public boost.NativeRange* m_first, m_last; }
    internal unsafe struct NativeVector { public int* m_first, m_last; }
    internal struct NetworkInfoBuffer { }
    internal struct NetworkInfoVector { }
    internal struct NetworkInfoVectorOwner { }
    internal struct ReallocateTag { }
    internal struct RecordVector { }
    internal struct WideCharAllocator { }
    internal struct WideOutputStream { }
    internal struct WideStreamBase { }
    internal unsafe struct WideStreamBuffer { public char* eback, gptr, egptr, pbase, pptr, epptr; }
    internal struct WideString { }
    internal struct WideStringPair { }
    internal struct WideStringStream { }
    internal struct WideStringStreamBase { }
    internal struct WideStringValue { internal struct _Bxty { } }
    internal struct _Container_base0 { }
    internal struct aab { }
    internal struct aaj { }
    internal struct bs { }
    internal struct fz { }
    /// <summary>
    /// An empty struct, so sizeof gives 1 here, while std::locale holds a pointer to its shared
    /// implementation.
    /// </summary>
    internal struct locale { }
    internal struct qo { }
    internal struct xr { }
    internal struct xu { internal struct _Reallocation_guard { } }
    internal struct xv { internal struct _Reallocation_guard { } }
    internal struct xw { }
    internal struct xx { internal struct aaa { } }
    internal struct xy { }
    internal struct xz { }
    internal struct yg { }
    internal struct yh { }
    internal struct yi { }
    internal struct yj { }
    internal struct yk { }
    internal struct za { }
    internal struct ze { }
    internal struct zy { }
}

namespace boost
{
    internal struct CallbackFunction { }
    internal struct CallbackFunctionBase { }
    internal struct DeviceFunction { }
    internal struct DeviceFunctionBase { }
    internal struct EmptyFunctor { }
    internal struct NativeConnectionBase { }
    internal struct NativeHandle { }
    internal struct NativeOptionalValue { public byte m_initialized; public double m_value; }
    // A reading: status numbered as GraphDataStatus, value, time in ticks.
    internal struct NativeRange { public int m_status; public double m_value; public long m_time; }
    internal struct OptionalFlag { }
    internal struct OptionalLocale { }
    internal struct OptionalString { }
    internal struct StatusFunction { }
    internal struct StatusFunctionBase { }
    internal struct StoppedFunction { }
    internal struct StoppedFunctionBase { }
    internal struct aat { }
    internal struct aau { }
    internal struct aav { }
    internal struct aax { }
    internal struct aay { }
    internal struct aaz { }
    internal struct aba { }
    internal struct fw { }
    internal struct mi { }
    internal struct xs { }
    internal struct xt { }
    internal struct zh { }
}

namespace boost.algorithm.detail
{
    internal struct WideCharRange { }
}

namespace boost.detail
{
    internal struct shared_count { }
    internal struct sp_counted_base { }
}

namespace boost.detail.function
{
    internal struct function_buffer { }
}

namespace boost.filesystem
{
    internal struct ScanState { }
    /// <summary>
    /// Empty here, while boost::filesystem::path keeps its pathname in a string member.
    /// </summary>
    internal struct path { }
}

namespace boost.io
{
    internal struct FormatStringBuffer { }
}

namespace boost.io.detail
{
    internal struct FormatItem { }
}

namespace boost.optional_detail
{
    internal struct LocaleStorage { }
    internal struct StringStorage { }
    internal struct ll { }
}

namespace boost.signals2
{
    internal struct connection { }
}

namespace msclr.interop.details
{
    internal struct CharBuffer { }
}

namespace NativeTypes
{
    internal struct WideChar { }
}

namespace a
{
    internal struct aal { }
    internal struct aaw { }
}

namespace Wrapper.aj
{
    internal struct OperationEntry { }
}

namespace Wrapper.aj.ak.__l2
{
    internal struct aam { }
}

namespace CliUtil
{
    internal struct DeviceCallbackHandle { }
    internal struct SetDataCallbackHandle { }
    internal struct StatusCallbackHandle { }
    internal struct StoppedCallbackHandle { }
    internal struct aaf { }
    internal struct zp { }
    internal struct zr { }
    internal struct zt { }
}

namespace WirelessDeviceDetectorCallbacks
{
    internal struct __clr_placement_new_t { }
}

namespace m
{
    internal struct __clr_placement_new_t { }
}

namespace ag
{
    internal struct __clr_placement_new_t { }
}

namespace ac
{
    internal struct __clr_placement_new_t { }
}

namespace j
{
    internal struct __clr_placement_new_t { }
}

namespace BgxDeviceDetectorCallbacks
{
    internal struct __clr_placement_new_t { }
}

namespace EthernetDeviceDetectorCallbacks
{
    internal struct __clr_placement_new_t { }
}

namespace ExposureGraphDataCallbacks
{
    internal struct __clr_placement_new_t { }
}
internal struct StatusCallbackRoot { }
internal struct DeviceCallbackRoot { }
internal struct StoppedCallbackRoot { }
internal struct SetDataCallbackRoot { }
internal struct NativeTokenData { }
internal struct NativeFlagData { }
internal struct NativeCounterData { }
internal struct eo { }
internal struct ep { }
internal struct zu { }
internal struct zv { }
internal struct zx { }
internal struct aag { }
internal struct DataLogConfigure { }
internal struct NativeHandleData { }
internal struct NativePreloadData { }
internal struct NativeBufferData { }
internal struct NativeHeadPtr { }
internal struct NativeRecordData { }
internal struct NativeSnapshotData { }
internal struct NativeTableData { }
internal struct NativeQueueData { }
internal struct PulseDataBlock { public CChannelId m_channelId; public boost.NativeRange m_pulse; }
internal struct HistogramBlock { }
internal struct PositionRecord { }
internal struct PositionBlock { }
internal struct NativeConfig { }
internal struct NativeFileManager { }
internal struct NativeFile { }
internal partial struct CalculationSettings { internal struct FormattedSetting { } }
namespace Wrapper { internal struct LogConverter { internal struct LogRecord { } } }
