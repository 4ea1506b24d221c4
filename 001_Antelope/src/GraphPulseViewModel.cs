/*
 * Shows a fixed number of pulse slots for each channel as columns on a chart, one column per
 * pulse. Each channel added through AddChannels or AddChannel gets its own data series, column
 * render series and hidden y-axis, and only the selected channel's axis is shown. PulseGraphData
 * pushes pulse lists through SetDataEvent; SetData fills every series with NaN, then writes each
 * pulse's value into its slot by list position. In log viewer mode, CurrentPulse pages through the
 * recording, and a restart-on-change DispatcherTimer recomputes statistics for the visible window.
 * Dispose detaches events and removes channels before disposing the data source.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Wrapper;
using System.Windows.Threading;
using System.Linq;

namespace Antelope
{
	public class GraphPulseViewModel : GraphBaseViewModel
	{
		/// <summary>
		/// Data source for the chart: it raises SetDataEvent and, in log viewer mode,
		/// SetTotalPulsesCountEvent, and is told about channel and pulse-count changes.
		/// </summary>
		PulseGraphData _pulseGraphData;
		/// <summary>
		/// Last non-empty list passed to SetData; the position in it is the column slot. It stays
		/// null until the first data arrives, which makes the timer tick do nothing.
		/// </summary>
		List<WPulseInfo> _lstPulse;
		/// <summary>
		/// Maps the channel id carried by each WPulseInfo back to its channel; SetPulseData drops
		/// pulses whose id is not here.
		/// </summary>
		Dictionary<ChannelId, WChannel> _helpDictionary;
		int _maxScrollValue;
		int _currentPulse;
		WChannelGroup _channelGroup;
		/// <summary>
		/// Created only in log viewer mode.
		/// </summary>
		DispatcherTimer _updateNumericDataTimer;
		/// <summary>
		/// Milliseconds of quiet after the last change before statistics are recomputed.
		/// </summary>
		const int _timerInterval = 125;
		/// <summary>
		/// Total pulses reported by the data source; used with PulseCount to set MaxScrollValue.
		/// </summary>
		int _totalPulseCount;
		/// <summary>
		/// Decided once in the constructor; it selects updateStatisticsUploaded over the
		/// per-channel path and suppresses the begin and end time labels.
		/// </summary>
		bool _uploaded_forStatsViewer;

		public GraphPulseViewModel(ISingleGraphSetup setup, WChannelGroup channelGroup)
			: base(setup, 1e6)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel ctor begin");
			_channelGroup = channelGroup;
			IsLogViewer = _graphSetup.IsLogViewer;

			yAxes = new AxisCollection();
			// Its labels, ticks and grid lines are all off and AutoRange is Never, so its range
			// moves only when OnSelectedChannelLimitsChanged sets it from the selected channel's
			// limits.
			var passFailAxis = new NumericAxis
			{
				AxisAlignment = AxisAlignment.Right,
				IsPrimaryAxis = false,
				Visibility = Visibility.Visible,
				Id = "passFailYaxis",
				AutoRange = AutoRange.Never,
				DrawMajorGridLines = false,
				DrawMinorGridLines = false,
				DrawMajorTicks = false,
				DrawMinorTicks = false,
				DrawLabels = false
			};
			yAxes.Add(passFailAxis);
			_helpDictionary = new Dictionary<ChannelId, WChannel>();

			// A zero pulse count is replaced with 50 before it sizes the x axis and the data
			// source.
			if (_graphSetup.PulseChartPulseCount == 0)
			{
				_graphSetup.PulseChartPulseCount = 50;
			}
			// The range -0.5 to N-0.5 centres the N columns on the integer slots 0 to N-1; for 50
			// pulses, the range is -0.5 to 49.5.
			XAxisLimits = new DoubleRange(-0.5, _graphSetup.PulseChartPulseCount - 0.5);

			_pulseGraphData = new PulseGraphData(_graphSetup.PulseChartPulseCount, setup.IsLogViewer, false);
			_pulseGraphData.SetDataEvent += SetData;
			_graphSetup.PulseChartPulseCountChangedEvent += onPulseCountChanged;

			MaxScrollValue = 0;

			if (IsLogViewer)
			{
				// Must run before the timer exists, because SetData and the tick read this flag.
				_uploaded_forStatsViewer = VerifyUploadedFileForStats(_channelGroup);
				_updateNumericDataTimer = new DispatcherTimer();
				_updateNumericDataTimer.Tick += onUpdateNumericDataTimerTick;
				_updateNumericDataTimer.Interval = TimeSpan.FromMilliseconds(_timerInterval);
				_pulseGraphData.SetTotalPulsesCountEvent += SetTotalPulsesCount;
			}
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel ctor end");
		}

		public override void Dispose()
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel Dispose begin");
			_graphSetup.PulseChartPulseCountChangedEvent -= onPulseCountChanged;
			_pulseGraphData.SetDataEvent -= SetData;
			if (IsLogViewer)
			{
				_updateNumericDataTimer.Stop();
				_pulseGraphData.SetTotalPulsesCountEvent -= SetTotalPulsesCount;
			}

			// Copy because Remove will use the enumeration.
			List<WChannel> cl = new List<WChannel>(_channelList);
			foreach (var ch in cl)
			{
				RemoveChannel(ch);
			}

			// Disposed last, because RemoveChannel above still calls
			// _pulseGraphData.RemoveChannel.
			_pulseGraphData.Dispose();

			base.Dispose();
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel Dispose end");
		}

		public override string Name { get { return "GraphPulse"; } }

		public override WChannel SelectedChannel
		{
			get
			{
				return base.SelectedChannel;
			}
			set
			{
				if (value == SelectedChannel) return;

				// The old selection's axis is hidden before the base changes the selection,
				// because SelectedChartSeries follows the base selection; the new selection's axis
				// is then made visible and primary.
				var scvm = SelectedChartSeries;
				if (scvm != null)
				{
					var axis = yAxes.GetAxisById(scvm.RenderSeries.YAxisId);
					axis.Visibility = Visibility.Collapsed;
					axis.IsPrimaryAxis = false;
				}

				base.SelectedChannel = value;

				scvm = SelectedChartSeries;
				if (scvm != null)
				{
					var axis = yAxes.GetAxisById(scvm.RenderSeries.YAxisId);
					axis.Visibility = Visibility.Visible;
					axis.IsPrimaryAxis = true;
					SelectedChannelAxisId = scvm.RenderSeries.YAxisId;
				}
				else
				{
					// An empty id means no channel axis is selected.
					SelectedChannelAxisId = "";
				}
			}
		}

		public int PulseCount
		{
			get { return _graphSetup.PulseChartPulseCount; }
			set
			{
				_graphSetup.PulseChartPulseCount = value;
				OnPropertyChanged("PulseCount");
			}
		}

		public string XAxisTitle
		{
			get
			{
				if (!IsLogViewer)
				{
					return "Last " + PulseCount.ToString() + " Pulses";
				}
				return PulseCount.ToString() + " Pulses";
			}
		}

		DoubleRange _xAxisLimits = new DoubleRange();
		public DoubleRange XAxisLimits
		{
			get { return _xAxisLimits; }
			set
			{
				// Skips the notification when the value is unchanged.
				if (_xAxisLimits == value) return;
				_xAxisLimits = value;
				OnPropertyChanged("XAxisLimits");
			}
		}

		public AxisCollection yAxes { get; private set; }

		string _selectedChannelAxisId;
		public string SelectedChannelAxisId
		{
			get { return _selectedChannelAxisId; }
			private set
			{
				_selectedChannelAxisId = value;
				OnPropertyChanged("SelectedChannelAxisId");
			}
		}

		public bool IsLogViewer { get; set; }

		/// <summary>
		/// The value is total pulses minus PulseCount, the last start position of a full window; it
		/// is negative when the recording holds fewer pulses than the chart shows.
		/// </summary>
		public int MaxScrollValue
		{
			get { return _maxScrollValue; }
			set
			{
				_maxScrollValue = value;
				OnPropertyChanged("MaxScrollValue");
			}
		}

		public int CurrentPulse
		{
			get { return _currentPulse; }
			set
			{
				// Each set restarts the timer, so fast scrolling triggers one statistics update,
				// 125 ms after the last move, while the data source is asked for the new page at
				// once.
				_currentPulse = value;
				if (_updateNumericDataTimer.IsEnabled)
				{
					_updateNumericDataTimer.Stop();
				}
				_updateNumericDataTimer.Start();

				_pulseGraphData.SetViewerPageIndex(_currentPulse);

				OnPropertyChanged("CurrentPulse");
			}
		}

		string _beginPulseTime = "";
		public string BeginPulseTime
		{
			get { return _beginPulseTime; }
			set
			{
				_beginPulseTime = value;
				OnPropertyChanged("BeginPulseTime");
			}
		}

		string _endPulseTime = "";
		public string EndPulseTime
		{
			get { return _endPulseTime; }
			set
			{
				_endPulseTime = value;
				OnPropertyChanged("EndPulseTime");
			}
		}

        DateTime _zeroTime = new DateTime(0);
		public string DateTimeToHoursMinSecs(DateTime dt)
		{
			// Subtracting DateTime(0) turns the date's ticks into a TimeSpan. Under one day, the
			// result is "hh:mm:ss.fff". From one day up, hours are totalled and milliseconds
			// dropped; for example, 1 day, 2 h, 3 m and 4 s gives "26:03:04".
			TimeSpan ts = dt - _zeroTime;
			if (ts.Days == 0)
			{
				return ts.ToString(@"hh\:mm\:ss\.fff");
			}
			else
			{
				return (string.Format(@"{0}:{1:D2}:{2:D2}", Math.Truncate(ts.TotalHours), ts.Minutes, ts.Seconds));
			}

		}


		/// <summary>
		///  Helper function to clear all points from a SciChart DataSeries
		/// </summary>
		/// <param name="vm">view model that contains the series to clear</param>
		void ClearSeriesData(IChartSeriesViewModel vm)
		{
			// The cast relies on InitChannel creating every series as XyDataSeries<int, double>.
			var series = (XyDataSeries<int, double>)vm.DataSeries;
			series.Clear();
		}

		void SetStrokeThickness(int pulseCount)
		{
			// Columns get a thinner outline once they are narrow; for example, 30 pulses gives 2
			// and 50 gives 1.
			int strokeThickness = (pulseCount < 50) ? 2 : 1;
			for (int iCh = 0; iCh < _seriesViewModels.Count; iCh++)
			{
				// The cast relies on InitChannel creating every render series as a
				// FullColumnRenderableSeries.
				var fcrs = (FullColumnRenderableSeries)_seriesViewModels[iCh].RenderSeries;
				fcrs.StrokeThickness = strokeThickness;
			}
		}


		/// <summary>
		/// Refill all graph points for the graph with the currently available data.
		/// </summary>
		public void SetData(List<WPulseInfo> lstPulse)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel SetData begin");

			// Empty or null input leaves the previous columns on screen.
			if (lstPulse == null || lstPulse.Count == 0)
				return;
			_lstPulse = lstPulse;

			// Initialize channel data with empty points.
			foreach (var series in _seriesViewModels)
			{
				var xyDataSeries = (XyDataSeries<int, double>)series.DataSeries;
				xyDataSeries.Clear();
				// Every slot is created as NaN, so YValues can be written by index in SetPulseData
				// and slots with no pulse draw no column.
				for (int iPulse = 0; iPulse < PulseCount; iPulse++)
				{
					xyDataSeries.Append(iPulse, double.NaN);
				}
			}

			// The list position is used directly as the column index.
			for (int iLoop = 0; iLoop < _lstPulse.Count; iLoop++)
			{
				SetPulseData(iLoop, _lstPulse[iLoop]);
			}

			// There is no time axes, scroll bar or statistics 
			// on the fixed height (non-logviewer) graphs.
			if (IsLogViewer)
			{
				// Each data refresh also schedules a statistics update for the new window.
				_updateNumericDataTimer.Start();
				if (!_uploaded_forStatsViewer)
				{
					// The first and last list entries give the time span shown in the labels.
					BeginPulseTime = DateTimeToHoursMinSecs(_lstPulse[0].pulseData.dateTime);
					EndPulseTime = DateTimeToHoursMinSecs(_lstPulse[lstPulse.Count - 1].pulseData.dateTime);
				}
			}

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel SetData end");
		}

		/// <summary>
		///  Set one pulse value in the data series of its channel
		/// </summary>
		/// <param name="dsIndex">Index in data series to fill</param>
		/// <param name="pulseInfo">Pulse data and the id of its channel</param>
		void SetPulseData(int dsIndex, WPulseInfo pulseInfo)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel SetPulseData begin");

			WChannel channel = null;
			// Pulses for channels that are not in this view are skipped.
			if (!_helpDictionary.TryGetValue(pulseInfo.channelID, out channel))
				return;

			if (channel == null) return;
			IChartSeriesViewModel vm;
			if (!_channelSeriesViewModels.TryGetValue(channel, out vm)) return;

			var xyDataSeries = (XyDataSeries<int, double>)vm.DataSeries;

			// Statuses other than the ones checked below leave a value of zero.
			double scaledValue = 0;
			if (pulseInfo.pulseData.Status == GraphDataStatus.DataGood)
			{
				// The same _graphReadingScaling factor is applied to the axis ranges, so column
				// heights and axis labels match.
				scaledValue = pulseInfo.pulseData.Value * _graphReadingScaling;
			}
			else if (pulseInfo.pulseData.Status == GraphDataStatus.DataBad || pulseInfo.pulseData.Status == GraphDataStatus.BadReading)
			{
				// Bad data and bad readings are stored as positive infinity and missed pulses as
				// negative infinity, which keeps them apart from good values.
				scaledValue = Double.PositiveInfinity;
			}
			else if (pulseInfo.pulseData.Status == GraphDataStatus.MissedPulse)
			{
				scaledValue = Double.NegativeInfinity;
			}
			xyDataSeries.YValues[dsIndex] = scaledValue;

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel SetPulseData end");
		}

		/// <summary>
		/// Add all old and new channels to our view
		/// </summary>
		/// <param name="channels">list of all new or old channels that must be added to view</param>
		public override void AddChannels(IEnumerable<WChannel> channels)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel AddChannels begin");

			// Each channel gets its series and helper entry before the data source is told about
			// the channels.
			base.AddChannels(channels);
			foreach (var ch in channels)
			{
				InitChannel(ch);
			}

			// Init C++ monitor layer
			_pulseGraphData.AddChannels(channels);

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel AddChannels end");
		}

		private string makeAxisId(ChannelId channelId)
		{
			// For example, channel id 7 gives "Yaxis7"; onGraphChannelLimitsChanged rebuilds the
			// same id to find the axis.
			return "Yaxis" + channelId.Value.ToString();
		}

		/// <summary>
		/// Add this new channel to our view
		/// </summary>
		/// <param name="channel">channel that we may add</param>
		public override void AddChannel(WChannel channel)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel AddChannel begin " + channel.Id.Value.ToString());
			InitChannel(channel);

			_pulseGraphData.AddChannel(channel);
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel AddChannel end " + channel.Id.Value.ToString());

		}

		private void InitChannel(WChannel channel)
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel InitChannel begin " + channel.Id.Value.ToString());
			base.AddChannel(channel);
			// Dictionary.Add throws if a channel with the same id is already present.
			_helpDictionary.Add(channel.Id, channel);

			// Ch scaling: Do not iterate over seriesViewModels because the graph may not contain all channels
			IGraphChannelSetup setup = channel.GraphSetup;
			double lowCh = setup.CurrentRange.Min;
			double highCh = setup.CurrentRange.Max;

			// Get index to insert new seriesViewModel.
			int iSeries = SeriesViewModels.Count;

			// Fill color is the channel's color
			Color fillColor = GetChannelColor(channel);

			var ds = new XyDataSeries<int, double>();
			var rs = new FullColumnRenderableSeries
			{
				StrokeThickness = 2,
				SeriesColor = Colors.White,
				FillBrush = new SolidColorBrush(fillColor),
				UseUniformWidth = false,
				DataPointWidth = 1,
				AntiAliasing = false
			};

			SeriesViewModels.Add(new ChartSeriesViewModel(ds, rs));
			// Maps the channel to the series just appended.
			_channelSeriesViewModels.Add(channel, _seriesViewModels[_seriesViewModels.Count - 1]);  // last added

			// Setup axis, configure and add to y-axis list if new channel ID
			var yAxis = new NumericAxis
			{
				AxisAlignment = AxisAlignment.Right,
				DrawMajorGridLines = false,
				DrawMinorGridLines = false,


				TickTextBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 30, 30)),

				IsPrimaryAxis = false,
				Visibility = Visibility.Collapsed,
				LabelFormatter = new ChannelLabelFormatter(channel, _graphReadingScaling),
				Id = makeAxisId(channel.Id),
				AutoRange = AutoRange.Never,
				VisibleRange = new DoubleRange((lowCh * _graphReadingScaling), (highCh * _graphReadingScaling)),
				DrawMajorTicks = true,
				AxisBandsFill = System.Windows.Media.Color.FromRgb(0xF4, 0xF3, 0xF3),     // Eggshell
				DrawMajorBands = true
			};

			// The render series finds its axis through this id.
			SeriesViewModels[iSeries].RenderSeries.YAxisId = yAxis.Id;
			yAxes.Add(yAxis);

			// Update stroke thickness on the new series.
			SetStrokeThickness(_graphSetup.PulseChartPulseCount);

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel InitChannel end " + channel.Id.Value.ToString());
		}

		/// <summary>
		/// Remove the channel from the display
		/// </summary>
		/// <param name="channel">channel to remove</param>
		public override void RemoveChannel(WChannel channel)
		{
			if (channel == null) return;

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel RemoveChannel begin " + channel.Id.Value.ToString());
			// The data source and helper entry are removed first, so later pulses for this channel
			// are no longer routed to it.
			_pulseGraphData.RemoveChannel(channel);
			_helpDictionary.Remove(channel.Id);

			// remove series + Yaxis
			IChartSeriesViewModel vm;
			if (_channelSeriesViewModels.TryGetValue(channel, out vm))
			{
				// The axis is found through the series' YAxisId and removed together with the
				// series.
				var yaxis = yAxes.GetAxisById(vm.RenderSeries.YAxisId);
				yAxes.Remove(yaxis);
				_channelSeriesViewModels.Remove(channel);
				SeriesViewModels.Remove(vm);
			}

			base.RemoveChannel(channel);
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel RemoveChannel end " + channel.Id.Value.ToString());
		}

		/// <summary>
		/// Refresh a channel.  
		/// Remove the all the old data
		/// Put it back in as if it were a brand new channel</summary>
		/// <param name="channel">channel to refresh</param>
		private void RefreshChannel(WChannel channel)
		{
			if (channel == null) return;

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel RefreshChannel begin " + channel.Id.Value.ToString());

			// Remove from view between data refresh
			IChartSeriesViewModel vm;
			// Only the points are cleared; the series and axis stay, so the channel refills like a
			// new one when the data source sends data again.
			if (_channelSeriesViewModels.TryGetValue(channel, out vm))
				ClearSeriesData(vm);

			// Clear the pulse graph monitor data
			_pulseGraphData.Clear(channel);

			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel RefreshChannel end " + channel.Id.Value.ToString());
		}

		protected override void onDataCleared(WChannel channel)
		{
			RefreshChannel(channel);
		}

		protected override void onCalculationsChanged(WChannel channel)
		{
			base.onCalculationsChanged(channel);
			RefreshChannel(channel);
		}


		private bool VerifyUploadedFileForStats(WChannelGroup channelGroup)
		{
			if (channelGroup == null) return false;
			// Try to verify that this is an uploaded file that needs to be iterated through
			// to get statistics.  In that situation it should use the information that
			// was gather on the upload and not iterate through the file here, potentially
			// causing a delay that the upload has already caused
			try
			{
				// If the group is not a WLogChannelGroup, "as" yields null and the following
				// access throws; the catch then returns false.
				WLogChannelGroup log = channelGroup as WLogChannelGroup;
				if (!log.IsUploadedFile) return false;
				if (log.VerifyUploadedFileForStats()) return true;
			}
			catch
			{
				return false;
			}
			return false;
		}

		private void SetTotalPulsesCount(int totalPulsesCount)
		{
			_totalPulseCount = totalPulsesCount;
			// For example, 500 total pulses with 50 shown gives 450.
			MaxScrollValue = _totalPulseCount - PulseCount;
		}

		protected void onPulseCountChanged()
		{
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel onPulseCountChanged begin");

			int pulseCount = _graphSetup.PulseChartPulseCount;
			XAxisLimits = new DoubleRange(-0.5, pulseCount - 0.5);
			if (IsLogViewer)
			{
				// When the window grows past the data, CurrentPulse is pulled back. For example,
				// 120 total pulses with a count of 100 gives a maximum of 20, so 60 becomes 20; 30
				// total pulses with 50 shown gives -20, so CurrentPulse becomes 0.
				MaxScrollValue = _totalPulseCount - pulseCount;
				if (CurrentPulse > MaxScrollValue)
				{
					CurrentPulse = Math.Max(0, MaxScrollValue);
				}
			}

			SetStrokeThickness(pulseCount);
			// The title text includes PulseCount, so it is re-notified here.
			OnPropertyChanged("XAxisTitle");

			// C++ monitor layer, so windows marshaling doesn't freeze the app.

			_pulseGraphData.ConfigurePulseNumber(pulseCount);
			AppTrace.Trace(Module.GraphPulse, Level.Low, "GraphPulseViewModel onPulseCountChanged end");
		}

		// ===============================================================

		public override void OnSelectedChannelLimitsChanged()
		{
			base.OnSelectedChannelLimitsChanged();

			// Keeps the pass-fail axis range equal to the selected channel's scaled limits.
			var limits = SelectedChannelLimitsScaled;

			// move y-limits for pass-fail axis
			var axis = yAxes.GetAxisById("passFailYaxis");
			axis.VisibleRange = new DoubleRange(limits.Min, limits.Max);
		}

		/// <summary>
		/// Update graph limits when max or min changes
		/// </summary>
		protected override void onGraphChannelLimitsChanged(WChannel channel)
		{
			var yAxis = yAxes.GetAxisById(makeAxisId(channel.Id));
			// Channels without an axis in this graph are ignored.
			if (yAxis == null)
				return;
			IGraphChannelSetup setup = channel.GraphSetup;
			IGraphChannelSetup.Range range = setup.CurrentRange;
			yAxis.VisibleRange = new DoubleRange((range.Min * _graphReadingScaling), (range.Max * _graphReadingScaling));
			// The selected channel's change must also move the pass-fail axis.
			if (channel == SelectedChannel)
				OnSelectedChannelLimitsChanged();
		}

		// ----------------------------------------------------------------

		private void onUpdateNumericDataTimerTick(Object sender, EventArgs e)
		{
			// Nothing is computed until SetData has stored a pulse list.
			if (_channelGroup == null || _lstPulse == null)
				return;

			try
			{
				WLogChannelGroup channelGroup = _channelGroup as WLogChannelGroup;
				if (_uploaded_forStatsViewer)
				{
					// Uploaded files use the window from CurrentPulse to CurrentPulse +
					// PulseCount.
					channelGroup.updateStatisticsUploaded(CurrentPulse, CurrentPulse + PulseCount);
				}
				else
				{
					UpdateStatisticsRegular(channelGroup);
				}
			}
			catch
			{
			}
			finally
			{
				// The timer acts as a one-shot: it stops after each tick, and any exception from
				// the statistics update is discarded.
				_updateNumericDataTimer.Stop();
			}
		}

		private void UpdateStatisticsRegular(WLogChannelGroup channelGroup)
		{
			if (channelGroup == null) return;

			foreach (var channel in _channelList)
			{
				// A channel's first and last pulses in the current list give the time span for its
				// statistics; a channel with no pulses in the list has its statistics cleared
				// instead.
				int firstIndex = _lstPulse.FindIndex(x => x.channelID == channel.Id);
				int lastIndex = _lstPulse.FindLastIndex(x => x.channelID == channel.Id);
				if (firstIndex != -1 && lastIndex != -1)
				{
					channelGroup.UpdateStatisticsRegular((WLogChannel)channel, _lstPulse[firstIndex].pulseData.dateTime, _lstPulse[lastIndex].pulseData.dateTime);
				}
				else
				{
					channelGroup.ClearStatisticsRegular((WLogChannel)channel);
				}
			}
		}
	}
}
