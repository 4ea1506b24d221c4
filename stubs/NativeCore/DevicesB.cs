// Stand-in for the native core's device records and head operations (detected devices, calculation settings, head settings, multi-option and limit settings, turbo, zeroing, upgrading, file uploading, flow rate and temperature settings, calibration factors, instrument trigger): each keeps what the wrapper sets and hands it back; nothing here talks to a device, so what only a device would give stays as whoever made the record filled it.
using System;

public unsafe partial struct EthernetDeviceInfo
{
    public fixed char name[64];
    public fixed char address[64];
}

/// <summary>
/// Up to 16 texts of up to 31 characters each, such as the values a setting offers.
/// </summary>
public unsafe struct CTextList
{
    public const int Capacity = 16, Width = 32;
    public fixed char m_text[Capacity * Width];
    public int m_count;

    public char* Item(int index)
    {
        if (index < 0 || index >= m_count)
            throw new ArgumentOutOfRangeException("index");
        fixed (char* text = m_text)
            return text + index * Width;
    }

    public void Insert(int index, string value)
    {
        if (index < 0 || index > m_count || m_count == Capacity)
            throw new ArgumentOutOfRangeException("index");
        m_count++;
        for (int i = m_count - 1; i > index; i--)
            Copy(Item(i), new string(Item(i - 1)));
        Copy(Item(index), value);
    }

    public void Replace(int index, string value) { Copy(Item(index), value); }

    public void RemoveAt(int index)
    {
        for (int i = index; i < m_count - 1; i++)
            Copy(Item(i), new string(Item(i + 1)));
        Item(index);
        m_count--;
    }

    private static void Copy(char* target, string value)
    {
        int length = Math.Min(value.Length, Width - 1);
        for (int i = 0; i < length; i++)
            target[i] = value[i];
        target[length] = '\0';
    }
}

internal partial struct CalculationSettings
{
    public bool averageMode, offsetMode, scaleFactorMode, dbmMode, dbOffsetMode, normalizedMode, densityMode;
    public int averageWindow, densityType;
    public double offset, scaleFactor, dbOffset, normalizedRef, densityWidth, densityHeight, densityDiameter;

    // The core takes the channel's present reading; with no readings here these keep what is set.
    public void SetOffsetAsCurrent() { }
    public void SetDBOffsetAsCurrent() { }
    public void SetNormalizedAsCurrent() { }

    // The core undoes what it applies to readings; it applies nothing here.
    public double Unapply(double value) { return value; }
}

public partial struct CChannel
{
    internal CalculationSettings m_calculation;
}

public unsafe partial struct CHeadSetting
{
    public fixed char m_name[32];
    public fixed char m_units[16];
    public CTextList m_values;
    public int m_current;
    public double m_min, m_max;
    public bool m_enabled, m_canAdd, m_canModify, m_canRemove;

    /// <summary>
    /// Returns the core's note on the change, or null when it has none.
    /// </summary>
    public string Set(int index)
    {
        m_values.Item(index);
        m_current = index;
        return null;
    }

    public void Add(double value) { m_values.Insert(m_values.m_count, value.ToString()); }
    public void Modify(int index, double value) { m_values.Replace(index, value.ToString()); }

    public void Remove(int index)
    {
        m_values.RemoveAt(index);
        if (m_current >= m_values.m_count)
            m_current = Math.Max(0, m_values.m_count - 1);
    }
}

public partial struct CAdvanceFunctionMultiOptionsSetting
{
    public CTextList m_values;
    public int m_current;

    public void Set(int index) { m_current = index; }
}

public partial struct CLimitsSetting
{
    public double m_low, m_high;

    public void Set(double low, double high) { m_low = low; m_high = high; }
}

public partial struct CFlowRateSettings
{
    public int m_type, m_outOfRangeControl;
    public double m_min, m_max, m_calibration;
}

public partial struct CTemperatureSettings
{
    public int m_maxBodyTemperature, m_maxDiskTemperature;
}

public unsafe partial struct CTurbo
{
    public const int MaxHeads = CTextList.Capacity;
    public fixed char m_caption[64];
    public CTextList m_headSerialNumbers, m_channelCaptions;
    public fixed bool m_hasTurbo[MaxHeads], m_frequencyRequired[MaxHeads], m_pulseCountRequired[MaxHeads], m_enabled[MaxHeads];
    public fixed int m_maxFrequency[MaxHeads], m_frequency[MaxHeads], m_pulseCount[MaxHeads];
    public bool m_started, m_collecting;

    public void Start() { m_started = true; }
    public void Stop() { m_started = false; m_collecting = false; }

    /// <summary>
    /// 0 when collecting starts, 1 when no head is enabled.
    /// </summary>
    public int StartCollect()
    {
        for (int i = 0; i < m_channelCaptions.m_count; i++)
        {
            if (m_enabled[i])
            {
                m_collecting = true;
                return 0;
            }
        }
        return 1;
    }

    public void StopCollect() { m_collecting = false; }

    // The core writes the readings it collected; it collects none here.
    public void PrintFile(string fileName, string header, string name, int logFormat, int timeResolutionMicrosec) { }
    public void FastPrintFile(string fileName, string header, Wrapper.TurboHeadSettings* heads, int headCount, int logFormat, int timeResolutionMicrosec) { }
}

public partial struct CZeroing
{
    /// <summary>
    /// Numbered as the wrapper's EnumZeroingStatus.
    /// </summary>
    public int m_status;
    public bool m_saved;

    public void Start() { m_status = 1; m_saved = false; }
    public void Stop() { if (m_status == 1) m_status = 3; }
    public void Abort() { m_status = 3; }
    public void Save() { m_saved = true; }
}

public unsafe partial struct CUpgrading
{
    public fixed char m_caption[32], m_hardwareType[32], m_filePrefix[16], m_userInstruction[128];
    public int m_version, m_minVersion, m_upgradeTimeMinutes;
    public bool m_needVersionUpgrade, m_started;

    // The core would now load the file into the device, reporting progress through callback.
    internal void Start(string fileName, Wrapper.UpgradeToNativeDelegate callback) { m_started = true; }
}

public unsafe struct CFileInfo
{
    public int index, timeStep;
    public uint size;
    public fixed char mode[16], units[16], headName[32], headSerialNumber[32];
}

public unsafe partial struct CInstrument
{
    public CFileInfo* m_files;
    public int m_fileCount;
    public bool m_slow;

    /// <summary>
    /// The core reads the file's records from the device into fileName, calling progress with
    /// the percent done until it returns false; the result is numbered as the wrapper's
    /// EnumLoadFileSuccess. There is no device to read here.
    /// </summary>
    public int UploadFile(uint fileIndex, uint recordCount, bool regularFormat, string fileName, Func<int, bool> progress) { return 0; }
}

public partial struct CCalibration
{
    /// <summary>
    /// The factors as the wrapper reads them: mode (numbered as EnumCalibMode) and overall factor,
    /// then laser-specific, laser overall and sensitivity, each a flag byte that says whether the
    /// head has it and the value 8 bytes on.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 64)]
    public struct CFactors
    {
        [System.Runtime.InteropServices.FieldOffset(0)] public int mode;
        [System.Runtime.InteropServices.FieldOffset(8)] public double overall;
        [System.Runtime.InteropServices.FieldOffset(16)] public bool hasLaserSpecific;
        [System.Runtime.InteropServices.FieldOffset(24)] public double laserSpecific;
        [System.Runtime.InteropServices.FieldOffset(32)] public bool hasLaserOverall;
        [System.Runtime.InteropServices.FieldOffset(40)] public double laserOverall;
        [System.Runtime.InteropServices.FieldOffset(48)] public bool hasSensitivity;
        [System.Runtime.InteropServices.FieldOffset(56)] public double sensitivity;
    }

    public CFactors m_factors;

    // The core writes the factors into the head; here they are kept.
    public void SetFactors(double overall, double laserSpecific)
    {
        m_factors.overall = overall;
        if (m_factors.hasLaserSpecific)
            m_factors.laserSpecific = laserSpecific;
    }
}

public partial struct CTriggerConfiguration
{
    /// <summary>
    /// Numbered as the wrapper's EnumInstrumentTriggerConfiguration; the window time of an
    /// external trigger.
    /// </summary>
    public int m_mode, m_windowTime;

    public void Set(int mode, int windowTime) { m_mode = mode; m_windowTime = windowTime; }
}
