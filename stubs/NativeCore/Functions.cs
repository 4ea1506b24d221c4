// Stand-in for the native core's functions and the C++ runtime calls the wrapper makes (Module1 natives, CSharpWrapper, lib, helpers, NativeModule, NativeFunctions): memory calls are real, getters hand back what setters or the core's records keep, the rest does nothing.
using System;
using System.Runtime.InteropServices;
using Wrapper;
using NetworkInfo = CEthernetCommSystem.NetworkDetector.NetworkInfo;

internal partial class Module1
{
    internal static int awy;

    /// <summary>
    /// Every byte of the block is set to zero before it is returned. C++ operator new leaves new
    /// memory uninitialized, so memory taken here starts out cleared where the real allocator's
    /// would not.
    /// </summary>
    internal static unsafe void* @new(uint size)
    {
        byte* block = (byte*)Marshal.AllocHGlobal((int)size);
        for (uint i = 0; i < size; i++)
            block[i] = 0;
        return block;
    }

    internal static unsafe partial void delete(void* pointer, uint size) { Marshal.FreeHGlobal((IntPtr)pointer); }
    internal static unsafe void ddx(void* pointer, uint size) { Marshal.FreeHGlobal((IntPtr)pointer); }
    internal static unsafe void fot(void* pointer, int count) { Marshal.FreeHGlobal((IntPtr)pointer); }
    internal static unsafe void memmove(void* dest, void* source, uint bytes) { Buffer.MemoryCopy(source, dest, bytes, bytes); }
    internal static unsafe void ddi(char* dest, char* source, uint count) { Buffer.MemoryCopy(source, dest, count * 2, count * 2); }
    internal static unsafe void ehh(char* dest, char* source, uint count) { Buffer.MemoryCopy(source, dest, count * 2, count * 2); }

    internal static unsafe int ebg(char* left, char* right, uint count)
    {
        for (uint i = 0; i < count; i++)
            if (left[i] != right[i])
                return left[i] < right[i] ? -1 : 1;
        return 0;
    }

    internal static void ddt() { throw new InvalidOperationException("length_error"); }
    internal static unsafe void _invoke_watson(char* expression, char* function, char* file, uint line, uint reserved) { Environment.FailFast("invalid parameter"); }
    internal static int hfm(bool local) { return Environment.TickCount; }
    /// <summary>
    /// This stub parses nothing, assigns no argument and always returns 0. The C runtime's vswscanf
    /// reads fields from text by format, stores them through the argument list and returns how many
    /// it assigned.
    /// </summary>
    internal static unsafe int vswscanf(char* text, char* format, sbyte* args) { return 0; }

    // measuring main, channels and heads
    internal static unsafe CMeasuringMain* ConstructMeasuringMain(CMeasuringMain* main) { return main; }
    internal static unsafe void DestroyMeasuringMain(CMeasuringMain* main) { }
    internal static unsafe void DestroyChannelsLog(CChannelsLog* log) { }
    internal static unsafe void DestroyNativeFile(NativeFile* file) { }
    internal static unsafe CHeadInfo* GetChannelHeadInfo(CHeadChannel* channel) { return &channel->m_headInfo; }
    internal static unsafe EnergyReadyFlag GetEnergyReadyFlag(CHeadChannel* channel) { return channel->m_energyReadyFlag; }
    internal static unsafe void SetEnergyReadyFlag(CHeadChannel* channel, EnergyReadyFlag flag) { channel->m_energyReadyFlag = flag; }
    internal static unsafe CHead* hln(CHeadChannel* channel) { return channel->m_head; }
    internal static unsafe CInstrument* GetInstrument(CHead* head) { return head->m_instrument; }
    internal static unsafe CsReading.Alerts hlp(CHeadChannel* channel) { return channel->m_alerts; }
    internal static unsafe void hlq(CHeadChannel* channel) { }
    internal static unsafe bool hlr(CHeadChannel* channel) { return channel->m_hasInterlock; }
    internal static unsafe int hls(CHeadChannel* channel) { return channel->m_flags; }
    internal static unsafe double hlt(CHeadChannel* channel) { return channel->m_pfpEnergy; }
    internal static unsafe double hlu(CHeadChannel* channel) { return channel->m_pulseWidth; }
    internal static unsafe double hlw(CHeadChannel* channel) { return channel->m_waterFlow; }
    internal static unsafe double hlx(CHeadChannel* channel) { return channel->m_temperature; }
    internal static unsafe double hly(CHeadChannel* channel) { return channel->m_flowHighLimit; }
    internal static unsafe double hlz(CHeadChannel* channel) { return channel->m_flowLowLimit; }
    internal static unsafe double hma(CHeadChannel* channel) { return channel->m_maxTemperature; }
    internal static unsafe double hme(CHeadChannel* channel) { return channel->m_readingForCalib; }
    internal static unsafe double hmr(CHeadChannel* channel) { return channel->m_max; }

    internal static unsafe IGraphChannelSetupInitializer fga(CChannel* channel, GraphChannelSetupType type, IGraphChannelSetup.Range range)
    {
        return new GraphChannelSetupWithExponentUnitsInitializer(range, v => v.ToString("0.###"));
    }

    // data collectors
    internal static unsafe void DestroyXyLineDataCollector(CXyLineDataCollector* collector) { }
    internal static unsafe void DestroyExposureDataCollector(CExposureDataCollector* collector) { }
    internal static unsafe void hig(GaugeDataCollector* collector) { }
    internal static unsafe void hii(GaugeDataCollector* collector) { }
    internal static unsafe void hij(GaugeDataCollector* collector, bool persistence) { }
    internal static unsafe void hik(GaugeDataCollector* collector, int bins, double min, double max) { }
    internal static unsafe void hil(GaugeDataCollector* collector, CChannel* channel) { }
    internal static unsafe void him(GaugeDataCollector* collector, CChannel* channel, double min, double max) { }
    internal static unsafe void hip(HistogramDataCollector* collector) { }
    internal static unsafe void hir(HistogramDataCollector* collector, CChannel* channel) { }
    internal static unsafe void his(HistogramDataCollector* collector, int bins) { }
    internal static unsafe void hit(HistogramDataCollector* collector, CChannel* channel, double min, double max) { }
    internal static unsafe void hiu(HistogramDataCollector* collector, CChannel* channel) { }
    internal static unsafe void hiv(HistogramDataCollector* collector, CChannel* channel, double min, double max) { }
    internal static unsafe void hiz(PositionDataCollector* collector) { }
    internal static unsafe void hjb(PositionDataCollector* collector) { }
    internal static unsafe void hjc(PositionDataCollector* collector, CChannel* channel) { }
    internal static unsafe void hjd(PositionDataCollector* collector, CChannel* channel) { }
    internal static unsafe void hje(PulseDataCollector* collector) { }

    // destructors of native records
    internal static void die(uint counter) { }
    internal static unsafe void dih(boost.NativeConnectionBase* connection) { }
    internal static unsafe void ean(NativeConfig* config) { }
    internal static unsafe void eup(PositionRecord* record) { }
    internal static unsafe void ffc(PulseDataBlock* block) { }
    internal static unsafe void ffq(HistogramBlock* block) { }
    internal static unsafe void fgk(PositionBlock* block) { }
    internal static unsafe void fkj(NativeHeadPtr* head) { }
    internal static unsafe void fkm(NativePreloadData* data) { }
    internal static unsafe void fko(NativeHandleData* data) { }
    internal static unsafe void flc(NativeBufferData* data) { }
    internal static unsafe void flf(NativeRecordData* data) { }
    internal static unsafe void fof(LogConfigure* config) { }
    internal static unsafe void fqy(NativeCounterData* data) { }
    internal static unsafe void fra(NativeFlagData* data) { }
    internal static unsafe void frc(NativeTokenData* data) { }
    internal static unsafe void fri(NativeQueueData* data) { }
    internal static unsafe void frj(NativeSnapshotData* data) { }
    internal static unsafe void frk(NativeTableData* data) { }
    internal static unsafe void fsl(boost.zh* block) { }
    internal static unsafe void fsl(boost.NativeHandle* block) { }
    internal static unsafe void krr(ChannelsLogConfigure* config) { }
    internal static unsafe void nmu(boost.signals.connection* connection) { }
    internal static unsafe void dej(boost.CallbackFunctionBase* function) { }
    internal static unsafe void dfh(boost.StatusFunctionBase* function) { }
    internal static unsafe void dfi(boost.DeviceFunctionBase* function) { }
    internal static unsafe void dhg(boost.StoppedFunctionBase* function) { }
    internal static unsafe void dfv(NetworkInfo* info) { }
    internal static unsafe void djb(std.locale* locale) { }
    internal static unsafe void duc(std.WideStreamBase* stream) { }
    internal static unsafe void dvi(std.ChannelTreeNodes* nodes, std.ChannelTreeHead* head) { }
    internal static unsafe void dvo(std.RecordVector* vector) { }
    internal static unsafe void dwk(std.WideOutputStream* stream) { }
    internal static unsafe void dww(boost.io.detail.FormatItem* item) { }
    internal static unsafe void dyf(std.LineQueue* queue) { }
    internal static unsafe void dyi(std.LineQueue* queue) { }
    internal static unsafe void dyj(boost.optional_detail.StringStorage* storage) { }
    internal static unsafe void dyo(std.ChannelTree* tree) { }
    internal static unsafe void ebb(std.WideStringStreamBase* stream) { }
    internal static unsafe void hbj(int handle) { }
    internal static unsafe void hfg(std.IosBase* stream) { }

    // copies and constructions of native records
    internal static unsafe void krq(ChannelsLogConfigure* target, ChannelsLogConfigure* source) { *target = *source; }
    internal static unsafe void nuo(boost.signals.connection* target, boost.signals.connection* source) { *target = *source; }
    internal static unsafe void hzq(boost.algorithm.detail.is_classifiedF* target, boost.algorithm.detail.is_classifiedF* source) { *target = *source; }
    internal static unsafe void dfz(NetworkInfo* target, NetworkInfo* source) { *target = *source; }
    internal static unsafe void dfe(std.NetworkInfoVector* vector, uint count, NetworkInfo** first, NetworkInfo** last) { }
    internal static unsafe void dip(boost.optional_detail.LocaleStorage* storage, std.locale* locale) { }
    internal static unsafe void dcw(std.WideString* target) { }
    internal static unsafe void dcw(std.WideString* target, std.WideString* source) { }
    internal static unsafe void hzi(std.WideString* target, std.WideString* source) { }
    internal static unsafe void hzi(std.bs* target, std.bs* source) { }
    internal static unsafe void hzw(boost.optional_detail.StringStorage* storage, std.WideString* value) { }
    internal static unsafe void dyk(boost.optional_detail.StringStorage* storage, std.WideString* value) { }
    internal static unsafe void dyk(boost.optional_detail.ll* storage, std.bs* value) { }
    internal static unsafe void fpj(int slot, boost.xt* value) { }
    internal static unsafe void fpl(int slot, boost.xs* value) { }
    internal static unsafe void fqd(int slot, boost.xt* value) { }
    internal static unsafe void fqo(int slot, boost.xs* value) { }
    internal static unsafe void gjl(int slot, boost.fw* value) { }
    internal static unsafe boost.xt* foy(std.xu* vector, int position, boost.xt* value) { return (boost.xt*)position; }
    internal static unsafe boost.xs* foz(std.xv* vector, int position, boost.xs* value) { return (boost.xs*)position; }
    internal static unsafe boost.fw* giy(std.fz* vector, int position, boost.fw* value) { return (boost.fw*)position; }
    internal static unsafe int* djp(std.IntVector* vector, int* position, int* value) { return position; }
    internal static unsafe std.xz* fpo(std.xy* allocator) { return (std.xz*)@new(32u); }
    internal static unsafe std.xz* fyp(std.xy* allocator, std.xz* head, std.yi* key) { return head; }
    internal static unsafe Wrapper.aj.OperationEntry* git(Wrapper.aj.OperationEntry* first, Wrapper.aj.OperationEntry* last, Wrapper.aj.ak.__l2.aam pred) { return last; }
    internal static unsafe std.WideString* dxw(std.WideString* target, uint count, std.ReallocateTag tag, char* source) { return target; }
    internal static unsafe bool dyq(std.ChannelKeyCompare* compare, std.WideString* left, std.WideString* right) { return false; }
    internal static unsafe long dsh(Wrapper.LogConverter* converter, std.WideString* time) { return -1L; }
    internal static unsafe double* iab(boost.NativeOptionalValue* optional) { return (double*)((byte*)optional + 8); }
    internal static unsafe std.WideString* hde(std.WideString* value) { return value; }
    internal static unsafe std.locale* hbz(std.locale* locale) { return locale; }
    internal static unsafe char* ddk(std.WideStringValue* value) { return (char*)value; }
    internal static unsafe char* hzj(std.WideStringValue* value) { return (char*)value; }

    // stream buffer pointers: get area eback/gptr/egptr, put area pbase/pptr/epptr
    internal static unsafe void hcl(std.WideStreamBuffer* buffer, char* first, char* next, char* last) { buffer->eback = first; buffer->gptr = next; buffer->egptr = last; }
    internal static unsafe void hcj(std.WideStreamBuffer* buffer, char* first, char* last) { hcj(buffer, first, first, last); }
    internal static unsafe void hcj(std.WideStreamBuffer* buffer, char* first, char* next, char* last) { buffer->pbase = first; buffer->pptr = next; buffer->epptr = last; }
    internal static unsafe char* hco(std.WideStreamBuffer* buffer) { return buffer->eback; }
    internal static unsafe char* hen(std.WideStreamBuffer* buffer) { return buffer->gptr; }
    internal static unsafe char* hcm(std.WideStreamBuffer* buffer) { return buffer->egptr; }
    internal static unsafe char* heo(std.WideStreamBuffer* buffer) { return buffer->pptr; }
    internal static unsafe char* hck(std.WideStreamBuffer* buffer) { return buffer->epptr; }
    internal static unsafe char* hek(std.WideStreamBuffer* buffer) { return buffer->pptr++; }
    internal static unsafe void hem(std.WideStreamBuffer* buffer, int count) { buffer->gptr += count; }
}

internal static class NativeModule
{
    internal static unsafe void DestroyDeviceDetector(CBluetoothCommSystem.DeviceDetector* detector) { }
    internal static unsafe void delete(void* pointer, uint size) { Marshal.FreeHGlobal((IntPtr)pointer); }
}

internal static class NativeFunctions
{
    internal static unsafe void DestroyTimeStamper(CTimeStamper* stamper) { }
    internal static unsafe void Delete(void* pointer, uint size) { Marshal.FreeHGlobal((IntPtr)pointer); }
}

internal static class CSharpWrapper
{
    internal static unsafe bool WCanLog(CChannel* channel) { return channel->m_canLog; }
    internal static unsafe uint WGetColor(CChannel* channel) { return channel->m_color; }
    internal static unsafe void WSetColor(CChannel* channel, uint color) { channel->m_color = color; }
    internal static unsafe void WClearData(CChannel* channel) { }
    internal static unsafe void WAddChannel(CExposureDataCollector* collector, CChannel* channel) { }
    internal static unsafe void WRemoveChannel(CExposureDataCollector* collector, CChannel* channel) { }
    internal static unsafe void WClear(CExposureDataCollector* collector) { }
    internal static unsafe void WStop(CExposureDataCollector* collector) { }
}

internal static class lib
{
    internal static unsafe void init(CXyLineDataCollector* collector, CChannel* channel) { }
    internal static unsafe void clear(CXyLineDataCollector* collector, CChannel* channel) { }
    internal static unsafe void destroy(CXyLineDataCollector* collector, CChannel* channel) { }
}

internal static class helpers
{
    internal static unsafe bool IsHeadChannel(CLogChannel* channel) { return channel->m_isHeadChannel; }
    internal static unsafe void EraseFile(NativeFileManager* file) { }
}
