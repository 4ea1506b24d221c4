// Stand-in for the native core's constructors of channel logs and graph data collectors, its cancel of a detect and the C runtime's wcsncpy_s: collectors start with what the wrapper gives them.
internal partial class Module1
{
    internal static unsafe void CancelDetect(CMeasuringMain* main, CCommSystem* system) { main->CancelDetect(system); }

    internal static unsafe CChannelsLog* ConstructChannelsLog(CChannelsLog* log, CLiveChannelGroup* group)
    {
        group->m_log = log;
        return log;
    }

    internal static unsafe CXyLineDataCollector* ConstructXyLineDataCollector(CXyLineDataCollector* collector, bool isLogViewer, bool isFreezeViewer)
    {
        collector->m_isLogViewer = isLogViewer;
        collector->m_isFreezeViewer = isFreezeViewer;
        return collector;
    }

    internal static unsafe CExposureDataCollector* ConstructExposureDataCollector(CExposureDataCollector* collector) { return collector; }
    internal static unsafe GaugeDataCollector* ConstructGaugeDataCollector(GaugeDataCollector* collector, int dilute) { return collector; }
    internal static unsafe HistogramDataCollector* ConstructHistogramDataCollector(HistogramDataCollector* collector) { return collector; }
    internal static unsafe PositionDataCollector* ConstructPositionDataCollector(PositionDataCollector* collector) { return collector; }

    internal static unsafe PulseDataCollector* ConstructPulseDataCollector(PulseDataCollector* collector, int pulseCount, bool isLogViewer, bool isFreezeViewer)
    {
        collector->m_pulseCount = pulseCount;
        collector->m_isLogViewer = isLogViewer;
        collector->m_isFreezeViewer = isFreezeViewer;
        return collector;
    }

    internal static unsafe StabilityDataCollector* ConstructStabilityDataCollector(StabilityDataCollector* collector, bool isLogViewer, int sampleCount, bool autoscale)
    {
        collector->m_isLogViewer = isLogViewer;
        collector->m_sampleCount = sampleCount;
        collector->m_autoscale = autoscale;
        return collector;
    }

    internal static unsafe void DestroyStabilityDataCollector(StabilityDataCollector* collector) { }

    /// <summary>
    /// Copies at most size - 1 characters of the null-ended source and ends the copy with a null.
    /// </summary>
    internal static unsafe void wcsncpy_s(char* target, int size, char* source)
    {
        int i = 0;
        for (; i < size - 1 && source != null && source[i] != '\0'; i++)
            target[i] = source[i];
        target[i] = '\0';
    }
}
