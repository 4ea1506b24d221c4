/*
 * Declares the plain enums, structs and delegate types shared by the wrapper API. Comments in the
 * code split the enums into ones converted to managed code and ones passed to native code. Many
 * enums give several names to the same integer. That keeps them equal at runtime, so a switch
 * cannot hold two aliases as separate cases, and Enum.ToString on such a value may return any of
 * its names. The delegates define callback shapes for new data, progress percentages, log reading
 * and upgrade status.
 */
using System.Runtime.InteropServices;

/// <summary>
/// U1 marshals the bool return as a single byte instead of the default 4-byte Win32 BOOL.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public delegate bool IsFreezeDelegate();

namespace Wrapper
{
    //*********************/
    //ToManaged enums and structs
    public struct FlowRateLimits
    {
        /// <summary>
        /// Public fields with no constructor, so a default FlowRateLimits has min and max both 0.
        /// </summary>
        public double min;
        public double max;
    }

    /// <summary>
    /// Starts at 1, so default(LogSampleMode) is 0, which has no name; the same holds for
    /// LogStopMode, FlowRateType and FlowRateOutOfRangeControl.
    /// </summary>
    public enum LogSampleMode { Sample = 1, Average = 2, sampling = Sample, SampleNow = Sample, averaging = Average }

    public enum LogStopMode : int { Time = 1, ReadingCount = 2, time = Time, TimeOut = Time, readings = ReadingCount, AnyReading = ReadingCount }

    /// <summary>
    /// Only four distinct values, 0 to 3; for example LOW, Under and SettingsExceedLow all equal
    /// PassFailUnder, which is 2.
    /// </summary>
    public enum NumericFlags : int { Regular, WayOver, PassFailUnder, PassFailOver, NEAR_ZERO = WayOver, Under = PassFailUnder, LOW = PassFailUnder, SettingsExceedLow = PassFailUnder, Over = PassFailOver, HIGH = PassFailOver, SettingsExceedHigh = PassFailOver }

    public enum DensityType : int
    {
        Circular,
        Rectangular
    }

    public enum GraphDisplayMode
    {
        Merged,
        Split,
        SelectedChannel = Merged, Separate = Split
    }

    /// <summary>
    /// Holds four distinct values, debug 0 to error 3. ALL, LevOff, Verbose and the other aliases
    /// all equal debug, so they cannot be told apart from it.
    /// </summary>
    public enum Level { debug, info, warn, error, Verbose = debug, Low = debug, AppFlow = debug, Several = debug, L1 = debug, ALL = debug, LevOff = debug, Info = info, Error = error, ERROR = error };

    public enum HardwareStatus { Ok, NeedLoad, Unknown, Failed, Unsupported, UpgradeOnly, OK = Ok, NeedsLoad = NeedLoad };


    //ToNative enums
    public enum MeasurmentCategory : int { regular, track, exposure }; 

    /// <summary>
    /// Values 5 and 6 are skipped, so casting 5 gives an unnamed value and Enum.IsDefined returns
    /// false for it; notMeasuring is -1.
    /// </summary>
    public enum WMeasurementMode : int
    {
        notMeasuring = -1,
        power = 0,
        energy = 1,
        trackPower = 2,
        trackEnergy = 3,
        exposure = 4,
        lux = 7,
        footcandle = 8,
        irradiance = 9,
        dosage = 10,
        hold = 11,
        continuous = 12,
        lumen = 13,
        pfp = 14,
        fastPower = 15,
        lowFreqPower = 16,
        ENERGY = energy, EMISSIONS_OVERVIEW = trackEnergy, EXPOSURE = exposure, IRRADIANCE = irradiance, RADIOMETER_PHOTOMETER = dosage
    };

    /// <summary>
    /// _count equals 11, one past the last distinct value, which makes it the number of distinct
    /// states 0 to 10.
    /// </summary>
    public enum WCsBatteryStatus{none = 0, notCharging0 = 1, notCharging1 = 2, notCharging2 = 3, notCharging3 = 4, notCharging4 = 5, attached4 = 6,
            charging0 = 7, charging1 = 8, charging2 = 9, charging3 = 10, _count = 11,
            None = none, AA = notCharging0, FiveAA = notCharging1, FiveAAA = notCharging2, SixAA = notCharging3, Discharge = notCharging4, ExternalPower = attached4,
            Charging_Full = charging0, Charging_Good = charging1, Charging_Ok = charging2, Charging_Low = charging3};

    /// <summary>
    /// default(HeadType) is 0, that is Unsupported, also named Unknown; NONE, Instrument and
    /// HeadTypeHub all equal None, which is 1.
    /// </summary>
    public enum HeadType 
    { 
        Unsupported = 0, 
        None = 1, 
        TH = 2,
        ThermoBT = 3, 
        PD = 4,
        PE = 5,
        NJ = 6, 
        PyroCP = 7, 
        RP = 8,
        PD300CIE = 9,
        PD300CIE_IS = 10,
        PD300RM = 11,
        BC20 = 12,
        ILX = 13,
        Unknown = Unsupported, NONE = None, Instrument = None, HeadTypeHub = None, PM5 = PE, PM10 = NJ, PM50 = PyroCP, PD_PHOTOMETER = PD300CIE, PD_RADIOMETER_PHOTOMETER = PD300RM
    }

    /// <summary>
    /// ok is 0, so a default StartCollectSuccess reads as success.
    /// </summary>
    public enum StartCollectSuccess : int 
    { 
        ok = 0, 
        noHeadsEnabled = 1, 
        failed = 2, 
        incorrectPulseMode = 3,
        ESUCCESS = ok, StartCollectSuccess_OK = ok, EFUNCTION_IN_PROGRESS = noHeadsEnabled, EFAILED = failed, EPULSE_MODE_INCORRECT = incorrectPulseMode
    }  

    public enum ExposureStopMode : int { time, pulses, manual, Announcement = time, PulseCount = pulses, ResetTimer = manual }
    public enum FlowRateType : int { none = 1, digital = 2, analog = 3 }

    public enum FlowRateOutOfRangeControl : int { none = 1, report = 2, interlock = 3 }

    /// <summary>
    /// Five distinct values, 0 to 4, with no aliases.
    /// </summary>
    public enum DetectStatus : int { PrealoadBegin, PrealoadEnd, PrealoadFailed, DetectBegin, DetectEnd }

    public enum EnumInstrumentTriggerConfiguration : int { risingEdge, FallingEdge, highLevel, lowLevel, outputHigh, outputLow, RISING = risingEdge, FALLING = FallingEdge }
    /// <summary>
    /// LoadOK is 0, the default; each upper-case alias maps to one of the five values.
    /// </summary>
    public enum EnumLoadFileSuccess : int {
        LoadOK, LoadFailed, LoadAborted,
        LogFileError, CommunicationError,
        DONE = LoadOK, FILE_NAME_IS_INVALID = LoadFailed, SAVE_PARTIAL_FILE = LoadAborted, ERROR_WRITING_TO_FILE = LogFileError, READ_ERROR = CommunicationError
    }

    /// <summary>
    /// power 0 and energy 1 match the same names in WMeasurementMode, so casting between the two
    /// enums keeps those two meanings.
    /// </summary>
    public enum EnumMode { power, energy }

    //***********/Structures
    public struct InstrTriggerConfiguration
    {
        public EnumInstrumentTriggerConfiguration enumInstrumentTriggerConfiguration;
        public int extTriggerWindowTime;
    }

    public struct TurboHeadSettings
    {
        public int nExpectedFreq;
        public int lStopAfterNumber;
        public bool enabled;
    };


    //*********************/
    //Public delegates
    public delegate void NewDataDelegate(ChannelId channelId);
    public delegate void ResponseToManagedDelegate(GraphData g);
    public delegate void ReadingsCollectedToManagedDelegate();
    public delegate void PrintedReadingsToManagedDelegate(int percentDone);

    public delegate void UploadingToManagedDelegate(int percent);
    /// <summary>
    /// Like IsFreezeDelegate, the bool result is marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool LogReaderToManagedDelegate(int numReadings);

    /// <summary>
    /// Native-side form of the upgrade progress callback: it takes CUpgrading.Status where the
    /// managed form below takes UpgradingStatus, with the same percent argument.
    /// </summary>
    public delegate void UpgradeToNativeDelegate(CUpgrading.Status status, int percent);
    public delegate void UpgradeToManagedDelegate(UpgradingStatus status, int percent);

    /// <summary>
    /// Same parameterless shape as ReadingsCollectedToManagedDelegate, kept as a separate type for
    /// the native direction.
    /// </summary>
    public delegate void ReadingsCollectedToNativeDelegate();
}
