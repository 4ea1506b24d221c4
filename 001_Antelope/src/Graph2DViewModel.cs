/*
 * Drives a live time-based XY line chart plus a second "freeze" chart that holds a snapshot of it.
 * Graph2DViewModel owns two GraphXYLineViewModel instances and relays channel add/remove,
 * selection, time and limit changes to them. Each GraphXYLineViewModel keeps one data series, one
 * hidden y-axis per channel and a shared right-hand pass/fail axis, and hands the series to
 * XyLineGraphData for filling. X values are elapsed time stored as DateTime counted from tick 0,
 * which CustomDateTimeLabelFormatter prints as hours:minutes:seconds. SetZeroTime and SetMaxTime
 * are ignored on both charts while the freeze viewer is on.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

using Wrapper;

using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart;

namespace Antelope
{
	public class Graph2DViewModel : GraphBaseViewModel
	{
		/// <summary>
		/// Live chart, fed with incoming data; its zero and max time come from the parent unless a
		/// zero time is passed to the constructor.
		/// </summary>
		private GraphXYLineViewModel _graphXYLineVM;
		/// <summary>
		/// Snapshot chart, shown while IsFreezeViewerOn is true; it holds its own copy of each
		/// channel's series and axis.
		/// </summary>
		private GraphXYLineViewModel _graphXYLineFreezeVM;
		/// <summary>
		/// Shared by both charts; opening and closing the freeze view come back here through
		/// openFreezeGraph and closeFreezeGraph.
		/// </summary>
		private FreezeGraphViewModel _freeze;
		private bool _isFreezeViewerOn;

		private ISingleGraphSetup   _setup;
		private WChannelGroup       _channelGroup;

		private DateTime?           _zeroTime;
		private DateTime            _maxTime;


		public Graph2DViewModel(ISingleGraphSetup setup, WChannelGroup channelGroup, DateTime? zeroTime, DateTime maxTime)
			: base(setup, 1e+6) // graphInterval -- graph's time line; applied for graph data sampling/decimation and for refreshing the the complete graph data -- 1e+6 is 1 second
		{
            _setup = setup;
            _channelGroup = channelGroup;
            _zeroTime = zeroTime;
            _maxTime = maxTime;
			// The freeze model gets callbacks into this object, so the snapshot is taken and
			// restored here.
			_freeze = new FreezeGraphViewModel(setup, channelGroup, this.openFreezeGraph, this.closeFreezeGraph);//generic freeze
			_graphXYLineVM = new GraphXYLineViewModel(this, setup, channelGroup, zeroTime, maxTime, _freeze);   //freeze invoked from btn and generic freeze
			// The freeze chart reads IsFreezedChannel in its constructor, so the flag is true only
			// while it is built; this makes that chart's IsFreezeViewer true and starts its
			// statistics timer.
			_freeze.IsFreezedChannel = true;
			_graphXYLineFreezeVM = new GraphXYLineViewModel(this, _setup, _channelGroup, _zeroTime, _maxTime, this._freeze);
			_graphXYLineVM.Freeze = _freeze;
			// Clears the shared flag again and starts with the freeze viewer hidden.
			this._isFreezeViewerOn = _freeze.IsFreezedChannel = false;

		}

		public GraphXYLineViewModel GraphXYLineViewModel { get { return _graphXYLineVM; } }
		public GraphXYLineViewModel GraphXYLineFreezeViewModel { get { return _graphXYLineFreezeVM; } }

		public bool IsFreezeViewerOn
		{
			get { return _isFreezeViewerOn; }
			// GraphXYLineViewModel is also announced, so bindings that choose between the live and
			// freeze chart re-read it.
			set
			{
				_isFreezeViewerOn = value;
				OnPropertyChanged("IsFreezeViewerOn");
				OnPropertyChanged("GraphXYLineViewModel");
			}
		}

		/// <summary>
		/// Builds the snapshot: a new collection holding the live series objects, the selected
		/// channel's time span, the current window and a copy of the axes.
		/// </summary>
		public void openFreezeGraph(IFreezeGraphViewModel freeze)
		{


			this._graphXYLineFreezeVM.SeriesViewModels = new ObservableCollection<IChartSeriesViewModel>(_graphXYLineVM.SeriesViewModels);

			DateTime maxTime, minTime;
			_graphXYLineVM.SelectedChannel.GetMinMaxTimestamps(out minTime, out maxTime);
			// Both time setters return early while IsFreezeViewerOn is true, so they must run
			// before the flag is set below or the freeze chart keeps its old times.
			_graphXYLineFreezeVM.SetMaxTime(maxTime);
			_graphXYLineFreezeVM.SetZeroTime(minTime);
			IsFreezeViewerOn = true;
			// Setting TimeRange on the freeze chart restarts its 125 ms statistics timer, so
			// statistics are recalculated for the copied window.
			_graphXYLineFreezeVM.TimeRange = _graphXYLineVM.TimeRange;
			_graphXYLineFreezeVM.yAxes = new AxisCollection(_graphXYLineVM.yAxes);
		}

		/// <summary>
		/// Hands the freeze chart's series collection itself (not a copy) back to the live chart
		/// and copies the axes into a new collection before hiding the freeze view.
		/// </summary>
		public void closeFreezeGraph(IFreezeGraphViewModel freeze)
		{
			_graphXYLineVM.SeriesViewModels = _graphXYLineFreezeVM.SeriesViewModels;
			_graphXYLineVM.yAxes = new AxisCollection(_graphXYLineFreezeVM.yAxes);
			IsFreezeViewerOn = false;
		}

		///////////////////////////////////////////////////////////////////////
		// Data

		public override void AddChannel(WChannel channel)                 
		{

			_graphXYLineVM.AddChannel(channel);
			// The freeze copy is added with IsFreeze set, so GraphXYLineViewModel skips the base
			// registration for it; the flag is cleared right after so the live channel object
			// stays unchanged.
			if (_graphXYLineFreezeVM != null)
			{
				channel.IsFreeze = true;
				_graphXYLineFreezeVM.AddChannel(channel);
				channel.IsFreeze = false;
			}

		}

		public override void RemoveChannel(WChannel channel)
		{
			   _graphXYLineVM.RemoveChannel(channel);
			if (_graphXYLineFreezeVM != null)
			{
				// Same IsFreeze bracket as in AddChannel, so removing the freeze copy leaves the
				// base channel list to the live chart.
				channel.IsFreeze = true;
				_graphXYLineFreezeVM.RemoveChannel(channel);
				channel.IsFreeze = false;
			}

		}

		/////////////////////////////////////////////////////////


		public override void SetZeroTime(DateTime zeroTime)
		{
			_graphXYLineVM.SetZeroTime(zeroTime);
		}
		public override void SetMaxTime(DateTime maxTime)
		{

			_graphXYLineVM.SetMaxTime(maxTime);
		}

		public override void SelectChannel(WChannel channel)
		{
			if (_graphXYLineFreezeVM != null)
			{
				// The freeze chart gets the property directly, which runs the axis/highlight
				// switch in its SelectedChannel setter; the live chart goes through the base
				// SelectChannel.
				_graphXYLineFreezeVM.SelectedChannel = channel;
			}
			_graphXYLineVM.SelectChannel(channel);
		}

		public override void Dispose()
		{
			_graphXYLineVM.Dispose();
			if (_graphXYLineFreezeVM != null)
			{
				_graphXYLineFreezeVM.Dispose();
			}

		}

		public override void OnSelectedChannelLimitsChanged()
		{
			// Both charts refresh their pass/fail axis from the selected channel's scaled limits.
			_graphXYLineVM.OnSelectedChannelLimitsChanged();
			_graphXYLineFreezeVM.OnSelectedChannelLimitsChanged();

		}

	}

	/// <summary>
	/// One line chart: each added channel gets a FastLineRenderableSeries and its own left y-axis,
	/// shown only while that channel is selected. In log or freeze view a timer recomputes channel
	/// statistics for the visible window shortly after the window stops changing.
	/// </summary>
	public class GraphXYLineViewModel : GraphBaseViewModel
	{
		private WChannelGroup        _channelGroup;
		private XyLineGraphData      _XyLineGraphData;
		private DateTime             _zeroTime;
		private DateTime _maxTime;
		/// <summary>
		/// Width of the visible time window; taken from setup and updated by
		/// onGraphTimePeriodChanged.
		/// </summary>
		private TimeSpan             _timePeriod;
		private FreezeGraphViewModel _freeze;
		private bool                 _isFreezeViewer;
		private Graph2DViewModel     _graph2DWrapper;
		
		/// <summary>
		/// Created only in log or freeze view; each TimeRange change restarts it and each tick
		/// stops it, so statistics run once, 125 ms after the last window change.
		/// </summary>
		private DispatcherTimer      _updateNumericDataTimer;
		private const int            _timerInterval = 125; // (millisec) for getting a fluent change from running channel statistics to completed channel statistics
		private AxisCollection       _yAxes;
		private string               _selectedChannelAxisId;
		/// <summary>
		/// Y-axis id of the selected channel's series, or an empty string when no series is
		/// selected.
		/// </summary>
		private DateTime             dt = DateTime.Now;

		public GraphXYLineViewModel (
			Graph2DViewModel           graph2DWrapper,
			ISingleGraphSetup          setup, 
			WChannelGroup              channelGroup, 
			DateTime?                  zeroTime, 
			DateTime                   maxTime, 
			FreezeGraphViewModel       freeze): base(setup, 1e+6) // graphInterval -- graph's time line; applied for graph data sampling/decimation and for refreshing the the complete graph data -- 1e+6 is 1 second
		{
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel ctor begin");

			_channelGroup               = channelGroup;
			_freeze                     = freeze;
			IsLogViewer                 = _graphSetup.IsLogViewer;
			// Read once here; Graph2DViewModel sets IsFreezedChannel true only while building its
			// freeze chart.
			IsFreezeViewer              = _freeze.IsFreezedChannel; // False- When we want to have a graph which holds the freeze.
			yAxes   = new AxisCollection();

			_graph2DWrapper = graph2DWrapper;
			// Right-hand axis, never auto-ranged, whose VisibleRange follows the selected
			// channel's scaled pass/fail limits in OnSelectedChannelLimitsChanged.
			NumericAxis passFailAxis    = new NumericAxis
			{
				AxisAlignment           = Abt.Controls.SciChart.Visuals.Axes.AxisAlignment.Right,
				IsPrimaryAxis           = false,
				Visibility              = Visibility.Visible,
				Id                      = "passFailYaxis",
				DrawMajorGridLines      = false,
				DrawMinorGridLines      = false,
				DrawMajorTicks          = false,
				DrawMinorTicks          = false,
				DrawLabels              = false,
				AutoRange               = AutoRange.Never, // not matters
			};

			yAxes.Add(passFailAxis);

			_timePeriod                 = setup.TimePeriod;
			// Unsubscribed in Dispose; without that the setup would keep calling this instance
			// after disposal.
			setup.TimePeriodChangedEvent += this.onGraphTimePeriodChanged;
			_maxTime = maxTime;
			// Runs before the timer is created; the TimeRange setter checks for a null timer, so
			// this first window does not start it.
			ResetGraphTime();
			// Set XyLineGraphData
			_XyLineGraphData            = new XyLineGraphData(new DateTime(_timePeriod.Ticks), _graphReadingScaling, setup.IsLogViewer, IsFreezeViewer); // IsLogViewer: for regular graph we need complete graph points (and not just points which makes a fluent moving graph)

			// Set Time Line
			if (zeroTime != null) // for log viewer
			{
				// Zero time comes first because SetMaxTime measures elapsed time from _zeroTime.
				SetZeroTime(zeroTime.Value);
				SetMaxTime(maxTime);
			}
			// for non log viewer -- ZeroTime and MaxTime will be set from Parent VM (via the SetZeroTime() and SetMaxTime() methods)
			
			if (IsLogOrFreezeView) // for log viewer/freeze-the graph should run fluently by its complete graph points which are extracted in Update Numeric tiler loop
			{
				_updateNumericDataTimer = new DispatcherTimer();
				_updateNumericDataTimer.Tick += this.onUpdateNumericDataTimerTick;
				_updateNumericDataTimer.Interval = TimeSpan.FromMilliseconds(_timerInterval);
				// NOTE: _updateNumericDataTimer.Start(); must be called once (after _XyLineGraphData.TimeRange is set, b/c _XyLineGraphData.TimeRange is used in this events...)
			}

			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel ctor end");
		}

		public override void Dispose()
		{
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel Dispose begin");
			_graphSetup.TimePeriodChangedEvent -= this.onGraphTimePeriodChanged;
			if (IsLogOrFreezeView)
			{
				_updateNumericDataTimer.Stop();
			}
			// RemoveChannel removes from _channelList, so it is iterated through a copy.
			List<WChannel> channelList = new List<WChannel>(_channelList); // clone the list -- otherwise will get an iteration-collection-change exception
			foreach (WChannel channel in channelList)
			{
				RemoveChannel(channel);
			}
			_XyLineGraphData.Dispose(); // clear buffers
			base.Dispose();
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel Dispose end");
		}

		public override string Name { get { return "GraphXYLine"; } }

		public override WChannel SelectedChannel
		{
			get { return base.SelectedChannel; }
			set
			{
				// Also makes the assignment a few lines below return at once, since
				// base.SelectedChannel already holds the new value by then.
				if (value == this.SelectedChannel) return;             // no change

				IChartSeriesViewModel    series;

				series = SelectedChartSeries;                          // Un-Select old channel
				if (series != null)
				{
					IAxis    axis = this.yAxes.GetAxisById(series.RenderSeries.YAxisId);
					axis.Visibility = Visibility.Collapsed;
					axis.IsPrimaryAxis = false;
					series.RenderSeries.IsSelected = false;
					series.RenderSeries.StrokeThickness = 2;

					// keep last yAxis setting
					if (this.IsAutoRangeOn)
					{
						IGraphChannelSetup   graphSetup     = this.SelectedChannel.GraphSetup;
						double               minVal         = graphSetup.CurrentRange.Min;
						double               maxVal         = graphSetup.CurrentRange.Max;
						axis.AutoRange = AutoRange.Never;
						axis.VisibleRange = new DoubleRange(minVal * this._graphReadingScaling, maxVal * this._graphReadingScaling);
					}
				}

				base.SelectedChannel = value;

				this.SelectedChannel = value;
				series = this.SelectedChartSeries;
				if (series != null)                          // Select new channel
				{
					IAxis axis = this.yAxes.GetAxisById(series.RenderSeries.YAxisId);
					axis.Visibility     = Visibility.Visible;
					axis.IsPrimaryAxis  = true;
					series.RenderSeries.IsSelected = true;
					// Thicker line (3 against 2) marks the selected series; only its axis is
					// visible and primary.
					series.RenderSeries.StrokeThickness = 3;

					SelectedChannelAxisId = series.RenderSeries.YAxisId;
					if (this.IsAutoRangeOn)
					{
						axis.AutoRange = AutoRange.Always;
					}
				}
				else
				{
					SelectedChannelAxisId = "";
				}
			}
		}

		public AxisCollection yAxes
		{
			get { return _yAxes; }
			set
			{
				_yAxes = value;
		OnPropertyChanged("yAxes");
			}
		}

		public string SelectedChannelAxisId
		{
			get { return _selectedChannelAxisId; }
			set
			{
				_selectedChannelAxisId = value;
				OnPropertyChanged("SelectedChannelAxisId");
			}
		}

		public override DateRange TimeRange
		{
			get { return base.TimeRange; }
			set
			{
				// Restarting rather than just starting delays the statistics tick until the window
				// has been steady for 125 ms, e.g. during a zoom drag.
				base.TimeRange = value;
				if (IsLogOrFreezeView && _updateNumericDataTimer != null)
				{
					if (_updateNumericDataTimer.IsEnabled)
					{
						_updateNumericDataTimer.Stop();
					}
					_updateNumericDataTimer.Start();
				}
			}
		}

		public bool IsLogViewer { get; set; }

		public bool IsFreezeViewer
		{
			get { return _isFreezeViewer; }
			set
			{
				  _isFreezeViewer = value;
				  OnPropertyChanged("IsFreezeViewer");
				  OnPropertyChanged("IsLogOrFreezeView");
			}
		}

		public FreezeGraphViewModel Freeze 
		{
			get { return _freeze;}
			set { _freeze = value; } 
		}

		public bool IsLogOrFreezeView { get { return IsFreezeViewer || IsLogViewer; } }

		///////////////////////////////////////////////////////////////////////
		// Data

		private string makeAxisId(ChannelId channelId) { return "Yaxis" + channelId.Value.ToString(); }

		/// <summary>
		/// Freeze copies (IsFreeze true) skip the base registration so one channel is not listed
		/// twice; their series and axis are still created here.
		/// </summary>
		public override void AddChannel(WChannel channel)                 
		{
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel AddChannel begin " + channel.Id.Value.ToString());
			if (!channel.IsFreeze)
			{
				base.AddChannel(channel);
			}
			if (SeriesViewModels == null) return;

			// Count is taken before the add, so SeriesViewModels[count] below is the series just
			// appended.
			int                         count       = SeriesViewModels.Count;
			Color                       color       = GetChannelColor(channel);
			IGraphChannelSetup          graphSetup  = channel.GraphSetup;
			double                      minVal      = graphSetup.CurrentRange.Min;
			double                      maxVal      = graphSetup.CurrentRange.Max;

			// A null FifoCapacity leaves the series unbounded; old points are trimmed by
			// SetMaxTime's rolling logic instead.
			XyDataSeries<DateTime, double>  dataSeries = new XyDataSeries<DateTime, double>() { FifoCapacity = null };

			FastLineRenderableSeries renderableSeries = new FastLineRenderableSeries() 
			{
				SeriesColor         = color,
				StrokeThickness     = 2,
				DrawNaNAs           = Abt.Controls.SciChart.Visuals.RenderableSeries.LineDrawMode.ClosedLines
			};

			SeriesViewModels.Add(new ChartSeriesViewModel(dataSeries, renderableSeries));
			_channelSeriesViewModels.Add(channel, _seriesViewModels[_seriesViewModels.Count - 1]); // new mapping
			
			NumericAxis axis = new NumericAxis
			{
				AxisAlignment       = Abt.Controls.SciChart.Visuals.Axes.AxisAlignment.Left,
				DrawMajorGridLines  = false,
				DrawMinorGridLines  = false,
				TickTextBrush       = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 30, 30)),
				IsPrimaryAxis       = false,
				Visibility          = Visibility.Collapsed,
				LabelFormatter      = new ChannelLabelFormatter(channel, this._graphReadingScaling),
				Id                  = makeAxisId(channel.Id),
				VisibleRange        = new DoubleRange(minVal * this._graphReadingScaling, maxVal * this._graphReadingScaling),
				GrowBy              = new DoubleRange(0.0d, 0.05d), // new space at the top & at the bottom of the y-axis
				DrawMajorTicks      = true,
				AxisBandsFill       = System.Windows.Media.Color.FromRgb(244,243,243),
				DrawMajorBands      = true
			};

			SeriesViewModels[count].RenderSeries.YAxisId = axis.Id;
			yAxes.Add(axis);

			// The delegate reads IsFreezeViewerOn each time it is called, so XyLineGraphData sees
			// the current freeze state rather than the state at add time.
			_XyLineGraphData.AddChannel(channel, dataSeries, new IsFreezeDelegate(() =>
			{
				return _graph2DWrapper.IsFreezeViewerOn;
			})); 
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel AddChannel end " + channel.Id.Value.ToString());
		}

		public override void RemoveChannel(WChannel channel)
		{
			// Null is ignored so Dispose and callers can pass an unset channel.
			if (channel == null) return;
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel RemoveChannel begin " + channel.Id.Value.ToString());
			// The data feed is detached first so no more points are written into the series being
			// removed.
			_XyLineGraphData.RemoveChannel(channel);

			IChartSeriesViewModel series;
			if (_channelSeriesViewModels.TryGetValue(channel, out series))
			{
				IAxis          axis = this.yAxes.GetAxisById(series.RenderSeries.YAxisId);
				this.yAxes.Remove(axis);
				_channelSeriesViewModels.Remove(channel);
				this.SeriesViewModels.Remove(series);
			}

			// A freeze copy was not registered with the base, so only its series and axis go.
			if (!channel.IsFreeze)
			{
				base.RemoveChannel(channel);
			}
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel RemoveChannel end " + channel.Id.Value.ToString());
		}


		public void ResetGraphTime()
			{

				// Window starts at tick 0 and spans one time period; a 10 s period gives 00:00:00
				// to 00:00:10.
				DateTime start = new DateTime(0);
				TimeRange = new DateRange(start, start + _graphSetup.TimePeriod);

			}

		public override void SetZeroTime(DateTime zeroTime)
		{

			// While the freeze viewer is on, time changes are ignored on both charts so the
			// snapshot window stays put.
			if (_graph2DWrapper.IsFreezeViewerOn)
			{
				return;
			}

			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel SetZeroTime begin");
			// If this is old data (and we are on regular mode (non log/freeze)-reset the graph time)
			if (zeroTime == new DateTime(0))
			{
				ResetGraphTime();
			}

			_zeroTime = zeroTime;

			_XyLineGraphData.SetZeroTime(_zeroTime);
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel SetZeroTime end");
		}
		public override void SetMaxTime(DateTime maxTime)
		{
			if (_graph2DWrapper.IsFreezeViewerOn)
			{
				return;
			}

			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel SetMaxTime begin");
			_maxTime       = maxTime;
			// Elapsed time since zero as a DateTime from tick 0, clamped to 0 when max is before
			// zero; zero at 10:00:00 and max at 10:00:25 gives 00:00:25.
			DateTime baseDiff = _maxTime.Ticks > _zeroTime.Ticks ? new DateTime(_maxTime.Ticks - _zeroTime.Ticks) : new DateTime(0);

			if (_maxTime.Ticks < _zeroTime.Ticks) AppTrace.Trace(Module.Graph2D, Level.Error, "Error: zero time is bigger than data reading time stamp ");

			// Handle RollingGraph
			if (baseDiff > TimeRange.Max)
			{
				// we need to check if there is any point on X axis that needs to be removed from each series
				DateTime xRemove = new DateTime(baseDiff.Ticks - _timePeriod.Ticks);

				foreach (var serie in SeriesViewModels)
				{
					var curvesSerie = (IXyDataSeries<DateTime, double>)serie.DataSeries;
					int countMoves = 0;
					// Finds the first point past the new left edge and keeps one point before it,
					// so the line still enters from the edge. Period 10 s, elapsed 25 s, xRemove
					// 15 s, X values 12, 14, 16: index 2 is first, countMoves 1, only 12 is
					// removed. If no point is past the edge nothing is removed.
					for (int xInd = 0; xInd < curvesSerie.Count; xInd++)
					{
						if (curvesSerie.XValues[xInd] > xRemove)
						{
							countMoves = xInd;
							if (countMoves <= 0) break;
							countMoves--;
							break;
						}
					}
					if (countMoves > 0) curvesSerie.RemoveRange(0, countMoves);
				}
				// The new window is [elapsed - period, elapsed], e.g. 15 s to 25 s in the example
				// above.
				TimeRange = new DateRange(baseDiff - TimeSpan.FromTicks(_timePeriod.Ticks), baseDiff);
			}
			// The graph data receives the absolute max time, not the elapsed value used for the
			// window.
			_XyLineGraphData.SetMaxTime(new DateTime(maxTime.Ticks));
			AppTrace.Trace(Module.Graph2D, Level.Several, "GraphXYLineViewModel SetMaxTime end");
		}

		protected override void onDataCleared(WChannel channel)
		{
			_XyLineGraphData.Clear(channel);
		}

		/// <summary>
		/// A calculations change makes the stored points stale, so the channel's buffer is cleared
		/// after the base handles it.
		/// </summary>
		protected override void onCalculationsChanged(WChannel channel)
		{
			base.onCalculationsChanged(channel);

			_XyLineGraphData.Clear(channel);
		}


		public override void OnSelectedChannelLimitsChanged()
		{
			base.OnSelectedChannelLimitsChanged();

			// These limits arrive already scaled, so unlike the per-channel axes no multiplication
			// by _graphReadingScaling is done here.
			IGraphChannelSetup.Range     range    = this.SelectedChannelLimitsScaled;
			IAxis                        axis     = this.yAxes.GetAxisById("passFailYaxis");
			axis.VisibleRange = new DoubleRange(range.Min, range.Max);
		}

		protected override void onGraphChannelLimitsChanged(WChannel channel)        // around graph trigger setup
		{
			IAxis    axis = this.yAxes.GetAxisById(makeAxisId(channel.Id));
			// A null axis means the channel was not added to this chart.
			if (axis == null) return;

			IGraphChannelSetup          graphSetup  = channel.GraphSetup;
			IGraphChannelSetup.Range    range       = graphSetup.CurrentRange;

			axis.VisibleRange = new DoubleRange(range.Min * this._graphReadingScaling, range.Max * this._graphReadingScaling);

			// Goes through the wrapper so the pass/fail axis of both the live and the freeze chart
			// follows the new limits.
			if (channel == this.SelectedChannel) this._graph2DWrapper.OnSelectedChannelLimitsChanged();
		}


		/// <summary>
		/// This method receives a notification from the graph's parent View Model
		/// saying that the graph time has changed. This will trigger a range update
		/// </summary>
		public void onGraphTimePeriodChanged()
		{
			// for loaded log files - since we are dealing with static graphs, we need only one axis of time
			// the time line will always be calculated by the "Max" time of the files we inserted
			TimeSpan baseDiff = new TimeSpan(_maxTime.Ticks - _zeroTime.Ticks);
			// Elapsed time is compared with the new period; elapsed 30 s with a 10 s period gives
			// 00:00:20 to 00:00:30, while a 60 s period gives 00:00:00 to 00:01:00.
			_timePeriod = _graphSetup.TimePeriod;

			if (baseDiff >= _timePeriod)
			{
				DateTime xMax = new DateTime(baseDiff.Ticks);
				TimeRange = new DateRange(xMax - _timePeriod, xMax);
			}
			else
			{
				DateTime start = new DateTime(0);
				TimeRange = new DateRange(start, start + _timePeriod);
			}
			// Passes the resulting window width to the graph data as a DateTime from tick 0.
			_XyLineGraphData.SetTimePeriod(new DateTime(TimeRange.Diff.Ticks));
		}

		/// <summary>
		/// Handle Tick events of Numeric data timer
		/// The Update Numeric data timer is invoked after some period time after the graph zoom event - and accepts the complete graph range points
		/// and update the channelGroup log viewer complete statistics.
		/// </summary>
		private void onUpdateNumericDataTimerTick(object sender, EventArgs e)
		{
			// The if covers only the try block, so the timer is stopped even when there is no
			// channel group.
			if (_channelGroup != null)
			try
			{
				foreach (WChannel channel in _channelList)
				{
					((WLogChannelGroup)(object)_channelGroup).UpdateStatisticsRegular((WLogChannel)channel, TimeRange.Min, TimeRange.Max);
				}
			}
			catch { }
			// Stopping here makes each timer start produce one statistics update.
			_updateNumericDataTimer.Stop();
		}


		private bool _isAutoRangeOn;
		public bool IsAutoRangeOn
		{
			get { return _isAutoRangeOn; }
			set
			{
				_isAutoRangeOn = value;
				AutoRangeDisplay();
				OnPropertyChanged("IsAutoRangeOn");
			}
		}
		/// <summary>
		/// Applies IsAutoRangeOn to the selected channel's axis: on lets the axis follow the data,
		/// off pins it to the configured range times the reading scaling.
		/// </summary>
		private void AutoRangeDisplay()
		{
			IChartSeriesViewModel series;
			series = this.SelectedChartSeries;

			// The range is read even when auto range is on, so a selected channel is needed.
			if (this.SelectedChannel == null) return;
			IGraphChannelSetup graphSetup = this.SelectedChannel.GraphSetup;
			double minVal = graphSetup.CurrentRange.Min;
			double maxVal = graphSetup.CurrentRange.Max;

			if (this.IsAutoRangeOn)
			{
				if (series != null)
				{		
					IAxis axis = this.yAxes.GetAxisById(series.RenderSeries.YAxisId);
					axis.AutoRange = AutoRange.Always;
				}
			}
			else
			{
				if (series != null)
				{
					IAxis axis = this.yAxes.GetAxisById(series.RenderSeries.YAxisId);
					axis.AutoRange = AutoRange.Never;
					axis.VisibleRange = new DoubleRange(minVal * this._graphReadingScaling, maxVal * this._graphReadingScaling);
				}
			}
		}
	}

/// <summary>
/// Formats x-axis values as time elapsed since tick 0.
/// </summary>
public class CustomDateTimeLabelFormatter : Abt.Controls.SciChart.Visuals.Axes.ILabelFormatter
{
	public CustomDateTimeLabelFormatter()
	{
	}

	public void Init(IAxis parentAxis)
	{

	}

	public void OnBeginAxisDraw()
	{

	}

	DateTime ZeroTime = new DateTime(0);

	public string FormatLabel(IComparable dataValue)
	{
		DateTime dateTime = (DateTime)dataValue;

		TimeSpan timeSpan = dateTime - this.ZeroTime;

		// Under one day the label is hh:mm:ss; longer spans show total hours, so 1 day 2 h 3 min 4
		// s becomes "26:03:04".
		if (timeSpan.Days == 0)
		{
			return timeSpan.ToString(@"hh\:mm\:ss");
		}
		else
		{
			return string.Format("{0}:{1:D2}:{2:D2}",
				Math.Truncate(timeSpan.TotalHours),
				timeSpan.Minutes,
				timeSpan.Seconds);
		}
	}

	/// <summary>
	/// Cursor labels use the DateTime's default, culture-dependent text rather than the
	/// elapsed-time form.
	/// </summary>
	public string FormatCursorLabel(IComparable dataValue)
	{
		DateTime longDate = (DateTime)dataValue;
		return longDate.ToString();
	}
}
}
