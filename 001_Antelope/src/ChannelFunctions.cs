/*
 * Builds the list of calculation functions shown for one measurement channel and keeps it in step
 * with the channel. Each ChannelFunction row holds no state of its own: its selected, enabled and
 * value members call delegates that read or write the channel's calculation settings or graph
 * setup. A row may carry one IValue editor (text, option list, density or pass/fail limits) whose
 * AsStringValue gives a text summary. ChannelFunctions wires seven top-level rows, plus a dB
 * offset sub-row under dBm, and subscribes to the channel's calculation and pass/fail change
 * events. On each event every row re-raises change notification so bindings re-read the delegates.
 * Dispose unhooks both events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Wrapper;

namespace Antelope
{
public partial class ChannelFunction : ViewModelBase
{
    /// <summary>
    /// Read on every access of Selected, so the row always reflects the current settings rather
    /// than a cached flag.
    /// </summary>
    private Func<bool> _getSelected;
    private Action<bool> _setSelected;

    private Func<bool> _getEnabled;

    /// <summary>
    /// Display-only row: HasSelect is false and no setter is kept, so selection is driven elsewhere
    /// (the Average row uses this through its option list).
    /// </summary>
    public ChannelFunction(string name, IValue value,
            Func<bool> getSelected, Func<bool> getEnabled)
    {
        Name = name;
        Value = value;
        _getSelected = getSelected;
        HasSelect = false;
        _getEnabled = getEnabled;
    }

    /// <summary>
    /// HasSelect is true only when a setter is supplied; Value stays null unless a chained
    /// constructor sets it.
    /// </summary>
    public ChannelFunction(string name,
            Func<bool> getSelected, Action<bool> setSelected, Func<bool> getEnabled)
    {
        Name = name;
        _getSelected = getSelected;
        _setSelected = setSelected;
        HasSelect = (_setSelected != null);
        _getEnabled = getEnabled;
    }

    /// <summary>
    /// Runs the selectable-row constructor first, then attaches the editor component.
    /// </summary>
    public ChannelFunction(string name,
            Func<bool> getSelected, Action<bool> setSelected, Func<bool> getEnabled,
            IValue value) :
        this(name, getSelected, setSelected, getEnabled)
    {
        Value = value;
    }

    /// <summary>
    /// Wraps the text getter and setter in a StringValue editor.
    /// </summary>
    public ChannelFunction(string name,
            Func<bool> getSelected, Action<bool> setSelected, Func<bool> getEnabled,
            Func<string> getValue, Action<string> setValue) :
        this(name, getSelected, setSelected, getEnabled, new StringValue(getValue, setValue))
    {
    }

    /// <summary>
    /// Only this constructor creates SetToCurrent; rows built any other way leave it null. The
    /// command ignores its parameter.
    /// </summary>
    public ChannelFunction(string name,
            Func<bool> getSelected, Action<bool> setSelected, Func<bool> getEnabled,
            Func<string> getValue, Action<string> setValue, Action setToCurrent) :
        this(name, getSelected, setSelected, getEnabled, getValue, setValue)
    {
        SetToCurrent = new RelayCommand(p =>
            {
                setToCurrent();
            });
    }

    /// <summary>
    /// Passing an empty property name follows the WPF convention for every property having changed,
    /// so all delegate-backed members are re-read. It then recurses into the editor and sub-rows,
    /// so one call refreshes a whole row.
    /// </summary>
    public void Update()
    {
        OnPropertyChanged("");
        if (Value != null)
            Value.Update();
        if (SubFunctions != null)
        {
            foreach (var func in SubFunctions)
                func.Update();
        }
    }

    // Name of the function
    public string Name { get; private set; }

    // An additional component to be displayed on channel box
    public IValue Value { get; private set; }

    // Function must be selected
    // If _setSelected is null, some funcitons can't be selected / deselected that way
    public bool Selected
    {
        get
        {
            // A row built without a getter reads as not selected.
            return (_getSelected != null ? _getSelected() : false);
        }
        set
        {
            _setSelected(value);
        }
    }

    // Some functions can be selected / deselected
    public bool HasSelect { get; private set; }

    // Function can be enabled / disabled.
    public bool IsEnabled
    {
        get
        {
            // A row built without a getter reads as enabled.
            return (_getEnabled != null ? _getEnabled() : true);
        }
    }

    // Set to current command
    public ICommand SetToCurrent { get; private set; }

    // SubFunctions
    public IList<ChannelFunction> SubFunctions { get; set; }
}

public partial class ChannelFunction
{
    /// <summary>
    /// Common surface for row editors: Update re-raises notification, AsStringValue gives the
    /// one-line or two-line summary.
    /// </summary>
    public interface IValue
    {
        void Update();
        string AsStringValue { get; }
    }

    // One line text editor
    public class StringValue : ViewModelBase, IValue
    {
        /// <summary>
        /// Both delegates are called on every access; nothing is cached.
        /// </summary>
        private Func<string> _getValue;
        private Action<string> _setValue;

        public StringValue(Func<string> getValue, Action<string> setValue)
        {
            _getValue = getValue;
            _setValue = setValue;
        }

        public void Update()
        {
            OnPropertyChanged("");
        }

        public string Value
        {
            get { return _getValue(); }
            set { _setValue(value); }
        }

        public string AsStringValue
        {
            get { return Value; }
        }
    }

    // Options combobox
    public class OptionValue : ViewModelBase, IValue
    {
        private Func<int> _getSelectedIndex;
        private Action<int> _setSelectedIndex;

        public OptionValue(IList<string> options, Func<int> getSelectedIndex, Action<int> setSelectedIndex)
        {
            Options = options;
            _getSelectedIndex = getSelectedIndex;
            _setSelectedIndex = setSelectedIndex;
        }

        public void Update()
        {
            // Options is fixed at construction, so only the index needs re-reading.
            OnPropertyChanged("");
        }

        // Option strings
        public IList<string> Options { get; private set; }

        //Selected option
        public virtual int SelectedIndex
        {
            get { return _getSelectedIndex(); }
            set { _setSelectedIndex(value); }
        }

        public string AsStringValue
        {
            // The caption at the current index, e.g. index 2 on the Average row gives "3 sec".
            get { return Options[SelectedIndex]; }
        }
    }

    public class DensityValue : ViewModelBase, IValue
    {
        /// <summary>
        /// Every property below reads and writes these settings directly.
        /// </summary>
        private WCalculationSettings _settings;

        public DensityValue(WCalculationSettings settings)
        {
            _settings = settings;
        }

        public void Update()
        {
            OnPropertyChanged("");
        }

        public enum OptionType
        {
            Round,
            Rectangular
        }

        /// <summary>
        /// The two enums are cast by their underlying numbers, so Round and Rectangular must keep
        /// the same numbering as the matching DensityType members.
        /// </summary>
        public OptionType SelectedOption { get { return (OptionType)_settings.DensityType; } set { _settings.DensityType = (DensityType)value; } }

        public string RectangularX { get { return _settings.DensityWidth; } set { _settings.DensityWidth = value; } }

        public string RectangularY { get { return _settings.DensityHeight; } set { _settings.DensityHeight = value; } }

        public string RoundDiameter { get { return _settings.DensityDiameter; } set { _settings.DensityDiameter = value; } }

        public string AsStringValue
        {
            get
            {
                // Round shows the diameter text alone; otherwise width "10" and height "5" give
                // "10 x 5".
                if (SelectedOption == OptionType.Round)
                    return RoundDiameter;
                else
                    return RectangularX + " x " + RectangularY;
            }
        }

    }

    public class PassFail : ViewModelBase, IValue
    {
        private WNumberUnitFormat _numberUnitFormat;

        private IGraphChannelSetup _graphSetup;

        private WChannel _channel;

        public PassFail(IGraphChannelSetup graphSetup, WChannel channel)
        {
            _graphSetup = graphSetup;
            _channel = channel;
            // Used only to parse typed limits; display formatting comes from the channel's
            // calculation settings instead.
            _numberUnitFormat = new WNumberUnitFormat(null, null);
        }

        public void Update()
        {
            OnPropertyChanged("");
        }

        public string PassFailLimitsLower
        {
            get
            {
                var val = _graphSetup.PassFailRange.Min;
                var ce = _channel.CalculationSettings;
                // Formats the lower bound with the channel's unit suffix.
                var str = ce.FormatNumber(val, _channel.UnitsSuffix, "");
                return str;
            }
            set
            {
                var val = _numberUnitFormat.Parse(value);
                // Text that does not parse leaves the range untouched; otherwise a new range is
                // built that keeps the existing upper bound.
                if (val.HasValue)
                    _graphSetup.PassFailRange = new IGraphChannelSetup.Range(val.Value, _graphSetup.PassFailRange.Max);
            }
        }

        public string PassFailLimitsUpper
        {
            get
            {
                var val = _graphSetup.PassFailRange.Max;
                var ce = _channel.CalculationSettings;
                var str = ce.FormatNumber(val, _channel.UnitsSuffix, "");
                return str;
            }
            set
            {
                var val = _numberUnitFormat.Parse(value);
                // Same as the lower setter, but the existing lower bound is kept.
                if (val.HasValue)
                    _graphSetup.PassFailRange = new IGraphChannelSetup.Range(_graphSetup.PassFailRange.Min, val.Value);
            }
        }

        public string AsStringValue
        {
            get
            {
                // Empty only when both formatted limits are empty; otherwise a two-line
                // "Lower:"/"Upper:" summary.
                if (string.IsNullOrEmpty(PassFailLimitsLower) && string.IsNullOrEmpty(PassFailLimitsUpper))
                    return string.Empty;
                else return "Lower: " + PassFailLimitsLower + "\n" +
                            "Upper: " + PassFailLimitsUpper;
            }
        }

    }

}


public class ChannelFunctions : ViewModelBase
{
    public IList<ChannelFunction> Functions { get; private set; }

    /// <summary>
    /// Write-only; used just to move focus inside the popup when data changes.
    /// </summary>
    public FunctionsPopUpWindow FunctionsWindow { private get; set; }

    public IEnumerable<ChannelFunction> FlatFunctions
    {
        get
        {
            // A new list is built on each read, one level deep: each parent followed by its
            // sub-rows, e.g. dBm then dB offset.
            List<ChannelFunction> list = new List<ChannelFunction>();
            foreach (var func in Functions)
            {
                list.Add(func);
                if (func.SubFunctions != null)
                    list.AddRange(func.SubFunctions);
            }
            return list;
        }
    }

    // Useful to have this here. But not sure it belongs here
    private static List<int> _averageValues = new List<int> { 0, 1000000, 3000000, 10000000, 30000000 };

    /// <summary>
    /// Paired with _averageValues by index; "None" pairs with 0, which setAverageIndex treats as
    /// averaging off.
    /// </summary>
    private static List<string> _averageCaptions = new List<string> { "None", "1 sec", "3 sec", "10 sec", "30 sec" };

    private WChannel _channel;

    /// <summary>
    /// A plain channel is never treated as photometric.
    /// </summary>
    public ChannelFunctions(WChannel channel)
        : this(channel, false)
    {
        FunctionsWindow = null;
    }

    public ChannelFunctions(WHeadChannel channel)
        : this(channel, channel.HeadType == HeadType.PD_PHOTOMETER || channel.HeadType == HeadType.PD_RADIOMETER_PHOTOMETER)
    {
        FunctionsWindow = null;
    }

    private bool IsInEnergyMode()
    {
        // Exposure, emissions overview and radiometer-photometer also count as energy modes here.
        return (_channel.MeasurementMode == WMeasurementMode.ENERGY ||
            _channel.MeasurementMode == WMeasurementMode.EXPOSURE ||
            _channel.MeasurementMode == WMeasurementMode.EMISSIONS_OVERVIEW ||
            _channel.MeasurementMode == WMeasurementMode.RADIOMETER_PHOTOMETER);
    }

    private bool IsInExposureMode()
    {
        return (_channel.MeasurementMode == WMeasurementMode.EXPOSURE ||
            _channel.MeasurementMode == WMeasurementMode.RADIOMETER_PHOTOMETER);
    }

    private bool IsInIrradianceMode()
    {
        return (_channel.MeasurementMode == WMeasurementMode.IRRADIANCE ||
                _channel.MeasurementMode == WMeasurementMode.RADIOMETER_PHOTOMETER);
    }

    /// <summary>
    /// The lambdas capture the settings and graph setup objects fetched once below, while the mode
    /// checks read _channel.MeasurementMode at each call.
    /// </summary>
    private ChannelFunctions(WChannel channel, bool photometric)
    {
        {
            _channel = channel;

            var settings = _channel.CalculationSettings;
            var graphSetup = _channel.GraphSetup;

            Functions = new List<ChannelFunction>();
            // Average has no select toggle: its selected state mirrors AverageMode, and picking an
            // option turns averaging on or off.
            Functions.Add(new ChannelFunction("Average",
                          new ChannelFunction.OptionValue(
                            _averageCaptions,
                            () => getAverageIndex(),
                            index => setAverageIndex(index)),
                          () => settings.AverageMode,
                          () => !IsInExposureMode()
                          ));
            // Offset is disabled in any energy mode.
            Functions.Add(new ChannelFunction("Offset",
                          () => settings.OffsetMode,
                          value => settings.OffsetMode = value,
                          () => !IsInEnergyMode(),
                          () => settings.Offset,
                          value => settings.Offset = value,
                          settings.SetOffsetAsCurrent
                          ));
            Functions.Add(new ChannelFunction("Scale factor",
                          () => settings.ScaleFactorMode,
                          value => settings.ScaleFactorMode = value,
                          () => true,
                          () => settings.ScaleFactor,
                          value => settings.ScaleFactor = value
                          ));
            // dBm is disabled while normalize or density is on, in energy modes, and on
            // photometric heads; it has no editor of its own.
            var dbm = new ChannelFunction("dBm",
                          () => settings.DBmMode,
                          value => settings.DBmMode = value,
                          () => !settings.NormalizedMode && !settings.DensityMode
                              && !IsInEnergyMode() && photometric == false
                          );
            dbm.SubFunctions = new List<ChannelFunction> {
                  new ChannelFunction("dB offset",
                          () => settings.DBOffsetMode && settings.DBmMode,
                          value => settings.DBOffsetMode = value,
                          () => settings.DBmMode && !IsInExposureMode(),
                          () => settings.DBOffset,
                          value => settings.DBOffset = value,
                          settings.SetDBOffsetAsCurrent)
            };
            Functions.Add(dbm);

            // Normalize and dBm each disable the other, so only one can be turned on through these
            // rows.
            Functions.Add(new ChannelFunction("Normalize",
                          () => settings.NormalizedMode,
                          value => settings.NormalizedMode = value,
                          () => !settings.DBmMode && !IsInExposureMode() && !IsInIrradianceMode(),
                          () => settings.NormalizedRef,
                          value => settings.NormalizedRef = value,
                          settings.SetNormalizedAsCurrent
                          ));
            // Density is likewise disabled while dBm is on, in irradiance modes and on photometric
            // heads.
            Functions.Add(new ChannelFunction("Density",
                          () => settings.DensityMode,
                          value => settings.DensityMode = value,
                          () => !settings.DBmMode && !IsInIrradianceMode() && photometric == false,
                          new ChannelFunction.DensityValue(settings)));
            // Reads the graph setup rather than calculation settings, and is always enabled.
            Functions.Add(new ChannelFunction("Pass/Fail limits",
                          () => graphSetup.PassFailMode,
                          value => graphSetup.PassFailMode = value,
                          () => true,
                          new ChannelFunction.PassFail(graphSetup, channel)));
        }
        // Both events share one handler, so any calculation or limit change refreshes every row.
        _channel.CalculationChangedEvent += onFunctionsDataChanged;
        _channel.GraphSetup.PassFailChangedEvent += onFunctionsDataChanged;
    }

    /// <summary>
    /// Removes the two handlers added in the constructor before the base cleanup.
    /// </summary>
    public override void Dispose()
    {
        _channel.CalculationChangedEvent -= onFunctionsDataChanged;
        _channel.GraphSetup.PassFailChangedEvent -= onFunctionsDataChanged;
        base.Dispose();
    }

    private int getAverageIndex()
    {
        var settings = _channel.CalculationSettings;
        // Averaging off always maps to "None"; a window not in the table also falls back to 0,
        // e.g. 10000000 maps to 3 but 2000000 maps to 0.
        if (settings.AverageMode == false)
            return 0;
        for (int i = 0; i < _averageValues.Count; i++)
        {
            if (settings.AverageWindow == _averageValues[i])
                return i;
        }
        return 0;
    }

    private void setAverageIndex(int index)
    {
        var settings = _channel.CalculationSettings;
        // Index 0 turns averaging off and leaves the stored window alone; any other index writes
        // the window before enabling averaging.
        int value = _averageValues[index];
        if (value == 0)
            settings.AverageMode = false;
        else
        {
            settings.AverageWindow = value;
            settings.AverageMode = true;
        }
    }

    private void onFunctionsDataChanged()
    {
        // Sub-rows are refreshed through each parent's Update.
        foreach (ChannelFunction func in Functions)
            func.Update();
        // Only while the popup is open, focus moves to its close button.
        if (FunctionsWindow != null && FunctionsWindow.IsOpen)
            FunctionsWindow.closeButton.Focus();
        OnPropertyChanged("HasSelectedFunctions");
    }

    public bool HasSelectedFunctions
    {
        get
        {
            // True when any row or sub-row reads as selected.
            return FlatFunctions.Where(c => c.Selected).Count() > 0;
        }
    }

}

}
