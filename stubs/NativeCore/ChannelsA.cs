// Stand-in for the native core's channels, heads, channel groups, comm systems, logs and graph data collectors (not in this code base): each keeps what the wrapper sets and hands it back. There is no device, no acquisition and no log file reader here, so readings, statistics, found instruments and log contents are whatever whoever made the record put in it.
using System;

/// <summary>
/// What the core's acquisition leaves in a channel: its last reading (status numbered as
/// GraphDataStatus), the span of its time stamps (ticks) and its statistics (ids numbered as
/// WStatistics).
/// </summary>
public unsafe partial struct CChannel
{
    public fixed char m_name[8], m_units[16];
    public CHead.CMeasurementMode m_mode;
    public bool m_hasReading, m_validFrequency, m_hasTimestamps;
    public int m_lastStatus;
    public double m_lastValue;
    public long m_minTime, m_maxTime;
    public int m_statisticCount;
    public fixed int m_statisticIds[8];
    public fixed double m_statistics[8];
}

/// <summary>
/// A head as detection found it, with its settings and the state of its instrument's battery;
/// type, status and battery are numbered as HeadType, HardwareStatus and WCsBatteryStatus, next
/// calibration in ticks (0 for none). Head channels keep their core channel first, so what a head
/// channel adds is kept here.
/// </summary>
public unsafe partial struct CHead
{
    public fixed char m_name[32], m_serialNumber[32], m_typeName[32];
    public int m_type, m_status, m_batteryStatus;
    public bool m_canBeOpened, m_measuring, m_singleShotEnergy;
    public long m_nextCalibration;
    public CHeadSetting* m_headSettings;
    public int m_headSettingCount;
    public fixed char m_fullCaption[64];
    public bool m_isIntegrated;
    public CUpgrading* m_upgrading;

    public void Start() { m_measuring = true; }
    public void Stop() { m_measuring = false; }
    // The core writes the settings into the head; there is no head here.
    public void SaveHeadSettings() { }
}

public unsafe partial struct CInstrument
{
    public CHead* m_heads;
    public int m_headCount;
    public fixed char m_caption[64], m_identifyingAddress[64];
    public bool m_isSingleHead, m_hasIntegratedHead;
    public long m_nextCalibration;
    public CUpgrading* m_upgrading;
}

public unsafe partial struct CCommSystem
{
    public CInstrument* m_instruments;
    public int m_instrumentCount;
    public bool m_cancelled;
}

/// <summary>
/// The core's listener for a detect (an abstract class in the core): told when a comm system is
/// searched, of each instrument found on it, and when the search is over.
/// </summary>
public unsafe interface IInstrumentsDetectListener
{
    void BeginSystem(bool searchIndividually);
    void InstrumentFound(CInstrument* instrument);
    void SystemsDone();
}

public unsafe partial struct CMeasuringMain
{
    public CCommSystem* m_commSystems;
    public int m_commSystemCount, m_heldHeadCount, m_lastGroupId;

    /// <summary>
    /// Reports the instruments on the comm system until a cancel; a cancel ends the detect it
    /// reaches and no other.
    /// </summary>
    public void Detect(CCommSystem* system, IInstrumentsDetectListener listener)
    {
        listener.BeginSystem(false);
        for (int i = 0; i < system->m_instrumentCount && !system->m_cancelled; i++)
            listener.InstrumentFound(&system->m_instruments[i]);
        system->m_cancelled = false;
        listener.SystemsDone();
    }

    public void CancelDetect(CCommSystem* system) { system->m_cancelled = true; }

    // The heads given stay with their instruments through the next detect.
    public void UpdateCommSystems(CHead** heads, int count) { m_heldHeadCount = count; }
    public void TidyInstruments(CHead** heads, int count) { m_tidyCount++; m_heldHeadCount = count; }

    /// <summary>
    /// One head channel for each head, named A, B, ... in the order given.
    /// </summary>
    public CLiveChannelGroup* CreateLiveChannelGroup(CHead** heads, int count)
    {
        CLiveChannelGroup* group = (CLiveChannelGroup*)Module1.@new((uint)sizeof(CLiveChannelGroup));
        group->m_id = ++m_lastGroupId;
        group->m_headChannels = (CHeadChannel*)Module1.@new((uint)(count * sizeof(CHeadChannel)));
        group->m_headChannelCount = count;
        for (int i = 0; i < count; i++)
        {
            group->m_headChannels[i].m_head = heads[i];
            group->m_headChannels[i].m_channel.m_id.value = ++group->m_lastChannelId;
            group->m_headChannels[i].m_channel.m_name[0] = (char)('A' + i);
        }
        return group;
    }

    public void CloseChannelGroup(CLiveChannelGroup* group)
    {
        Module1.delete(group->m_headChannels, (uint)(group->m_headChannelCount * sizeof(CHeadChannel)));
        Module1.delete(group, (uint)sizeof(CLiveChannelGroup));
    }

    /// <summary>
    /// The core reads the log file's header, channels and readings into a group, the error
    /// numbered as LogError with the line it was met at. There is no log file reader here: a file
    /// that cannot be opened gives fileNotFound, any other a group without channels and noData.
    /// </summary>
    public CLogChannelGroup* OpenLogChannelGroup(string fileName, int* error, int* errorLine)
    {
        CLogChannelGroup* group = (CLogChannelGroup*)Module1.@new((uint)sizeof(CLogChannelGroup));
        *errorLine = 0;
        try
        {
            System.IO.File.OpenRead(fileName).Dispose();
            *error = 7;     // noData
        }
        catch (Exception)
        {
            *error = 2;     // fileNotFound
        }
        return group;
    }

    public void CloseLogChannelGroup(CLogChannelGroup* group)
    {
        Module1.delete(group, (uint)sizeof(CLogChannelGroup));
    }
}

public unsafe partial struct CLiveChannelGroup
{
    public int m_id, m_headChannelCount, m_lastChannelId;
    public CHeadChannel* m_headChannels;
    public CChannelsLog* m_log;

    public CMathChannel* AddMathChannel()
    {
        CMathChannel* channel = (CMathChannel*)Module1.@new((uint)sizeof(CMathChannel));
        channel->m_channel.m_id.value = ++m_lastChannelId;
        return channel;
    }

    // The core stops reading the channel.
    public void RemoveChannel(CChannel* channel) { }
}

/// <summary>
/// How a log runs: its file and note; stopMode numbered as LogStopMode, stopAfter in seconds or
/// readings, interval in seconds or as a reading rate index, sampleMode numbered as
/// LogSampleMode, unlimited runs until stopped; then the file format (numbered as
/// LogFormatOption), flush interval and time resolution.
/// </summary>
public unsafe struct CLogConfig
{
    public fixed char fileName[260], note[128];
    public int stopMode, stopAfter, interval, sampleMode, format, flushIntervalSec, timeResolutionMicrosec;
    public bool unlimited;
}

public partial struct CChannelsLog
{
    public CLogConfig m_config;

    public unsafe void Start(CLogConfig* config) { m_config = *config; m_status = default(Status); }
}

public unsafe struct CLogSetting
{
    public fixed char name[32], value[64];
}

/// <summary>
/// A log file as the core read it: its channels, kind and user comment. Statistics over a time
/// span or a pulse range are the core's to compute from the readings; it keeps the span asked.
/// </summary>
public unsafe struct CLogChannelGroup
{
    public CLogChannel* m_channels;
    public int m_channelCount;
    public bool m_isUploadedFile, m_isTurboMode, m_isUTF8Format, m_hasUploadedStatistics;
    public fixed char m_userComment[128];
    public long m_statisticsFrom, m_statisticsTo;
    public int m_firstPulse, m_lastPulse;

    public void UpdateStatisticsRegular(CLogChannel* channel, long from, long to) { m_statisticsFrom = from; m_statisticsTo = to; }
    public void ClearStatisticsRegular(CLogChannel* channel) { channel->m_channel.m_statisticCount = 0; }
    public void UpdateStatisticsUploaded(int firstPulse, int lastPulse) { m_firstPulse = firstPulse; m_lastPulse = lastPulse; }
    public bool VerifyUploadedFileForStats() { return m_hasUploadedStatistics; }

    // The core rewrites the comment line of the file; here the comment is only kept.
    public void ChangeCommentLineInFile(char* fileName, char* comment)
    {
        fixed (char* userComment = m_userComment)
            Module1.wcsncpy_s(userComment, 128, comment);
    }
}

public partial struct CXyLineDataCollector
{
    public long m_timePeriod, m_zeroTime, m_maxTime;
    public bool m_isLogViewer, m_isFreezeViewer;
    public IntPtr m_addData;

    public void SetDataCallback(IntPtr addData) { m_addData = addData; }
    public void SetTimePeriod(long ticks) { m_timePeriod = ticks; }
    public void SetZeroTime(long ticks) { m_zeroTime = ticks; }
    public void SetMaxTime(long ticks) { m_maxTime = ticks; }
}

public partial struct PulseDataCollector
{
    public int m_pulseCount, m_pageIndex;
    public bool m_isLogViewer, m_isFreezeViewer;
    public IntPtr m_setData, m_setTotalPulses;

    public void SetDataCallbacks(IntPtr setData, IntPtr setTotalPulses) { m_setData = setData; m_setTotalPulses = setTotalPulses; }
    public unsafe void AddChannel(CChannel* channel) { }
    public unsafe void RemoveChannel(CChannel* channel) { }
    public unsafe void Clear(CChannel* channel) { }
    public void ConfigurePulseNumber(int pulseCount) { m_pulseCount = pulseCount; }
    public void SetViewerPageIndex(int pageIndex) { m_pageIndex = pageIndex; }
}

/// <summary>
/// Gathers positions into cells around a centre; zooming, scrolling and clearing redraw from
/// the history of positions, which is empty here.
/// </summary>
public struct StabilityDataCollector
{
    public bool m_isLogViewer, m_autoscale;
    public int m_sampleCount;
    public double m_centerX, m_centerY, m_cellSize;
    public IntPtr m_setData, m_setGraphLimits;

    public void SetDataCallbacks(IntPtr setData, IntPtr setGraphLimits) { m_setData = setData; m_setGraphLimits = setGraphLimits; }
    public unsafe void AddChannel(CChannel* channel) { }
    public unsafe void RemoveChannel(CChannel* channel) { }
    public void SetSampleCount(int sampleCount) { m_sampleCount = sampleCount; }
    public void SetAutoscale(bool autoscale) { m_autoscale = autoscale; }
    public void SetGraphLimits(double centerX, double centerY, double cellSize) { m_centerX = centerX; m_centerY = centerY; m_cellSize = cellSize; }
    public void Zoom(double level, double fixedPointX, double fixedPointY) { }
    public void Scroll(int x, int y) { }
    public void ClearHistory() { }
}
