using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Abt.Controls.SciChart;
using Wrapper;

namespace Antelope
{
    /// <summary>
    /// Stability graph view model
    /// </summary>
    internal class GraphStabilityViewModel : GraphBaseViewModel
    {
        // Sensor radius by X (assumes sensor radius by X equals sensor radius by Y)
        private double _sensorRadius;
        // 16 levels: 0-15, each increment is a new color
        private const double levelCount = 16;
        // CLI (C++) counterpart wrapper instance
        private StabilityGraphData _cliDataConnector;
        private ICommand _resetCommand;
        private ICommand _zoomOutCommand;
        private ICommand _zoomInCommand;
        private const double m_cellResolution = 0.01;   // Graph cell delta resolution (0.01 mm in our case)
        private double m_cellSize = 2.0;                // Graph cell delta
        private double m_centerX = 0.0;                 // Graph X center
        private double m_centerY = 0.0;                 // Graph Y center
        private int _visibleCellCount = 10;             // Visible cells count (square side)
        // Available graph X axis range which can be shown due to the fact that the graph is showing ONLY those points THAT ARE INSIDE A PROBE TIP
        // DoubleRange class represents a range of type double with one value defining the first end of the range, Min, and the other defining the Max.
        private Abt.Controls.SciChart.DoubleRange _xAxisLimits = new Abt.Controls.SciChart.DoubleRange();
        /// <summary>
        /// Available graph Y axis range which can be shown due to the fact that the graph is showing ONLY those points THAT ARE INSIDE A PROBE TIP
        /// </summary>
        private Abt.Controls.SciChart.DoubleRange _yAxisLimits = new Abt.Controls.SciChart.DoubleRange();
        private bool _isLogViewer;

        // for Annotation property, please see http://www.scichart.com/wiki/bb858862
        private double _horizontalLineAnnotationValue;
        // for Annotation property, please see http://www.scichart.com/wiki/bb858862
        private double _verticalLineAnnotationValue;
        // the value of horizontal scrollbar
        private double _horizontalScrollBarValue;
        // the value of vertical scrollbar
        private double _verticalScrollBarValue;

        private ObservableCollection<StabilityDataItem> _stabilityData = new ObservableCollection<StabilityDataItem>();
        private class StabilityDataItemNames
        {
            public const string ElapsedTime = "Elapsed Time";
            public const string SampleSize = "Sample Size";
            public const string Errors = "Errors";
            public const string LastX = "Last X";
            public const string LastY = "Last Y";
            public const string AverageX = "Average X";
            public const string AverageY = "Average Y";
            public const string Azimuth = "Azimuth";
            public const string DeltaX = "∆X";
            public const string DeltaY = "∆Y";
            public const string DeltaS = "∆S";
        }
        private string _noDataStr = "---";
        private string _displaySuffixMM = "mm";
        private string _displaySuffixUM = "um";
        private WChannelGroup _channelGroup;
        
        /// <summary>
        /// XY Stability graph colors defined per points density inside a probe tip.
        /// </summary>
        public static System.Windows.Media.Color[] DiscreteColors = FillColorArray();
        private static System.Windows.Media.Color[] FillColorArray()
        {
            // The array length must equal levelCount. The colour index computed in onSetData can
            // reach levelCount-1.
            System.Windows.Media.Color[] retVal = new System.Windows.Media.Color[(int)levelCount];
            retVal[0] = System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff);
            retVal[1] = System.Windows.Media.Color.FromRgb(0xff, 0x00, 0x00);
            retVal[2] = System.Windows.Media.Color.FromRgb(0xed, 0x6b, 0x00);
            retVal[3] = System.Windows.Media.Color.FromRgb(0xff, 0x8b, 0x00);
            retVal[4] = System.Windows.Media.Color.FromRgb(0xff, 0xce, 0x00);
            retVal[5] = System.Windows.Media.Color.FromRgb(0xff, 0xff, 0x00);
            retVal[6] = System.Windows.Media.Color.FromRgb(0x9c, 0xea, 0x00);
            retVal[7] = System.Windows.Media.Color.FromRgb(0x00, 0xe6, 0x00);
            retVal[8] = System.Windows.Media.Color.FromRgb(0x1e, 0xc3, 0x00);
            retVal[9] = System.Windows.Media.Color.FromRgb(0x00, 0xf5, 0xff);
            retVal[10] = System.Windows.Media.Color.FromRgb(0x00, 0x87, 0xf0);
            retVal[11] = System.Windows.Media.Color.FromRgb(0x00, 0x23, 0xcd);
            retVal[12] = System.Windows.Media.Color.FromRgb(0x6e, 0x00, 0xff);
            retVal[13] = System.Windows.Media.Color.FromRgb(0xdc, 0x00, 0x96);
            retVal[14] = System.Windows.Media.Color.FromRgb(0x69, 0x00, 0x6e);
            retVal[15] = System.Windows.Media.Color.FromRgb(0x80, 0x80, 0x80);
            return retVal;
        }
        /// <summary>
        /// Creates xy stability graph ViewModel
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="channelGroup"></param>
        public GraphStabilityViewModel(ISingleGraphSetup setup, WChannelGroup channelGroup)
            :base(setup)
        {
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel ctor begin");

            this._channelGroup = channelGroup;
            _isLogViewer = setup.IsLogViewer;

            InitStabilityData();

            CellColors = new ObservableCollection<Brush>();
            Spectrum = new ObservableCollection<ColorSpectrumItem>();
            // There is one legend entry per colour level, in level order. onSetData writes to them
            // by index, so there must always be exactly levelCount entries.
            for (int i = 0; i < DiscreteColors.Length; i++)
            {
                Spectrum.Add(new ColorSpectrumItem(DiscreteColors[i], 0));
            }

            IsAutoScale = setup.StabilityAutoscale;
            // A stored count of 0 is treated as unset and replaced with 100. The setter writes
            // that 100 back to the setup.
            SampleCount = setup.StabilitySampleCount == 0 ? 100 : setup.StabilitySampleCount;
            // The connector is created only after IsAutoScale and SampleCount are settled, because
            // it takes both as it starts.
            _cliDataConnector = new StabilityGraphData(setup.IsLogViewer, SampleCount, IsAutoScale);
            _cliDataConnector.SetDataEvent += onSetData;
            _cliDataConnector.SetGraphLimitsEvent += onGraphLimitsChanged;
            _graphSetup.StabilitySampleCountChangedEvent += onStabilitySampleChanged;
            _graphSetup.StabilityAutoscaleChangedEvent += onStabilityAutoscaleChangedEvent;
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel ctor end");
        }

        /// <summary>
        /// Check if user can change visible ranges limits
        /// </summary>
        public bool CanChangeLimits
        {
            get
            {
                if (IsAutoScale)
                {
                    return false;
                }
                // When both axes already span the full diameter, there is nothing left to zoom out
                // or scroll to. The values are compared exactly as doubles.
                double maxDiff = this._sensorRadius * 2.0;
                if (_xAxisLimits.Diff == maxDiff && _yAxisLimits.Diff == maxDiff)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsMaxLimits
        {
            get
            {
                double maxDiff = this._sensorRadius * 2.0;
                if (_xAxisLimits.Diff == maxDiff && _yAxisLimits.Diff == maxDiff)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Propagates new visible ranges to C++ wrapper.
        /// </summary>
        public void SetGraphLimits(double centerX, double centerY, double cellSize)
        {
            if (this._cliDataConnector == null)
            {
                return;
            }
            if (IsAutoScale)
            {
                return;
            }
            // if visible range is max then do nothing
            double maxDiff = this._sensorRadius * 2.0;
            if (_xAxisLimits.Diff == maxDiff && _yAxisLimits.Diff == maxDiff)
            {
                return;
            }

            _cliDataConnector.SetGraphLimits(centerX, centerY, cellSize);
        }

        /// <summary>
        /// XY stability graph title.
        /// In X, Y graph we have a whole channel group in scope (unlike aeroscan).
        /// As result we get all probe tip stabilities in a same view.
        /// </summary>
        public override string SelectedChannelTitle
        {
            get
            {
                if (this.SelectedChannel == null)
                {
                    return string.Empty;
                }
                return SelectedChannel.BriefTitle + "[mm]";
            }
        }

        public double AverageX { get; set; }
        public double AverageY { get; set; }
        public double Azimuth { get; set; }
        public double DeltaX { get; set; }
        public double DeltaY { get; set; }

        /// <summary>
        /// XY stability storke data which attached to the graph.
        /// </summary>
        public ObservableCollection<StabilityDataItem> StabilityData
        {
            get { return _stabilityData; }
            set
            {
                _stabilityData = value;
                OnPropertyChanged("StabilityData");
            }
        }

        /// <summary>
        /// Initializes stroke from ctor
        /// </summary>
        private void InitStabilityData()
        {
            _stabilityData.Clear();
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.ElapsedTime, "00:00:00"));
            // Rows with an empty name and value act as visual spacers. The row order must match
            // the one used when data arrives.
            _stabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.SampleSize, "0"));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.Errors, "0"));
            _stabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.LastX, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.LastY, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.AverageX, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.AverageY, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.Azimuth, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaX, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaY, _noDataStr));
            _stabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaS, _noDataStr));

            AverageX = 0;
            AverageY = 0;
            Azimuth = 0;
            DeltaX = 0;
            DeltaY = 0;

            OnPropertyChanged("AverageX");
            OnPropertyChanged("AverageY");
            OnPropertyChanged("Azimuth");
            OnPropertyChanged("DeltaX");
            OnPropertyChanged("DeltaY");
        }

        /// <summary>
        /// Init stabilitydata, respond to data coming in from the C++ layer
        /// </summary>
        /// <param name="stabilityNumeric"></param>
        private void InitStabilityData(WStabilityNumeric stabilityNumeric)
        {
            ObservableCollection<StabilityDataItem> newStabilityData = new ObservableCollection<StabilityDataItem>();
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.ElapsedTime, formatElapsedTime(stabilityNumeric.elapsedTime)));
            newStabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.SampleSize, stabilityNumeric.samplesSize.ToString()));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.Errors, stabilityNumeric.errorCount.ToString()));
            newStabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.LastX, formatXY(stabilityNumeric.lastPositionX)));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.LastY, formatXY(stabilityNumeric.lastPositionY)));
            newStabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.AverageX, formatXY(stabilityNumeric.dXCenter)));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.AverageY, formatXY(stabilityNumeric.dYCenter)));
            newStabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            string azimuthFormatted = formatAzimuth(stabilityNumeric.dAzimuth);
            // The degree sign is added only to a real number and never to the no-data marker.
            if (!azimuthFormatted.Equals(this._noDataStr))
            {
                azimuthFormatted = azimuthFormatted + "°";
            }
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.Azimuth, azimuthFormatted));
            newStabilityData.Add(new StabilityDataItem(string.Empty, string.Empty));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaX, formatStability(stabilityNumeric.dXStability)));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaY, formatStability(stabilityNumeric.dYStability)));
            newStabilityData.Add(new StabilityDataItem(StabilityDataItemNames.DeltaS, formatStability(stabilityNumeric.dPosStability)));

            // A new collection is swapped in rather than editing items in place, because
            // StabilityDataItem raises no change notification.
            StabilityData.Clear();
            StabilityData = newStabilityData;

            AverageX = stabilityNumeric.dXCenter;
            AverageY = stabilityNumeric.dYCenter;
            Azimuth = stabilityNumeric.dAzimuth;
            DeltaX = stabilityNumeric.dXStability;
            DeltaY = stabilityNumeric.dYStability;

            OnPropertyChanged("AverageX");
            OnPropertyChanged("AverageY");
            OnPropertyChanged("Azimuth");
            OnPropertyChanged("DeltaX");
            OnPropertyChanged("DeltaY");
        }

        private string useRealMinus(string number)
        {
            return number.Replace("-", "−");
        }
        private string formatElapsedTime(TimeSpan time)
        {
            // TimeSpan custom formats need escaped colons. The hours field shows 0-23, so whole
            // days are not shown.
            return String.Format(@"{0:hh\:mm\:ss}", time);
        }
        private string formatXY(double value)
        {
            if (Double.IsInfinity(value) || Double.IsNaN(value))
            {
                return this._noDataStr;
            }
            // The positive format puts in an explicit plus sign, and negatives use U+2212, so the
            // columns line up.
            return value.ToString("+0.00;−0.00;0.00") + this._displaySuffixMM;
        }
        private string formatAzimuth(double value)
        {
            if (Double.IsInfinity(value) || Double.IsNaN(value))
            {
                return this._noDataStr;
            }
            return value.ToString("0;−0;0");
        }
        private string formatStability(double value)
        {
            if (Double.IsInfinity(value) || Double.IsNaN(value))
            {
                return this._noDataStr;
            }
            // Values below 1 mm are shown in whole microns. For example, 0.0234 becomes "23um",
            // and 1.5 becomes "1.50mm".
            if (value < 1.0)
            {
                value *= 1000; // convert to micron
                return value.ToString("0;−0;0") + this._displaySuffixUM;
            }
            else
            {
                return value.ToString("0.00;−0.00;0.00") + this._displaySuffixMM;
            }
        }

        /// <summary>
        /// XY stability graph colors set defined per point density.
        /// E.g.: 0 - 95+, 1 - 90-95, 2 - 85-90, 3 - 80-85, etc.
        /// </summary>
        public ObservableCollection<ColorSpectrumItem> Spectrum { get; private set; }

        /// <summary>
        /// Minimal samples count to collect before we can start the stability processing.
        /// </summary>
        public int SampleCount
        {
            get
            {
                return _graphSetup.StabilitySampleCount;
            }
            set
            {
                _graphSetup.StabilitySampleCount = value;
                OnPropertyChanged("SampleCount");
            }
        }

        /// <summary>
        /// This function is an event handler which is called when the minimal samples count is changed by the user
        /// by numeric edit.
        /// </summary>
        private void onStabilitySampleChanged()
        {
            _cliDataConnector.SetSampleCount(_graphSetup.StabilitySampleCount);
        }

        /// <summary>
        /// Handles the event raised by user enabled autoscale by pressing AutoScale checkbox.
        /// Forwards this event to the C++ layer.
        /// </summary>
        private void onStabilityAutoscaleChangedEvent()
        {
            _cliDataConnector.SetAutoscale(_graphSetup.StabilityAutoscale);
        }

        /// <summary>
        /// XY stability graph cell colors.
        /// </summary>
        public ObservableCollection<Brush> CellColors { get; set; }

        /// <summary>
        /// Function which is called when new stability graph data has arrived.
        /// </summary>
        /// <param name="listPosition"></param>
        /// <param name="maxCellCount"></param>
        /// <param name="stabilityNumeric"></param>
        private void onSetData(List<int> listPosition, int maxCellCount, WStabilityNumeric stabilityNumeric)
        {
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel onSetData begin");

            // Returning here also prevents the division by maxCellCount below when it is zero.
            // Cells and figures keep their previous values until non-empty data arrives.
            if (listPosition.Count == 0 || maxCellCount == 0)
            {
                return;
            }
            CellColors.Clear();
            // listPosition is read as a 10x10 grid, row k and column i at index 10*k+i. Rows are
            // added from k=9 down to 0, so the top row on screen is the last row of the list. The
            // list therefore needs at least 100 entries.
            for (int k = 9; k >= 0; k--)
            {
                for (int i = 0; i < 10; i++)
                {
                    int j;
                    // Compute the cell color number from the Amount Of Member Per Cell
                    j = ((maxCellCount - listPosition[10 * k + i]) * (int)(levelCount - 1)) / maxCellCount;
                    this.CellColors.Add(new System.Windows.Media.SolidColorBrush(DiscreteColors[j]));
                }
            }
            // compute the Amount Of Member Corresponding To The Color Levels
            double delta = (double)maxCellCount / (double)(levelCount - 1);
            for (int j = 0; j < DiscreteColors.Length; j++)
            {
                int value = (int)((double)maxCellCount - delta * j);
                this.Spectrum[j].Count = value;
            }
            // ColorSpectrumItem raises no change notification, so the view has to be refreshed for
            // the new counts to appear.
            System.Windows.Data.CollectionViewSource.GetDefaultView(Spectrum).Refresh();

            InitStabilityData(stabilityNumeric);

            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel onSetData end");
        }

        /// <summary>
        /// Propagates new graph limits
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="cellSize"></param>
        private void onGraphLimitsChanged(double centerX, double centerY, double cellSize)
        {
            // The visible window spans ten cells around the centre. This pairs with
            // _visibleCellCount, which also equals 10. For example, with centre 0.2 and cell 0.05
            // the range is 0.2±0.25, so -0.05..0.45.
            xAxisLimits = new Abt.Controls.SciChart.DoubleRange(centerX - 5 * cellSize, centerX + 5 * cellSize);
            yAxisLimits = new Abt.Controls.SciChart.DoubleRange(centerY - 5 * cellSize, centerY + 5 * cellSize);
            m_cellSize = cellSize;
            m_centerX = centerX;
            m_centerY = centerY;
            // The backing fields are written directly here. Going through the property setters
            // would call SetGraphLimits and send the limits straight back to the wrapper.
            this._horizontalScrollBarValue = this._xAxisLimits.Min;
            this._verticalScrollBarValue = this._yAxisLimits.Min;
            
            // The scrollbar maximum and step sizes depend on m_cellSize, so they are re-announced
            // together with the new position.
            this.OnPropertyChanged("HScrollBarMax");
            this.OnPropertyChanged("HorizontalScrollBarValue");
            this.OnPropertyChanged("VScrollBarMax");
            this.OnPropertyChanged("VerticalScrollBarValue");
            this.OnPropertyChanged("LargeScrollChange");
            this.OnPropertyChanged("SmallScrollChange");
        }

        /// <summary>
        /// <see cref="XYVisibleRegion.HScrollBarVisibility"/>
        /// </summary>
        public double HScrollBarMax
        {
            get
            {
                // since we're using centers, the max cell distance is perpendicular 8 that would be when centered at sensor border, but since we're using centers, it will just be a difference of ViewportSizeProperty between the two
                return _sensorRadius - ViewportSizeProperty;
            }
        }

        public double HScrollBarMin
        {
            get
            {
                return -(_sensorRadius);
            }
        }

        /// <summary>
        /// <see cref="XYVisibleRegion.VScrollBarVisibility"/>
        /// </summary>
        public double VScrollBarMax
        {
            get
            {
                // since we're using centers, the max cell distance is perpendicular 8 that would be when centered at sensor border, but since we're using centers, it will just be a difference of ViewportSizeProperty between the two
                return _sensorRadius - ViewportSizeProperty;
            }
        }

        public double VScrollBarMin
        {
            get
            {
                return -(_sensorRadius);
            }
        }
        /// <summary>
        /// <see cref="GraphBaseViewModel.AddChannel"/>
        /// </summary>
        /// <param name="channel"></param>
        public override void AddChannel(WChannel channel)
        {
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel AddChannel begin " + channel.Id.Value.ToString());
            base.AddChannel(channel);

            WBeamTrackInfo beamTrackInfo = channel.GetBeamTrackInfo();
            // The radius ends up equal to PosOuterDistanceX. The same value is used for Y as well,
            // which assumes a round tip.
            double palette = beamTrackInfo.PosOuterDistanceX * 2;
            _sensorRadius = palette / 2;
            // Each channel added resets the view to the full tip. The last channel added sets the
            // radius for all of them.
            xAxisLimits = new Abt.Controls.SciChart.DoubleRange(-_sensorRadius, _sensorRadius);
            yAxisLimits = new Abt.Controls.SciChart.DoubleRange(-_sensorRadius, _sensorRadius);
            this.HorizontalScrollBarValue = this.xAxisLimits.Min;
            this.VerticalScrollBarValue = this.yAxisLimits.Min;
            _cliDataConnector.AddChannel(channel);
            ResetStatisticscData(_channelGroup);
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel AddChannel end " + channel.Id.Value.ToString());
        }

        /// <summary>
        /// <see cref="GraphBaseViewModel.RemoveChannel"/>
        /// </summary>
        /// <param name="channel"></param>
        public override void RemoveChannel(WChannel channel)
        {
            if (channel == null)
            {
                return;
            }
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel RemoveChannel begin " + channel.Id.Value.ToString());

            // The wrapper drops the channel before the base class does.
            _cliDataConnector.RemoveChannel(channel);
            base.RemoveChannel(channel);

            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel RemoveChannel end " + channel.Id.Value.ToString());
        }
        /// <summary>
        /// <see cref="GraphBaseViewModel.Dispose"/>
        /// </summary>
        public override void Dispose()
        {
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel Dispose begin");

            // Handlers are detached before the connector is disposed, so late events cannot reach
            // a view model that is being torn down.
            _graphSetup.StabilitySampleCountChangedEvent -= onStabilitySampleChanged;
            _graphSetup.StabilityAutoscaleChangedEvent -= onStabilityAutoscaleChangedEvent;
            _cliDataConnector.SetDataEvent -= onSetData;
            _cliDataConnector.SetGraphLimitsEvent -= onGraphLimitsChanged;
            // The channel list is copied because RemoveChannel takes each channel out of
            // _channelList while the loop runs.
            List<WChannel> channels = new List<WChannel>(_channelList);
            foreach (WChannel channel in channels)
            {
                RemoveChannel(channel);
            }
            _cliDataConnector.Dispose();
            base.Dispose();
            AppTrace.Trace(Module.GUI, Level.ALL, "GraphStabilityViewModel Dispose end");
        }
        /// <summary>
        /// <see cref="GraphBaseViewModel.onDataCleared"/>
        /// </summary>
        /// <param name="channel"></param>
        protected override void onDataCleared(WChannel channel)
        {
            ResetData();
        }
        /// <summary>
        /// Graph internal name used for persistence
        /// </summary>
        public override string Name
        {
            get
            {
                return "GraphStability";
            }
        }

        /// <summary>
        /// Forwards the X-Axis limits being changed to the necessary places
        /// </summary>
        public Abt.Controls.SciChart.DoubleRange xAxisLimits
        {
            get
            {
                return this._xAxisLimits;
            }
            set
            {
                onVisibleRangeChanged(ref _xAxisLimits, value);
                OnPropertyChanged("xAxisLimits");
            }
        }

        /// <summary>
        /// Forwards the Y-Axis limits being changed to the necessary places
        /// </summary>
        public Abt.Controls.SciChart.DoubleRange yAxisLimits
        {
            get
            {
                return this._yAxisLimits;
            }
            set
            {
                onVisibleRangeChanged(ref _yAxisLimits, value);
                OnPropertyChanged("yAxisLimits");
            }
        }
        
        /// <summary>
        /// Forwards zoom request to the C++ layer.
        /// </summary>
        /// <param name="zoomLevel"></param>
        /// <param name="fixedPointX"></param>
        /// <param name="fixedPointY"></param>
        public void Zoom(double zoomLevel, double fixedPointX, double fixedPointY)
        {
            if (IsAutoScale)
            {
                return;
            }
            _cliDataConnector.Zoom(zoomLevel, fixedPointX, fixedPointY);
        }

        /// <summary>
        /// Zooms towards one of the x, y boundaries i.e zooms towards the left-up, right-up, left-bottom, right-bottom of sensor extremities
        /// </summary>
        private void DoZoom(ZoomDirection direction)
        {
            if (IsAutoScale)
            {
                return;
            }
            // Zooming in is still allowed at maximum limits. Only zooming out is blocked there.
            if (direction == ZoomDirection.Out && IsMaxLimits)
            {
                // return if we can't zoom out
                return;
            }
            // Only the sign of the zoom level is used here, with +1 meaning zoom in. The zoom is
            // anchored at the current centre.
            double zoomLevel = direction == ZoomDirection.In ? 1 : -1;

            this._cliDataConnector.Zoom(zoomLevel, this.m_centerX, this.m_centerY);
        }

        /// <summary>
        /// Forwards horizontal scroll request to the C++ layer.
        /// </summary>
        /// <param name="scrollRequest"></param>
        public void HScroll(ScrollRequest scrollRequest)
        {
            if (IsAutoScale)
            {
                return;
            }
            switch (scrollRequest)
            {
                case ScrollRequest.SmallDecrement:
                    _cliDataConnector.Scroll(-100, 0);
                    // Scroll steps are whole 100s: 100 per small step, and 100*10/2 = 500 per
                    // large step. Their unit is set by the wrapper.
                    break;
                case ScrollRequest.SmallIncrement:
                    _cliDataConnector.Scroll(+100, 0);
                    break;
                case ScrollRequest.LargeDecrement:
                    _cliDataConnector.Scroll(-100 * _visibleCellCount / 2, 0);
                    break;
                case ScrollRequest.LargeIncrement:
                    _cliDataConnector.Scroll(+100 * _visibleCellCount / 2, 0);
                    break;
            }
        }

        /// <summary>
        /// Forwards vertical scroll request to the C++ layer.
        /// </summary>
        /// <param name="scrollRequest"></param>
        public void VScroll(ScrollRequest scrollRequest)
        {
            if (IsAutoScale)
            {
                return;
            }

            switch (scrollRequest)
            {
                case ScrollRequest.SmallDecrement:
                    _cliDataConnector.Scroll(0, -100);
                    break;
                case ScrollRequest.SmallIncrement:
                    _cliDataConnector.Scroll(0, +100);
                    break;
                case ScrollRequest.LargeDecrement:
                    _cliDataConnector.Scroll(0, -100 * _visibleCellCount / 2);
                    break;
                case ScrollRequest.LargeIncrement:
                    _cliDataConnector.Scroll(0, +100 * _visibleCellCount / 2);
                    break;
            }
        }

        // <summary>
        /// <see cref="HorizontalLineAnnotationValue"/>
        /// </summary>
        public double HorizontalLineAnnotationValue
        {
            get
            {
                return this._horizontalLineAnnotationValue;
            }
            set
            {
                this._horizontalLineAnnotationValue = value;
                OnPropertyChanged("HorizontalLineAnnotationValue");
            }
        }
        
        // <summary>
        /// <see cref="VerticalLineAnnotationValue"/>
        /// </summary>
        public double VerticalLineAnnotationValue
        {
            get
            {
                return this._verticalLineAnnotationValue;
            }
            set
            {
                this._verticalLineAnnotationValue = value;
                OnPropertyChanged("VerticalLineAnnotationValue");
            }
        }

        /// <summary>
        /// Property bound to small scroll increase value.
        /// </summary>
        public double SmallScrollChange
        {
            get
            {
                return this.m_cellSize;
            }
        }
        
        /// <summary>
        /// Property bound to large scroll increase value.
        /// </summary>
        public double LargeScrollChange
        {
            get
            {
                return this.m_cellSize * 5;
            }
        }

        /// <summary>
        /// Horizontal scroll bar value. Sets new center X.
        /// </summary>
        public double HorizontalScrollBarValue
        {
            get
            {
                return this._horizontalScrollBarValue;
            }
            set
            {
                // The scrollbar value is the left edge of the window, so half the viewport is
                // added to get the centre. For example, with value -1.0 and a viewport of 0.5 the
                // new centre is -0.75.
                SetGraphLimits(value + this.ViewportSizeProperty / 2, this.m_centerY, this.m_cellSize);
            }
        }
        
        /// <summary>
        /// Vertical scroll bar value. Sets new center Y.
        /// </summary>
        public double VerticalScrollBarValue
        {
            get
            {
                return this._verticalScrollBarValue;
            }
            set
            {
                // The bottom edge is turned into the centre here, the same way as on the
                // horizontal axis.
                SetGraphLimits(this.m_centerX, value + this.ViewportSizeProperty / 2, this.m_cellSize);
            }
        }

        /// <summary>
        /// Visible area square size in millimeters.
        /// </summary>
        public double ViewportSizeProperty
        {
            get
            {
                return ((double)this._visibleCellCount)*this.m_cellSize;
            }
        }
        /// <summary>
        /// Handles visible ranges changes
        /// </summary>
        /// <param name="r">current range, need ref as we're reassigning values</param>
        /// <param name="newRange">new range - this tells where to</param>
        private void onVisibleRangeChanged(ref DoubleRange r, DoubleRange newRange)
        {
            // max range should never exceed the min/max of the sensor radii
            if (Math.Abs(newRange.Max) > this._sensorRadius)
            {
                newRange.Max = this._sensorRadius;
            }

            if (Math.Abs(newRange.Min) > this._sensorRadius)
            {
                newRange.Min = -this._sensorRadius;
            }

            r = newRange;
        }

        /// <summary>
        /// Auto scale setting. Handled in setup application service.
        /// </summary>
        public bool IsAutoScale
        {
            get
            {
                return _graphSetup.StabilityAutoscale;
            }
            set
            {
                _graphSetup.StabilityAutoscale = value;
                OnPropertyChanged("IsAutoScale");
            }
        }
        /// <summary>
        /// Represents zoom in command
        /// </summary>
        public ICommand ZoomInCommand
        {
            get
            {
                if (this._zoomInCommand == null)
                {
                    this._zoomInCommand = new RelayCommand(param => DoZoom(ZoomDirection.In));
                }
                return this._zoomInCommand;
            }
        }

        /// <summary>
        /// Represents zoom out command
        /// </summary>
        public ICommand ZoomOutCommand
        {
            get
            {
                if (this._zoomOutCommand == null)
                {
                    this._zoomOutCommand = new RelayCommand(param => DoZoom(ZoomDirection.Out));
                }
                return this._zoomOutCommand;
            }
        }

        /// <summary>
        /// Reset data to graph.
        /// </summary>
        public ICommand ResetDataCommand
        {
            get 
            {
                if (this._resetCommand == null)
                {
                    this._resetCommand = new RelayCommand(
                        param =>
                        {
                            this.ResetData();
                        },
                        param =>
                        {
                            // Reset is disabled in the log viewer.
                            return !_isLogViewer;
                        });
                }
                return this._resetCommand;
            }
        }

        /// <summary>
        /// Resets all graph data: colors, amounts, etc.
        /// </summary>
        private void ResetData()
        {
            this._cliDataConnector.ClearHistory();
            this.CellColors.Clear();
            // The legend is rebuilt so it keeps one zero-count entry per level, in the order
            // onSetData expects.
            this.Spectrum.Clear();
            for (int i = 0; i < DiscreteColors.Length; i++)
            {
                this.Spectrum.Add(new ColorSpectrumItem(DiscreteColors[i], 0));
            }
            // reset stroke data
            InitStabilityData();
            OnPropertyChanged("Spectrum");
            OnPropertyChanged("CellColors");
        }

        /// <summary>
        /// Graph cell size.
        /// </summary>
        public double CellSize
        {
            get
            {
                return m_cellSize;
            }
        }

        /// <summary>
        /// Graph center X.
        /// </summary>
        public double CenterX
        {
            get
            {
                return m_centerX;
            }
        }

        /// <summary>
        /// Graph center Y.
        /// </summary>
        public double CenterY
        {
            get
            {
                return m_centerY;
            }
        }
    }
}
