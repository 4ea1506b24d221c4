using Wrapper;

/// <summary>
/// How one channel window logs: the file, the note written into it, and when logging stops.
/// DefaultStopMode logs one screen of data (a hundred readings where DefaultHundred is set);
/// otherwise StopMode picks the TO_ settings (stop after a time, one reading per interval) or
/// the AF_ settings (stop after a number of readings, at a reading rate).
/// </summary>
public class LogPerWindowSettings
{
    public string Filename;
    public string FileLocation;
    public string FilenamePrefix;
    public bool IsAutomaticFilename = true;
    public string Note = string.Empty;

    public bool DefaultStopMode = true;
    public bool DefaultHundred;
    public LogStopMode StopMode = LogStopMode.Time;

    public bool TO_Unlimited;
    public int TO_StopAfterSeconds = 60;
    public int TO_TimeIntervalSec = 1;
    public LogSampleMode TO_SampleMode = LogSampleMode.Sample;

    public bool AF_Unlimited;
    public int AF_StopAfterReadingCount = 100;
    public int AF_OneOfIndex;
    public LogSampleMode AF_SampleMode = LogSampleMode.Sample;

    public LogPerWindowSettings()
    {
    }

    public LogPerWindowSettings(LogPerWindowSettings source)
    {
        Filename = source.Filename;
        FileLocation = source.FileLocation;
        FilenamePrefix = source.FilenamePrefix;
        IsAutomaticFilename = source.IsAutomaticFilename;
        Note = source.Note;
        DefaultStopMode = source.DefaultStopMode;
        DefaultHundred = source.DefaultHundred;
        StopMode = source.StopMode;
        TO_Unlimited = source.TO_Unlimited;
        TO_StopAfterSeconds = source.TO_StopAfterSeconds;
        TO_TimeIntervalSec = source.TO_TimeIntervalSec;
        TO_SampleMode = source.TO_SampleMode;
        AF_Unlimited = source.AF_Unlimited;
        AF_StopAfterReadingCount = source.AF_StopAfterReadingCount;
        AF_OneOfIndex = source.AF_OneOfIndex;
        AF_SampleMode = source.AF_SampleMode;
    }
}
