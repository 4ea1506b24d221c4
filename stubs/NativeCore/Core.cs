// Stand-in for the native measuring core (not in this code base): the types and functions the wrapper calls, keeping and handing back what the wrapper sets, with no device behaviour.
using System;

public struct CChannelId { public int value; }
// The stability figures handed over with the cells: elapsed time in ticks, then as WStabilityNumeric.
public struct StabilityNumeric { public long elapsedTime; public int samplesSize, errorCount; public double lastPositionX, lastPositionY, dXCenter, dYCenter, dAzimuth, dXStability, dYStability, dPosStability; }

public enum EnergyReadyFlag { ENERGY_READY_FLAG_READY, ENERGY_READY_FLAG_UNREADY }
public enum GraphChannelSetupType { GRAPH_SETUP_DEFAULT }

public partial struct CChannel
{
    public CChannelId m_id;
    public uint m_color;
    public bool m_canLog;
    // Called by the core when TreatData has taken in a reading for the channel, and when its
    // data is cleared; kept as given.
    public IntPtr m_newData, m_dataCleared;
    public CChannelId GetId() { return m_id; }
    public void SetDataCallbacks(IntPtr newData, IntPtr dataCleared) { m_newData = newData; m_dataCleared = dataCleared; }
}

public unsafe partial struct CHead
{
    public CInstrument* m_instrument;
    public bool m_isOpen;
    public enum CMeasurementMode { notMeasuring = -1, power = 0, energy = 1, trackPower = 2, trackEnergy = 3, exposure = 4, lux = 7, footcandle = 8, irradiance = 9, dosage = 10, hold = 11, continuous = 12, lumen = 13, pfp = 14, fastPower = 15, lowFreqPower = 16 }
}

public struct CHeadInfo
{
    public bool hasEnergyCapability;
    public bool hasTrackCapability;
    public bool isProgrammable;
    public int romVersion;
    public int m_hardwareStatus;
}

public unsafe partial struct CHeadChannel
{
    public CChannel m_channel;
    public CHead* m_head;
    public CHeadInfo m_headInfo;
    public EnergyReadyFlag m_energyReadyFlag;
    public CsReading.Alerts m_alerts;
    public bool m_hasInterlock;
    public int m_flags;
    public double m_max, m_readingForCalib, m_maxTemperature, m_flowLowLimit, m_flowHighLimit, m_temperature, m_waterFlow, m_pulseWidth, m_pfpEnergy;
    public ChannelOperations m_operations;
    // Called by the core on a head event (idle or not), a range change, a settings change and a
    // mode change; kept as given.
    public IntPtr m_headEvent, m_rangeChanged, m_headSettingsChanged, m_modeChanged;
    public void SetHeadCallbacks(IntPtr headEvent, IntPtr rangeChanged, IntPtr headSettingsChanged, IntPtr modeChanged) { m_headEvent = headEvent; m_rangeChanged = rangeChanged; m_headSettingsChanged = headSettingsChanged; m_modeChanged = modeChanged; }
    /// <summary>
    /// These do nothing in this stub, so none of the head callbacks kept by SetHeadCallbacks is
    /// called from here.
    /// </summary>
    public void HandleEvents() { }
    public void HandleIdleEvents() { }
}

public struct CMathChannel { public CChannel m_channel; }
public unsafe struct CLogChannel { public CChannel m_channel; public bool m_isHeadChannel; public fixed char m_sensorType[32], m_serialNumber[32]; public CLogSetting* m_settings; public int m_settingCount; }
public partial struct CCommSystem { }
public partial struct CLiveChannelGroup
{
    public void StartMeasurement() { }
    public void StopMeasurement() { }
    /// <summary>
    /// TreatData takes in no reading in this stub, so the m_newData callback a channel keeps is
    /// never called from here.
    /// </summary>
    public void TreatData() { }
}

public partial struct CMeasuringMain
{
    public IntPtr m_plugAndPlay;
    public int m_tidyCount;
    public void SetPlugAndPlayCallback(IntPtr callback) { m_plugAndPlay = callback; }
    /// <summary>
    /// Only counts the calls in m_tidyCount; no instrument is touched.
    /// </summary>
    public void TidyInstruments() { m_tidyCount++; }
    public void ResetDevices() { }
    public unsafe bool IsHeadOpen(CHead* head) { return head->m_isOpen; }
}

public partial struct CChannelsLog
{
    public struct Status { public bool completed; public double countdown_s; public double elapsedTime_s; public int progressPercent; public int readingCount; }
    public Status m_status;
    public void Stop() { }
    public void Pause() { }
    /// <summary>
    /// Hands back m_status exactly as it was set; nothing here advances the countdown, progress or
    /// reading count.
    /// </summary>
    public Status CheckLogStatus() { return m_status; }
}

public unsafe partial struct CInstrument
{
    public fixed char typeName[32];
    public fixed char version[32];
    public fixed char serialNumber[32];
    public int m_hardwareStatus;
}

public unsafe struct WirelessDeviceInfo
{
    public fixed char name[64];
    public fixed char address[64];
}

public partial struct EthernetDeviceInfo { }
public partial struct CCalibration { }
public partial struct CAdvanceFunctionMultiOptionsSetting { }
public partial struct CFlowRateSettings { }
public partial struct CTemperatureSettings { }
public partial struct CTriggerConfiguration { }
public partial struct CTurbo { }
public partial struct CLimitsSetting { }
public struct CResponseFactor { }
public partial struct CZeroing { public int m_zeroCalculationDurationSecs; }
public partial struct CHeadSetting { }
public struct CLineFrequencySetting { }
public struct CTimeStamper { }
public unsafe struct ChannelOperations
{
    public CZeroing* Zeroing;
    public CCalibration* Calibration;
    public CFlowRateSettings* FlowRateSettings;
    public CTemperatureSettings* TemperatureSettings;
    public CTriggerConfiguration* Trigger;
    public CResponseFactor* ResponseSetup;
    public CAdvanceFunctionMultiOptionsSetting* LineFrequency, TtlOutput, AnalogOutputLevel, AnalogOutputType, TriggerMode, TriggerWindowTime;
    public CLimitsSetting* TtlSetting;
    public CTurbo* TurboSliderOptions, TurboFastSliderOptions;
}
public partial struct CUpgrading { public enum Status { Erasing, Programming, Completed, Aborted } }
public struct CsReading { [Flags] public enum Alerts { ALERT_OK = 0, ALERT_HOT = 1, ALERT_FLOW_LOW = 2, ALERT_FLOW_HIGH = 4 } }
public struct CBluetoothCommSystem { public struct DeviceDetector { public enum Status { Searching, CantSearch, NotSearching } } }
public struct CBgxCommSystem { public struct DeviceDetector { public enum Status { Searching, CantSearch, NotSearching } } }
public struct CEthernetCommSystem
{
    public struct DeviceDetector { public enum Status { Searching, CantSearch, NotSearching } }
    public struct NetworkDetector { public struct NetworkInfo { } }
}
// Graph data collectors: the core hands what a collector gathered to the callbacks it was
// given; kept as given.
public struct GaugeDataCollector { public IntPtr m_setData; public void SetDataCallback(IntPtr setData) { m_setData = setData; } }
public struct HistogramDataCollector { public IntPtr m_setData; public void SetDataCallback(IntPtr setData) { m_setData = setData; } }
public struct PositionDataCollector { public IntPtr m_setData; public void SetDataCallback(IntPtr setData) { m_setData = setData; } }
public partial struct PulseDataCollector { }
public partial struct CXyLineDataCollector { }
public struct CExposureDataCollector { public IntPtr m_setData, m_stopped; public void SetDataCallbacks(IntPtr setData, IntPtr stopped) { m_setData = setData; m_stopped = stopped; } }
public struct CFormulaMathOperation { }
public struct CAddMathOperation { }
public struct CSubtractMathOperation { }
public struct CMultiplyMathOperation { }
public struct CDivideMathOperation { }
