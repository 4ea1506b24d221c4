/*
 * Tests helpers around a head channel: typed calculation settings, number formatting, which head
 * operations are exposed, core callbacks for range and settings changes, uploading logged files
 * from an instrument, and how upgrade status is mapped. Each test uses a temporary settings folder
 * and switches the current culture to invariant, and Dispose restores the culture. Setup builds a
 * watt setup for 0 to 1 W, and Native allocates zeroed native structs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Settings;
using Wrapper;
using Xunit;
using Range = Wrapper.IGraphChannelSetup.Range;

public class HeadOperationTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// The culture is captured before the constructor changes it, so Dispose can put it back.
    /// </summary>
    readonly CultureInfo m_culture = CultureInfo.CurrentCulture;

    public HeadOperationTests()
    {
        // The folder is created up front because the upload test writes a file into it and Dispose
        // deletes it without checking that it exists.
        Directory.CreateDirectory(m_folder);
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = m_culture;
        Directory.Delete(m_folder, true);
    }

    static GraphChannelSetup Setup()
    {
        return new GraphChannelSetupWithSiUnitsInitializer("W", new Range(0, 1), v => v.ToString()).MakeSetup(GraphType.Line, new[] { GraphType.Line });
    }

    static unsafe T* Native<T>() where T : unmanaged
    {
        T* native = (T*)Marshal.AllocHGlobal(sizeof(T));
        *native = default(T);
        return native;
    }

    [Fact]
    public void TypedCalculationValuesMustBeNumbers()
    {
        WCalculationSettings settings = ChannelTests.Channel(1).CalculationSettings;
        // Text is parsed as a number and read back in plain form, so "-1.5e-3" becomes "-0.0015".
        settings.Offset = "-1.5e-3";
        Assert.Throws<BadCalculationSettingException>(() => settings.Offset = "1.5 mW");
        // Rejected text throws and leaves the value unchanged, which is why DensityDiameter still
        // reads "0".
        Assert.Throws<BadCalculationSettingException>(() => settings.DensityDiameter = "");
        Assert.Equal("-0.0015", settings.Offset);
        Assert.Equal("0", settings.DensityDiameter);
    }

    [Fact]
    public void NumbersAreFormattedWithAnSIPrefixAndUnsetLimitsAsGiven()
    {
        WCalculationSettings settings = ChannelTests.Channel(1).CalculationSettings;
        // 0.0015 W gives 1.5 mW and -250000 J gives -250 kJ. Zero takes no prefix, and NaN gives
        // an empty string here.
        Assert.Equal("1.5 mW", settings.FormatNumber(0.0015, "W", ""));
        Assert.Equal("-250 kJ", settings.FormatNumber(-250000, "J", ""));
        Assert.Equal("0 W", settings.FormatNumber(0, "W", ""));
        Assert.Equal("", settings.FormatNumber(double.NaN, "W", ""));
    }

    [Fact]
    public unsafe void HeadOperationsAreThoseTheHeadOffers()
    {
        CHeadChannel* native = Native<CHeadChannel>();
        // Only Zeroing gets a struct. The other operation pointers stay zero, so those operations
        // come back null.
        native->m_operations.Zeroing = Native<CZeroing>();
        WHeadChannel channel = new WHeadChannel(native, Setup(), new HeadInfo(Native<CHead>()));

        Assert.NotNull(channel.Operations.Zeroing);
        Assert.Null(channel.Operations.Turbo);
        Assert.Null(channel.Operations.PassFailTtl);
    }

    [Fact]
    public unsafe void CoreReportsOfARangeAndASettingsChangeReachTheHeadChannelsListeners()
    {
        CHeadChannel* native = Native<CHeadChannel>();
        // The native max of 2 is what the range callback turns into a current range of 0 to 2.
        native->m_max = 2;
        WHeadChannel channel = new WHeadChannel(native, Setup(), new HeadInfo(Native<CHead>()));
        int settingsChanges = 0;
        channel.HeadSettingsChangedEvent += () => settingsChanges++;
        Range range = default(Range);
        // The handler copies the range when it fires, which shows the range is updated before
        // RangeChanged listeners run.
        channel.RangeChangedEvent += () => range = channel.GraphSetup.CurrentRange;

        ((Action)Marshal.GetDelegateForFunctionPointer(native->m_rangeChanged, typeof(Action)))();
        ((Action)Marshal.GetDelegateForFunctionPointer(native->m_headSettingsChanged, typeof(Action)))();

        Assert.Equal(new Range(0, 2), range);
        Assert.Equal(1, settingsChanges);
    }

    [Fact]
    public unsafe void UploadListsTheLoggedFilesAndWritesOnlyIntoAFolderThatExists()
    {
        CInstrument* instrument = Native<CInstrument>();
        instrument->m_files = Native<CFileInfo>();
        instrument->m_fileCount = 1;
        // The file list holds one entry, with index 4 and serial "123456".
        instrument->m_files->index = 4;
        DeviceInfoTests.Put(instrument->m_files->headSerialNumber, "123456");
        CWUploadingFiles uploading = new CWUploadingFiles(instrument);
        uploading.Initialize();
        Assert.Equal("123456", uploading.GetFileInfo(0).headSerialNumber);
        Assert.Equal(4, uploading.GetFileInfo(0).index);
        // An index past the file count returns null.
        Assert.Null(uploading.GetFileInfo(1));

        // The target folder does not exist, so the upload is refused with FILE_NAME_IS_INVALID.
        Assert.Equal(EnumLoadFileSuccess.FILE_NAME_IS_INVALID, uploading.UploadFile(Path.Combine(m_folder, "missing", "log.txt"), 0, 0, true));
        string fileName = Path.Combine(m_folder, "log.txt");
        File.WriteAllText(fileName, "partial");
        // Uploading to a file that exists succeeds. RemoveUploadedFile then deletes that file.
        Assert.Equal(EnumLoadFileSuccess.DONE, uploading.UploadFile(fileName, 0, 0, true));
        uploading.RemoveUploadedFile();
        Assert.False(File.Exists(fileName));
    }

    [Fact]
    public unsafe void UpgradeEndsInSuccessOrFailureAsTheCoreReports()
    {
        WInternalUpgrading upgrading = new WInternalUpgrading(Native<CUpgrading>());
        // The starting value is neither outcome, so the asserts prove the callback set it.
        UpgradingStatus last = UpgradingStatus.erasing;
        upgrading.RegisterUpgrade((status, percent) => last = status);

        // Completed maps to UpgradeSuccess and Aborted maps to UpgradeFailure. The percentage is
        // not checked.
        upgrading.UpgradeCallback(CUpgrading.Status.Completed, 100);
        Assert.Equal(UpgradingStatus.UpgradeSuccess, last);
        upgrading.UpgradeCallback(CUpgrading.Status.Aborted, 40);
        Assert.Equal(UpgradingStatus.UpgradeFailure, last);
    }
}
