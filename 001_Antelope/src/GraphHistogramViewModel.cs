using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Visuals.Axes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Wrapper;

namespace Antelope
{
    public class GraphHistogramViewModel : GraphBaseViewModel
    {
        #region Private Vars

        private HistogramGraphData _histogramGraphData = null;
        private AxisCollection _xAxes;
        private BoxAnnotation _underBinBox;
        private BoxAnnotation _overBinBox;

        private const string DefaultLabelFormat = "#";
        private const string ScientificLabelFormat = "0.0E+0";

        private WChannelGroup _channelGroup;
        private String _selectedChannelAxisId;

        #endregion

        #region Constructor

        public GraphHistogramViewModel(ISingleGraphSetup setup, WChannelGroup channelGroup) 
            : base(setup)
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel ctor begin");

            _channelGroup = channelGroup;
            // The bin count is forced to at least 10 before HistogramGraphData and the axes use it
            // as a divisor.
            this.IsLogViewer = _graphSetup.IsLogViewer;

            // Create x axes collection
            _xAxes = new AxisCollection();

            // Ensure the bin count has some value
            if (_graphSetup.HistogramBinCount == 0)
                _graphSetup.HistogramBinCount = 10;

            // Setup histogram data handling
            _histogramGraphData = new HistogramGraphData(_graphSetup.HistogramBinCount);
            _histogramGraphData.SetDataEvent += SetData;

            // Ensure the initial size has some value
            if (_graphSetup.HistogramBinInitialSize == 0)
                _graphSetup.HistogramBinInitialSize = 25;

            // Initialize the y axis scale limit to the 
            // global histogram initial size configuration
            YAxisLimit = new DoubleRange(0, _graphSetup.HistogramBinInitialSize);

            // Initialize the y axis labels to simple numeric format
            YAxisLabelFormat = DefaultLabelFormat;

            // Subscribe to setup property changed event
            _graphSetup.HistogramBinCountChangedEvent += onGraphBinCountChanged;
            _graphSetup.HistogramBinInitialSizeChangedEvent += onGraphInitialSizeChanged;

            // We use specialized annotations for the under/over bin ranges
            // in the histogram x axis so that they will not block e.g. mouse 
            // interactions with the graph 
            // These are defined as non-axis boxes at fixed positions in the graph space
            this.HistogramAnnotations = new AnnotationCollection();
            Brush brushBlack = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0,0,0));
            Brush brushSoftGray = new SolidColorBrush(System.Windows.Media.Color.FromArgb(42, 136, 136, 136));
            this._underBinBox = new BoxAnnotation
                { CoordinateMode = AnnotationCoordinateMode.Relative,
                  X1 = 0, Y1 = 0,
                  X2 = 1.0 / 10.0, Y2 = 1.0,
                  BorderBrush = brushBlack,
                  Background = brushSoftGray
                  /* Initial X2 value will be corrected from the bin count */
                };
            this._overBinBox = new BoxAnnotation 
                { CoordinateMode = AnnotationCoordinateMode.Relative,
                  X1 = 9.0 / 10.0, Y1 = 0,
                  X2 = 1.0, Y2 = 1.0,
                  BorderBrush = brushBlack,
                  Background = brushSoftGray
                  /* Initial X1 value will be corrected from the bin count */
                };

            // Start off by having one fake x axis for an axis constant
            this.xAxes.Add(new FixedLabelNumericAxis()
                { AxisAlignment = AxisAlignment.Bottom,
                  Visibility = Visibility.Hidden
                });
            // Add the bin boxes to the general annotation 
            // collection that wraps the octave graph area
            this.HistogramAnnotations.Add(this._underBinBox);
            this.HistogramAnnotations.Add(this._overBinBox);
            // Add the pass-fail limit lines
            VerticalLineAnnotation passFailLowerLimitLine = 
                DefinePassFailLimitLine("SelectedChannelPassFailLowerLimitScaled");
            VerticalLineAnnotation passFailUpperLimitLine = 
                DefinePassFailLimitLine("SelectedChannelPassFailUpperLimitScaled");
            passFailLowerLimitLine.SetBinding(AnnotationBase.IsHiddenProperty, "HidePassFailLowerLimit");
            passFailUpperLimitLine.SetBinding(AnnotationBase.IsHiddenProperty, "HidePassFailUpperLimit");
            this.HistogramAnnotations.Add(passFailLowerLimitLine);
            this.HistogramAnnotations.Add(passFailUpperLimitLine);

            // Add an axis used by the pass-fail line annotations
            this.xAxes.Add(new NumericAxis
                {
                    AxisAlignment = AxisAlignment.Top,
                    IsPrimaryAxis = false,
                    Visibility = Visibility.Visible,
                    Id = "passFailXaxis",
                    AutoRange = AutoRange.Never,
                    // No rendering whatsoever
                    DrawMajorGridLines = false,
                    DrawMinorGridLines = false,
                    DrawMajorTicks = false,
                    DrawMinorTicks = false,
                    DrawLabels = false
                    /* The actual axis data range is set when the selected channel limits change */
                });

            // Adjust current setting to new series (should be none at this point)
            onGraphBinCountChanged();

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel ctor end");
        }

        // Helper function to create one of the two pass-fail limit lines
        private VerticalLineAnnotation DefinePassFailLimitLine(String propertyPath)
        {
            VerticalLineAnnotation passFailLimitLine = new VerticalLineAnnotation()
            {
                IsEditable = false,
                Stroke = new SolidColorBrush(Colors.Red),
                StrokeDashArray = new DoubleCollection(){3},
                StrokeThickness = 2,
                VerticalAlignment = VerticalAlignment.Stretch,
                XAxisId="passFailXaxis",
            };
            passFailLimitLine.SetBinding(VerticalLineAnnotation.X1Property, propertyPath);
            return passFailLimitLine;
        }

        #endregion

        #region Standard public interface implementations

        /// <summary>
        /// Name property
        /// </summary>
        public override string Name { get { return "GraphHistogram"; } }

        public override void Dispose()
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel Dispose begin");

            // The current initial size is written back to the setup before the handlers are
            // detached.
            _graphSetup.HistogramBinInitialSize = InitialSize;

            _graphSetup.HistogramBinCountChangedEvent -= onGraphBinCountChanged;
            _graphSetup.HistogramBinInitialSizeChangedEvent -= onGraphInitialSizeChanged;

            // Detaching before the channels are removed stops new data from arriving for series
            // that are being torn down.
            _histogramGraphData.SetDataEvent -= SetData;

            // Copy the channel list, and iterate on the copy as we
            // remove channels (one by one) from _channelList 
            // and from the WChannel instance, since removing
            // a channel might alter the underlying data structure
            // if it happens to be the last remaining channel
            List<WChannel> channelListCopy = new List<WChannel>(_channelList);
            foreach (WChannel channel in channelListCopy)
                RemoveChannel(channel);

            // Release "heavy resources" held by this data object
            _histogramGraphData.Dispose();

            // Release resources common to all graph types
            base.Dispose();

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel Dispose end");
        }

        /// <summary>
        /// Derived class overrides this property to set the channel that is supplies the most 
        /// recent reading to the graph of the current ValueList
        /// </summary>
        public override WChannel SelectedChannel
        {
            get { return base.SelectedChannel; }
            set
            {

                // nothing changed
                if (value == SelectedChannel)
                {
                    return;
                }
                // previously selected channel no longer selected, restore axis
                var oldActiveViewModel = this.SelectedChartSeries;
                if (oldActiveViewModel != null)
                {
                    Abt.Controls.SciChart.Visuals.Axes.IAxis activeAxis = oldActiveViewModel.RenderSeries.XAxis;
                    activeAxis.Visibility = System.Windows.Visibility.Hidden;
                    activeAxis.IsPrimaryAxis = false;
                    oldActiveViewModel.RenderSeries.IsSelected = false;
                }


                //// update selected channel - note this also updates the new active axis
                base.SelectedChannel = value;

                // cahnge exis of newly selected channel
                var newActiveViewModel = this.SelectedChartSeries;
                if (newActiveViewModel != null)
                {
                    Abt.Controls.SciChart.Visuals.Axes.IAxis activeAxis = newActiveViewModel.RenderSeries.XAxis;
                    //New Active axis
                    activeAxis.Visibility = System.Windows.Visibility.Visible;
                    activeAxis.IsPrimaryAxis = true;
                    newActiveViewModel.RenderSeries.IsSelected = true;

                    // Published so that the view can bind to the axis of the selected channel. It
                    // is empty when no channel is selected.
                    this.SelectedChannelAxisId = newActiveViewModel.RenderSeries.XAxisId;
                }
                else
                {
                    // An empty id means no channel axis is active.
                    this.SelectedChannelAxisId = "";
                }

            }
        }

        public int InitialSize
        {
            get { return _graphSetup.HistogramBinInitialSize; }
            set { _graphSetup.HistogramBinInitialSize = value; }
        }

        /// <summary>
        /// Y axis scale limit (actually expressed as maximum of a visible range rather than a number)
        /// The possiblity of this being adjusted such as when too large a value is met
        /// makes this is a candidate for data binding rather than a fixed setting
        /// </summary>
        public DoubleRange YAxisLimit { get; set; }

        /// <summary>
        /// Y axis label format string
        /// </summary>
        public string YAxisLabelFormat { get; set; }

        /// <summary>
        /// The property that controls the number of bins in the histogram.
        /// </summary>
        public int Bins 
        {
            get { return _graphSetup.HistogramBinCount; }
            set { _graphSetup.HistogramBinCount = value; }
        }

        public AxisCollection xAxes { get { return _xAxes; } }


        public String SelectedChannelAxisId
        {
            get
            {
                return this._selectedChannelAxisId;
            }
            private set
            {
                this._selectedChannelAxisId = value;
                OnPropertyChanged("SelectedChannelAxisId");
            }
        }


        #endregion

        #region General Properties

        public AnnotationCollection HistogramAnnotations { get; private set; }

        public bool IsLogViewer{ get; set; }

        /// <summary>
        /// This method computes the x-axis visible range of a histogram series
        /// </summary>
        private DoubleRange XVisibleRangeGet(double min, double max)
        {
            // Widens the range by exactly one bin width on each side to make room for the edge
            // bins. Range [0,100] with 10 bins gives a delta of 10 and a visible range of
            // [-10,110]. Bins must not be zero, which is why the constructor forces a default.
            double deltaX = (max - min) / Bins;
            return new DoubleRange(min - deltaX, max + deltaX);
        }

        /// <summary>
        /// This methods recomputes the x-axis values of the series
        /// This should be done each time the number of bins or the
        /// x-axis range changes
        /// </summary>
        private void RecalculateXValues()
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RecalculateXValues begin");

            // The x-axis has a bin on in the middle for every chart in the histogram and two additional bins on the sides
            int binCount = Bins + 2;
            int seriesIndex = 0;

            // All data series must be checked because the bin number could have been changed
            foreach (var vm in SeriesViewModels)
            {
                IAxis xAxis = vm.RenderSeries.XAxis;
                DoubleRange xVisibleRange = (DoubleRange)(xAxis.VisibleRange);
                double delta = (double)xAxis.MajorDelta;

                XyDataSeries<double, int> ds = (XyDataSeries<double, int>)vm.DataSeries;
                using (ds.SuspendUpdates())
                {
                    ds.XValues.Clear();
                    // Reads _seriesViewModels.Count for the split while iterating
                    // SeriesViewModels. Both must hold the same series for the offsets to fit.
                    double deltaBin = delta / this._seriesViewModels.Count;
                    // Each series sits at its own fraction of the bin width, so the columns of all
                    // channels stand side by side inside every bin. With 2 series and a delta of
                    // 10, series 0 is centred at +2.5 and series 1 at +7.5 from the bin start.
                    double binOffset = deltaBin * (seriesIndex + 0.5);
                    for (int i = 0; i < binCount; ++i)
                        ds.XValues.Add(xVisibleRange.Min + binOffset + i * delta);
                }
                seriesIndex++;
            }

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RecalculateXValues end");
        }

        /// <summary>
        /// Requires a selected series, because SelectedChartSeries is dereferenced without a null
        /// check.
        /// </summary>
        private double RecaluateXValueToNoSideBins(double x)
        {
            // Get the x-axis values of the series
            IAxis xAxis = SelectedChartSeries.RenderSeries.XAxis;
            DoubleRange xVisibleRange = (DoubleRange)(xAxis.VisibleRange);
            double delta = (double)xAxis.MajorDelta;

            // Maps a value on the full visible range, which includes one edge bin on each side,
            // onto the inner range without those bins. With a visible range of [-10,110] and a
            // delta of 10, an x of -10 maps to 0 and an x of 110 maps to 100. The pass-fail axis
            // spans only the channel limits, so this keeps the limit lines aligned with the inner
            // bins.
            double xScaled = (x - xVisibleRange.Min) * (xVisibleRange.Diff - 2 * delta) / xVisibleRange.Diff + xVisibleRange.Min + delta;
            return xScaled;
        }

        #endregion

        #region Pass-Fail Limit Annotations

        public override double SelectedChannelPassFailLowerLimitScaled
        {
            get
            {
                // The scaled limit is in display units because it is multiplied by
                // _graphReadingScaling before being mapped onto the inner bin range.
                double xVal = SelectedChannelPassFailLowerLimit  * _graphReadingScaling;

                // always return NaN when the pass-fail is not enabled
                if (!SelectedChannelPassFailMode)
                    return double.NaN;

                return RecaluateXValueToNoSideBins(xVal);
            }
        }

        public override double SelectedChannelPassFailUpperLimitScaled
        {
            get
            {
                double xVal = SelectedChannelPassFailUpperLimit * _graphReadingScaling;

                // always return NaN when the pass-fail is not enabled
                if (!SelectedChannelPassFailMode)
                    return double.NaN;

                return RecaluateXValueToNoSideBins(xVal);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Ensure that column width is reduced for additional charts so that bin boundaries are clear
        /// </summary>
        private void AdjustColumnWidths()
        {
            foreach (var vm in _seriesViewModels)
            {
                var rs = (FullColumnRenderableSeries)vm.RenderSeries;
                // Column widths are a fraction of a bin split evenly between the series, minus a
                // small gap so that neighbouring channels stay apart. With 2 series each width is
                // 0.475. With no series the loop does not run.
                rs.DataPointWidth = 1.0 / _seriesViewModels.Count - 0.025;
            }
        }

        /// <summary>
        /// Clear the data of a series
        /// Also clear annotation if this was the last remaining data
        /// </summary>
        private void ClearSeriesData(IChartSeriesViewModel vm)
        {
            var ds = (XyDataSeries<double, int>)vm.DataSeries;

            // Remove all points
            vm.DataSeries.YValues.Clear();

            // Check if any points remain
            bool allDataGone = true;
            foreach (var series in SeriesViewModels)
            {
                if (series.DataSeries.YValues.Count != 0)
                    allDataGone = false;
            }

            // If all data gone, reset histogram scale limit to configured initial size
            // Also, reset the y axis label format
            if (allDataGone)
            {
                // The limit is only reset once every series is empty, so clearing one channel
                // keeps the scale that the others need.
                this.YAxisLimit.Max = _graphSetup.HistogramBinInitialSize;
                SetYAxisLabelFormat(DefaultLabelFormat);
            }
        }

        private void SetYAxisLabelFormat(string format)
        {
            YAxisLabelFormat = format;
            OnPropertyChanged("YAxisLabelFormat");
        }

        #endregion

        #region Histogram Data Redraw Events

        /// <summary>
        /// This method is called when the histogram data has to be plotted on the graph.
        /// The first parameter is the WChannel that the histogram belongs to.
        /// The second parameter is the histogram counter values.
        /// </summary>
        public void SetData(WChannel channel, List<int> histogramBins)
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel SetData begin " + channel.Id.Value);

            // Find the matching chart to update
            IChartSeriesViewModel vm;
            // Data for a channel with no series yet, or one already removed, is ignored.
            if (!_channelSeriesViewModels.TryGetValue(channel, out vm))
                return;

            // Update the chart data
            var ds = (XyDataSeries<double, int>)vm.DataSeries;

            using (ds.SuspendUpdates())
            {
                // Counts are written in bin order, so their positions must match the x values
                // built by RecalculateXValues.
                ds.YValues.Clear();
                for (int bin = 0; bin < histogramBins.Count; ++bin)
                    ds.YValues.Add(histogramBins[bin]);

                // If the graph Y axis scale does not accomodate 
                // the computed data, size up the scale appropriately
                // by (repeatedly) doubling the scale until a good
                // size is found. Also, if the new scale goes above
                // a certain value (here, one million), assume that
                // the numbers to show do not match well with the
                // regular labelling scheme and change scheme to use
                // rounded scientific notation powers of ten instead
                while (histogramBins.Max() >= this.YAxisLimit.Max)
                {
                    this.YAxisLimit.Max *= 2.0;
                    // Once the scale reaches one million the labels switch to scientific format.
                    // The check against the current format raises the property change only once.
                    // Only ClearSeriesData switches back to the default format.
                    if (this.YAxisLimit.Max >= 1000000 && 
                        this.YAxisLabelFormat != ScientificLabelFormat)
                        SetYAxisLabelFormat(ScientificLabelFormat);
                }
            }

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel SetData end " + channel.Id.Value);
        }

        #endregion

        #region Channel Management Methods

        /// <summary>
        /// Makes unique id for new axis
        /// </summary>
        /// <param name="channelId"></param>
        /// <returns></returns>
        private string makeAxisId(ChannelId channelId)
        {
            return "Xaxis" + channelId.Value;
        }

        /// <summary>
        /// Make a new histogram chart, add the data to it,
        /// and "stack" it on top of all previous charts from left to right
        /// 
        /// This is done by creating a new series with an xAxis that is
        /// parallel to the previous ones but translated down some.
        /// </summary>
        public override void AddChannel(WChannel channel)
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel AddChannel begin " + channel.Id.Value);

            // do base processing
            base.AddChannel(channel);

            Color seriesColor = GetChannelColor(channel);
            IGraphChannelSetup gcs = channel.GraphSetup;

            double rangeMin = gcs.CurrentRange.Min;
            double rangeMax = gcs.CurrentRange.Max;
            double units = gcs.Units[gcs.CurrentUnitIndex].DisplayScaling;

            // Create a data series that will make an xy graph
            var ds = new XyDataSeries<double, int>();

            // Create the render series that will paint columns - note that
            // these will not match the data series' data -- the data
            // series (ds) will contain interleaved xy pairs where y is
            // the count in the histogram bin and x is the middle x value
            // while columns need to both start and finish at a particular
            // x value (equal to the counts in the data series data point, sic)
            var rs = new FullColumnRenderableSeries
            {
                StrokeThickness = 1,
                SeriesColor = seriesColor,
                UseUniformWidth = true,
                FillBrush = new SolidColorBrush(seriesColor),
            };

            // Create a view model that contains the actual data and the rendering elements
            var cvm = new ChartSeriesViewModel(ds, rs);
            
            // Add the view model to the graph data model
            SeriesViewModels.Add(cvm);
            // The channel mapping is what SetData and RemoveChannel use to find this series.
            _channelSeriesViewModels.Add(channel, cvm);

            //Calculate major delta
            double majorDelta = (rangeMax - rangeMin) / Bins;

            // Create a flexible, dynamically resized x axis with 
            // a notion of an "edge" on either side that left and 
            // right bins will extend into but that will be invisible 
            // in the output
            var xAxis = new FixedLabelNumericAxis
            {
                AxisAlignment = AxisAlignment.Bottom,
                DrawMajorGridLines = true,
                DrawMinorGridLines = false,
                AutoTicks = false,
                MajorDelta = majorDelta,
                MinorDelta = 0,
                GrowBy = new DoubleRange(0,0),
                DrawMajorTicks = true,
                DrawMinorTicks = false,
                TickTextBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)0x20, (byte)0x1E, (byte)0x1E)),
                IsPrimaryAxis = false,
                Visibility = Visibility.Hidden,
                LabelFormatter = new ChannelLabelFormatter(channel),
                Id = makeAxisId(channel.Id),            
                VisibleRange = XVisibleRangeGet(rangeMin, rangeMax),
                AutoRange = AutoRange.Never,
            };

            // Add the x axis to the render series
            cvm.RenderSeries.XAxis = xAxis;
            cvm.RenderSeries.XAxisId = xAxis.Id;

            // Add the x axis to the graph view model
            this.xAxes.Add(xAxis);

            // Update the column widths and the x-values of the dataseries
            AdjustColumnWidths();
            RecalculateXValues();

            // Notify histogram data that we have a channel setup in the producer thread
            _histogramGraphData.AddChannel(channel, rangeMin, rangeMax);
            ResetStatisticscData(_channelGroup);

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel AddChannel end " + channel.Id.Value);
        }

        public override void RemoveChannel(WChannel channel)
        {
            if (channel == null)
                return;

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RemoveChannel begin " + channel.Id.Value);

            // The producer is detached first, so no further SetData targets the series being
            // removed.
            _histogramGraphData.RemoveChannel(channel);

            // Find the view model for the channel and axis for the specific channel
            IChartSeriesViewModel vm;
            if (_channelSeriesViewModels.TryGetValue(channel, out vm))
            {
                var xAxis = vm.RenderSeries.XAxis;

                //Remove x axis from graph                
                xAxes.Remove(xAxis);

                // Remove mappings from channel and rendering objects to data and view models
                _channelSeriesViewModels.Remove(channel);
                SeriesViewModels.Remove(vm);
            }

            // Update the column widths and the x-values of the dataseries
            AdjustColumnWidths();
            // The remaining series are re-spaced because the per-series offset and width depend on
            // the series count.
            RecalculateXValues();

            // Do base processing
            base.RemoveChannel(channel);

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RemoveChannel end " + channel.Id.Value);
        }

        #endregion

        #region Refresh Methods

        private void RefreshChannel(WChannel channel)
        {
            if (channel == null)
                return;

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RefreshChannel begin " + channel.Id.Value);

            // Clear the histogram of the specific channel
            IChartSeriesViewModel vm;
            if (_channelSeriesViewModels.TryGetValue(channel, out vm))
            {
                // The displayed data is cleared before the producer is reset, so stale counts do
                // not linger until the next update.
                ClearSeriesData(vm);
            }

            // Notify histogram data that we need a full histogram reset in the producer thread
            _histogramGraphData.Clear(channel);

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel RefreshChannel end " + channel.Id.Value);
        }

        #endregion 

        #region Event Handlers

        /// <summary>
        /// This method triggers the refresh of the histogram when Bins property is changed (Bin Count parameter in System Configuration
        /// Window)
        /// </summary>
        protected void onGraphBinCountChanged()
        {
            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel onGraphBinCountChanged begin");

            OnPropertyChanged("Bins");

            // Adjust the size of the bin boxes at the extreme ends
            // to cover the new histogram bin range
            this._underBinBox.X2 = 1.0 / (Bins + 2);
            // The over-range box mirrors the under-range box, so both always have the same width.
            this._overBinBox.X1 = 1.0 - (double)this._underBinBox.X2;

            // Only channels that have a series are updated. The edge bins grow with the step size
            // of each channel.
            foreach (WChannel channel in _channelList)
            {
                IChartSeriesViewModel vm;
                if (_channelSeriesViewModels.TryGetValue(channel, out vm))
                {
                    double xMin = channel.GraphSetup.CurrentRange.Min;
                    double xMax = channel.GraphSetup.CurrentRange.Max;
                    double stepSize = (xMax - xMin) / Bins;

                    // Update the x range and step size
                    vm.RenderSeries.XAxis.VisibleRange = XVisibleRangeGet(xMin, xMax);
                    vm.RenderSeries.XAxis.MajorDelta = stepSize;
                }
            }

            // Update the x values of all the series -- even
            // when there is no x range adjustment, the bin
            // count has changed, necessitating an adjustment
            RecalculateXValues();

            // Notify parallel data model of update
            _histogramGraphData.ConfigureBinsNumber(_graphSetup.HistogramBinCount);

            // The pass-fail positions depend on the major delta, which has just changed.
            onPassFailChanged();

            AppTrace.Trace(Module.GraphMgmt, Level.Info, "GraphHistogramViewModel onGraphBinCountChanged end");
        }

        /// <summary>
        /// This method triggers the change of the graph scale when the Histogram Initial Size in System Configuration
        /// Window is changed (scale adjustment when no histogram data is present)
        /// </summary>
        protected void onGraphInitialSizeChanged()
        {
            int maxValue = 0;
            int maxValueInChart;

            foreach (var vm in SeriesViewModels)
            {
                XyDataSeries<double, int> ds = (XyDataSeries<double, int>)vm.DataSeries;
                if (ds.HasValues)
                {
                    maxValueInChart = ds.YValues.Max();
                    if (maxValueInChart > maxValue)
                        maxValue = maxValueInChart;
                }
            }

            // The initial size only replaces the limit while it is larger than every count shown.
            // Otherwise the current scale is kept so that no column gets clipped.
            if (_graphSetup.HistogramBinInitialSize > maxValue)
                this.YAxisLimit.Max = _graphSetup.HistogramBinInitialSize;
        }

        protected override void onDataCleared(WChannel channel)
        {
            RefreshChannel(channel);
        }

        protected override void onCalculationsChanged(WChannel channel)
        {
            // do base class updates
            base.onCalculationsChanged(channel);

            RefreshChannel(channel);
        }

        public override void OnSelectedChannelLimitsChanged()
        {
            // do base
            base.OnSelectedChannelLimitsChanged();

            // upadte histogram specific properties
            IGraphChannelSetup.Range lim = this.SelectedChannelLimitsScaled;
            // The pass-fail axis spans the selected channel's limits, so that the mapped limit
            // lines line up with the bins.
            xAxes.GetAxisById("passFailXaxis").VisibleRange = new DoubleRange(lim.Min, lim.Max);
        }

        protected override void onGraphChannelLimitsChanged(WChannel channel)
        {
            // Channels that are not on this graph are ignored.
            int index = _channelList.IndexOf(channel);
            if (index < 0)
                return;

            // Get the graph channel setup
            IGraphChannelSetup gcSetup = channel.GraphSetup;
            IGraphChannelSetup.Range limits = gcSetup.CurrentRange;

            // Find the matching chart to update
            IChartSeriesViewModel vm;
            if (!_channelSeriesViewModels.TryGetValue(channel, out vm))
                return;
            var xAxis = vm.RenderSeries.XAxis;

            // The range and step are kept in the same form that AddChannel uses, with one edge bin
            // on each side.
            xAxis.VisibleRange = XVisibleRangeGet(limits.Min, limits.Max);
            xAxis.MajorDelta = (limits.Max - limits.Min) / Bins;

            // Rescale the x values of the data
            RecalculateXValues();

            // Do further update if this is the selected channel
            if (channel == this.SelectedChannel)
                OnSelectedChannelLimitsChanged();

            // Notify the histogram data that the channel limits
            // have changed, so that internal histogram buckets
            // can be recalculated in the producer thread
            _histogramGraphData.ConfigureLimits(channel, limits.Min, limits.Max);
        }

        #endregion
    }
}
