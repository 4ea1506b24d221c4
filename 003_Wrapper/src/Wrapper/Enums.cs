/*
 * Enumerations of status, error, module and statistic codes. Most of them declare a second set of
 * names that reuse the numbers of earlier members, so two naming schemes map to one value. Since
 * aliased values share a number, Enum.ToString on such a value may return any one of its names,
 * and comparisons cannot tell the aliases apart.
 */
namespace Wrapper
{
    public enum EnumCalibMode
    {
        all = 0,
        energy = 1,
        power = 2,
    }

    public enum EnumZeroingStatus
    {
        failed = 0,
        inProgress = 1,
        notStarted = 2,
        aborted = 3,
        completed = 4,
        communicationError = 5,
        /// <summary>
        /// Each alias equals an earlier member, for example EZEROING_SUCCEEDED is 4, the same as
        /// completed; communicationError (5) has no alias.
        /// </summary>
        EZEROING_FAILED = failed, EZEROING_IN_PROGRESS = inProgress, EZEROING_DID_NOT_START = notStarted, EZEROING_STOPPED = aborted, EZEROING_SUCCEEDED = completed,
    }

    public enum GraphDataStatus
    {
        ok = 0,
        over = 1,
        wayover = 2,
        missing = 3,
        under = 4,
        okwarning = 5,
        error = 6,
        /// <summary>
        /// Normal and DataGood are both 0. DataBad is 1 like over, and both Overload and BadReading
        /// are 2 like wayover. okwarning (5) and error (6) have no alias.
        /// </summary>
        Normal = ok, DataGood = ok, Positive_Overload = over, Overload = wayover, Negative_Overload = under, MissedPulse = missing, DataBad = over, BadReading = wayover,
    }

    public enum LogError
    {
        ok = 0,
        maxDataLines = 1,
        fileNotFound = 2,
        notLogFile = 3,
        arielFormat = 4,
        wrongFileVersion = 5,
        headerError = 6,
        noData = 7,
        dataError = 8,
        timeDecreasingError = 9,
        headerDataMissing = 10,
        dataXYMismatch = 11,
        initialize = 12,
        cancelByUser = 13,
        numOfReadingLines = 14,
        generalError = 15,
        /// <summary>
        /// Twelve codes get a second name here and on the next line. arielFormat (4), headerError
        /// (6), cancelByUser (13) and generalError (15) keep only one.
        /// </summary>
        Ok = ok, MaximumReadings = maxDataLines, FailedToOpen = fileNotFound, InvalidFile = notLogFile, WrongVersion = wrongFileVersion, NoData = noData,
        BadDataReading = dataError, BadTimestamp = timeDecreasingError, MissingHeaderData = headerDataMissing, MissingTimestamp = dataXYMismatch, LoadingFileFailed = initialize, ReadingLines = numOfReadingLines,
    }

    public enum Module
    {
        General = 0,
        Utility = 1,
        LiveChannelGroup = 2,
        AppWindowVM = 3,
        LiveChannelWindowVM = 4,
        LogViewerVM = 5,
        NumericViewVM = 6,
        GraphContainerVM = 7,
        GraphXYLine = 8,
        GraphHistogram = 9,
        GraphPulses = 10,
        GraphGauge = 11,
        GraphPosition = 12,
        GraphStability = 13,
        GraphExposure = 14,
        HeadChannelViewVM = 15,
        ChannelBoxViewVM = 16,
        ChannelsLog = 17,
        PnP = 18,
        WindowGUI = 19,
        DataManager = 20,
        Settings = 21,
        /// <summary>
        /// Several aliases collapse onto one module: Application, AntApp and VIEWMODEL are all 0,
        /// and UI and GUI are both 19.
        /// </summary>
        Application = General, AntApp = General, VIEWMODEL = General, UI = WindowGUI, GUI = WindowGUI, UISystem = GraphContainerVM, ModUi = ChannelBoxViewVM,
        MAIN_WINDOW = NumericViewVM, Graph2D = GraphXYLine, GraphMgmt = GraphHistogram, GraphPulse = GraphPulses, LogViewer = LogViewerVM,
    }

    public enum PreloadStatus
    {
        begin = 0,
        end = 1,
        fail = 2,
    }

    public enum UpgradingStatus
    {
        erasing = 0,
        programming = 1,
        finished = 2,
        failed = 3,
        /// <summary>
        /// UpgradeSuccess is 2 and UpgradeFailure is 3; erasing and programming have no alias.
        /// </summary>
        UpgradeSuccess = finished, UpgradeFailure = failed,
    }

    public enum WStatistics
    {
        Min = 0,
        Max = 1,
        Aver = 2,
        Std = 3,
        Overrange = 4,
        TotalPulses = 5,
        Frequency = 6,
        MissingPulses = 7,
        /// <summary>
        /// PULSE_REPETITION_RATE is 6, the same value as Frequency.
        /// </summary>
        PULSE_REPETITION_RATE = Frequency,
    }
}
