/*
 * Base view model for a chart page. It keeps the list of channels shown on the graph and
 * subscribes to each channel's data-cleared, calculation, limit and pass/fail events. It also
 * exposes the selected channel's title, color, axis limits, units and pass/fail lines as bindable
 * properties. Setters that write into a channel's graph setup can be rejected; they then post a
 * deferred PropertyChanged so bindings re-read the value actually stored. Several hooks
 * (AddChannels, SetZeroTime, onDataCleared and others) are empty here and virtual. GraphGrid lays
 * out its children in a grid whose column count depends on how many children there are.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Wrapper;

namespace Antelope
{
   /// <summary>
   /// Base class for graph view models
   /// </summary>
   public class GraphBaseViewModel : ViewModelBase, IPageViewModel
   {
      /// <summary>
      /// Exposed through SeriesViewModels; replacing the whole collection through that setter
      /// raises a change notification, while adding items relies on the collection's own events.
      /// </summary>
      protected ObservableCollection<IChartSeriesViewModel> _seriesViewModels = new ObservableCollection<IChartSeriesViewModel>();
      protected List<WChannel> _channelList = new List<WChannel>();
      /// <summary>
      /// SelectedChartSeries looks up the selected channel in this map and returns null when there
      /// is no entry.
      /// </summary>
      protected Dictionary<WChannel, IChartSeriesViewModel> _channelSeriesViewModels = new Dictionary<WChannel, IChartSeriesViewModel>();
      protected DateRange _timeRange;
      /// <summary>
      /// Multiplier between channel values and plotted values: the Scaled properties multiply by it
      /// and ChannelLabelFormatter divides by it. For example, with 1000 a limit range of 0..2 is
      /// plotted as 0..2000.
      /// </summary>
      protected double _graphReadingScaling;
      protected ISingleGraphSetup _graphSetup { get; private set; }
      /// <summary>
      /// Invoked with the current graph type when CurrentGraphType is set to null, which is the
      /// extra apply-to-all entry in AvailableGraphTypes.
      /// </summary>
      public Action<GraphType> ApplyToAllEvent;

      //clean up handlers associated with a channel.
      protected Dictionary<WChannel, List<Action>> _cleanupHandlers = new Dictionary<WChannel, List<Action>>();

      /// <summary>
      /// Uses a reading scaling of 1, so plotted values equal channel values.
      /// </summary>
      public GraphBaseViewModel(ISingleGraphSetup setup)
         : this(setup, 1)
      {
      }
      /// <summary>
      /// The two setup subscriptions made here are removed in Dispose. The units refresh runs
      /// before any channel is selected, so it sets the units list to null and raises the unit
      /// notifications.
      /// </summary>
      public GraphBaseViewModel(ISingleGraphSetup setup, double graphReadingScaling)
      {
         _graphSetup = setup;
         _graphReadingScaling = graphReadingScaling;
         _graphSetup.AvailableGraphTypesChangedEvent += onAvailableGraphTypesChanged;
         _graphSetup.CanApplyToAllChangedEvent += onCanApplyToAllChanged;

         updateSelectedChannelUnits();
      }
      public override void Dispose()
      {
         _graphSetup.AvailableGraphTypesChangedEvent -= onAvailableGraphTypesChanged;
         _graphSetup.CanApplyToAllChangedEvent -= onCanApplyToAllChanged;
         base.Dispose();
      }

      public virtual string Name
      {
         // Throws NotImplementedException unless a derived class overrides it.
         get { throw new NotImplementedException(); }
      }
      #region General Data

      public ObservableCollection<IChartSeriesViewModel> SeriesViewModels
      {
         get { return _seriesViewModels; }
         set
         {
            _seriesViewModels = value;
            OnPropertyChanged("SeriesViewModels");
         }
      }
      protected IChartSeriesViewModel SelectedChartSeries
      {
         get
         {
            if (_selectedChannel != null)
            {
               IChartSeriesViewModel vm;
               if (_channelSeriesViewModels.TryGetValue(_selectedChannel, out vm))
               {
                  return vm;
               }
            }
            return null;
         }
      }

      public virtual void SetZeroTime(DateTime zeroTime)
      {
      }
      public virtual void SetMaxTime(DateTime maxTime)
      {
      }
      public virtual void AddChannels(IEnumerable<WChannel> channels)
      {
      }
      /// <summary>
      /// Each handler is kept in a local delegate so that the cleanup action can unsubscribe that
      /// same instance later. Adding a channel that is already registered throws at the dictionary
      /// Add, after the channel has already been appended to _channelList.
      /// </summary>
      public virtual void AddChannel(WChannel channel)
      {
         _channelList.Add(channel);

         var cleanupTasks = new List<Action>();
         _cleanupHandlers.Add(channel, cleanupTasks);

         Action dataClearedDelegate = () => onDataCleared(channel);
         channel.DataClearedEvent += dataClearedDelegate;
         cleanupTasks.Add(() => channel.DataClearedEvent -= dataClearedDelegate);

         Action calculationsChangedDelegate = () => onCalculationsChanged(channel);
         channel.CalculationChangedEvent += calculationsChangedDelegate;
         cleanupTasks.Add(() => channel.CalculationChangedEvent -= calculationsChangedDelegate);

         Action graphLimitsChangedDelegate = () => onGraphChannelLimitsChanged(channel);
         channel.GraphSetup.LimitsChangedEvent += graphLimitsChangedDelegate;
         cleanupTasks.Add(() => channel.GraphSetup.LimitsChangedEvent -= graphLimitsChangedDelegate);

         Action passFailChangedDelegate = () => onPassFailChanged();
         channel.GraphSetup.PassFailChangedEvent += passFailChangedDelegate;
         cleanupTasks.Add(() => channel.GraphSetup.PassFailChangedEvent -= passFailChangedDelegate);

      }
      /// <summary>
      /// Runs every unsubscribe action stored by AddChannel, then forgets the channel. The
      /// dictionary indexer throws KeyNotFoundException for a channel that was never added.
      /// </summary>
      public virtual void RemoveChannel(WChannel channel)
      {
         foreach (var task in _cleanupHandlers[channel])
         {
            task.Invoke();
         }
         _cleanupHandlers.Remove(channel);
         _channelList.Remove(channel);
      }
      /// <summary>
      /// Ignores null and any channel not added through AddChannel. Assigning SelectedChannel
      /// directly skips both checks.
      /// </summary>
      public virtual void SelectChannel(WChannel channel)
      {
         if (channel == null)
         {
            return;
         }
         var index = _channelList.IndexOf(channel);
         if (index < 0)
         {
            return;
         }
         SelectedChannel = channel;
      }
      WChannel _selectedChannel;
      public virtual WChannel SelectedChannel
      {
         get
         {
            return _selectedChannel;
         }
         // There is no equality check, so assigning the same channel again still raises the color
         // notification and the full limits refresh.
         set
         {
            _selectedChannel = value;
            OnPropertyChanged("SelectedChannelColor");
            OnSelectedChannelLimitsChanged();
         }
      }
      /// <summary>
      /// Besides the limit notifications, this rebuilds the units list and runs onPassFailChanged,
      /// which can push pass/fail limits to the channel's TTL operation.
      /// </summary>
      public virtual void OnSelectedChannelLimitsChanged()
      {
         OnPropertyChanged("SelectedChannelTitle");
         OnPropertyChanged("SelectedChannelLimits");
         OnPropertyChanged("SelectedChannelLimitsScaled");
         OnPropertyChanged("SelectedChannelLimitsDisplayMin");
         OnPropertyChanged("SelectedChannelLimitsDisplayMax");
         OnPropertyChanged("SelectedChannelCurrentUnitRange");
         OnPropertyChanged("SelectedChannelMinimumViewSize");
         updateSelectedChannelUnits();
         onPassFailChanged();
      }

      public virtual string SelectedChannelTitle
      {
         // Returns a single space rather than an empty string when nothing is selected.
         get { return _selectedChannel != null ? GetChannelTitle(_selectedChannel) : " "; }
      }

      public Brush SelectedChannelColor
      {
         get { return _selectedChannel != null ? new SolidColorBrush(GetChannelColor(_selectedChannel)) : Brushes.Black; }
      }

      public IGraphChannelSetup.Range SelectedChannelLimits
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.CurrentRange : new IGraphChannelSetup.Range(); }
         // When TrySetCurrentRange refuses the value, a notification is posted through the
         // dispatcher so that it runs after this setter returns and the binding reads back the
         // unchanged range. With no selection the value is dropped silently.
         set
         {
            if (SelectedChannel != null && !SelectedChannel.GraphSetup.TrySetCurrentRange(value))
            {
               System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
               {
                  OnPropertyChanged("SelectedChannelLimits");
               }));
               return;            
            }
         }
      }
      public IGraphChannelSetup.Range SelectedChannelLimitsScaled
      {
         get
         {
            return SelectedChannelLimits * _graphReadingScaling;
         }
      }

      public string SelectedChannelLimitsDisplayMin
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.FormatValueForDisplay(SelectedChannel.GraphSetup.CurrentRange.Min) : ""; }
         // The typed text is in the current display unit, so it is divided by that unit's
         // DisplayScaling to get the stored value. For example, scaling 1000 and text "5" give a
         // new minimum of 0.005, with the maximum kept. The deferred notification is posted even
         // when parsing or the range update fails, so the box shows the formatted stored value.
         set
         {
            if (SelectedChannel != null)
            {
               double minDisplayValue;
               if (Double.TryParse(value, out minDisplayValue))
               {
                  var gds = SelectedChannel.GraphSetup;
                  var currentUnit = gds.Units[gds.CurrentUnitIndex];
                  var minValue = minDisplayValue / currentUnit.DisplayScaling;
                  gds.TrySetCurrentRange(new IGraphChannelSetup.Range(minValue, gds.CurrentRange.Max));               
               }
               System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
               {
                  OnPropertyChanged("SelectedChannelLimitsDisplayMin");
               }));
            }
         }
      }
      public string SelectedChannelLimitsDisplayMax
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.FormatValueForDisplay(SelectedChannel.GraphSetup.CurrentRange.Max) : ""; }
         // Mirror of the minimum setter: the parsed text is divided by the current unit's
         // DisplayScaling and replaces only Max, followed by a deferred re-read.
         set
         {
            if (SelectedChannel != null)
            {
               double maxDisplayValue;
               if (Double.TryParse(value, out maxDisplayValue))
               {
                  var gds = SelectedChannel.GraphSetup;
                  var currentUnit = gds.Units[gds.CurrentUnitIndex];
                  var maxValue = maxDisplayValue / currentUnit.DisplayScaling;
                  gds.TrySetCurrentRange(new IGraphChannelSetup.Range(gds.CurrentRange.Min, maxValue));               
               }
               System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
               {
                  OnPropertyChanged("SelectedChannelLimitsDisplayMax");
               }));
            }
         }
      }

      public bool SelectedChannelPassFailMode
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.PassFailMode : false; }
      }
      /// <summary>
      /// With no selection the limit is NaN, and NaN times any scaling stays NaN, so
      /// HidePassFailLowerLimit returns true.
      /// </summary>
      public virtual double SelectedChannelPassFailLowerLimitScaled
      {
         get { return SelectedChannelPassFailLowerLimit * _graphReadingScaling; }
      }
      public virtual double SelectedChannelPassFailUpperLimitScaled
      {
         get { return SelectedChannelPassFailUpperLimit * _graphReadingScaling; }
      }
      public double SelectedChannelPassFailLowerLimit
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.PassFailRange.Min : Double.NaN; }
      }
      public double SelectedChannelPassFailUpperLimit
      {
         get { return SelectedChannel != null ? SelectedChannel.GraphSetup.PassFailRange.Max : Double.NaN; }
      }
      public virtual bool HidePassFail
      {
         get { return ! SelectedChannelPassFailMode; }
      }
      /// <summary>
      /// A NaN limit hides its line even when pass/fail mode is on; otherwise visibility follows
      /// HidePassFail.
      /// </summary>
      public bool HidePassFailLowerLimit
      {
         get
         {
            if (Double.IsNaN(SelectedChannelPassFailLowerLimitScaled))
            {
               return true;
            }
            return HidePassFail;
         }
      }
      public bool HidePassFailUpperLimit
      {
         get
         {
            if (Double.IsNaN(SelectedChannelPassFailUpperLimitScaled))
            {
               return true;
            }
            return HidePassFail;
         }
      }

      IList<string> _selectedChannelUnits;
      bool _updatingSelectedChannelUnits;
      /// <summary>
      /// While the flag is set, SelectedChannelCurrentUnit reads as null and ignores writes. Any
      /// binding reaction to the SelectedChannelUnits notification therefore cannot change
      /// CurrentUnitIndex. The current unit is announced only after the flag is cleared, so its
      /// getter returns the real symbol.
      /// </summary>
      void updateSelectedChannelUnits()
      {
         _updatingSelectedChannelUnits = true;
            
         if (SelectedChannel != null)
         {
            _selectedChannelUnits = SelectedChannel.GraphSetup.Units.Select(u => u.Symbol).ToList();
         }
         else
         {
            _selectedChannelUnits = null;
         }
         OnPropertyChanged("SelectedChannelUnits");

         _updatingSelectedChannelUnits = false;

         OnPropertyChanged("SelectedChannelCurrentUnit");
      }
      public IList<string> SelectedChannelUnits
      {
         get { return _selectedChannelUnits; }
      }
      public string SelectedChannelCurrentUnit
      {
         // The symbol list is built from Units in the same order, so CurrentUnitIndex indexes both
         // alike.
         get { return SelectedChannel == null || _updatingSelectedChannelUnits? null : _selectedChannelUnits[SelectedChannel.GraphSetup.CurrentUnitIndex]; }
         set
         {
            if (!_updatingSelectedChannelUnits && SelectedChannel != null && value != null)
            {
               SelectedChannel.GraphSetup.CurrentUnitIndex = _selectedChannelUnits.IndexOf(value);
            }
         }
      }
      /// <summary>
      /// Converts DisplayUnitRange by the current unit's scaling. For example, 0..10 with
      /// DisplayScaling 1000 becomes 0..0.01.
      /// </summary>
      public IGraphChannelSetup.Range SelectedChannelCurrentUnitRange
      {
         get
         {
            if (SelectedChannel == null)
            {
               return new IGraphChannelSetup.Range();
            }
            var gds = SelectedChannel.GraphSetup;
            var range = gds.DisplayUnitRange;
            var currentUnit = gds.Units[gds.CurrentUnitIndex];
            range.Min /= currentUnit.DisplayScaling;
            range.Max /= currentUnit.DisplayScaling;
            return range;
         }
      }
      /// <summary>
      /// One step of the current display unit, expressed in stored units. For example,
      /// DisplayScaling 1000 gives 0.001; with no selection it is 0.
      /// </summary>
      public double SelectedChannelMinimumViewSize
      {
         get
         {
            if (SelectedChannel == null)
            {
               return 0;
            }
            var gds = SelectedChannel.GraphSetup;
            return 1 / gds.Units[gds.CurrentUnitIndex].DisplayScaling;
         }
      }

      public virtual DateRange TimeRange
      {
         get { return _timeRange; }
         set
         {
            // object.Equals also handles null on either side, so notifications fire only on a real
            // change.
            if (object.Equals(_timeRange, value))
            {
               return;
            }
            _timeRange = value;
            OnPropertyChanged("TimeRange");
         }
      }

      /// <summary>
      /// A new list is built on each read. A GraphTypeUi wrapping null is appended when
      /// CanApplyToAll is true, and CurrentGraphType treats that entry as apply-to-all.
      /// </summary>
      public List<GraphTypeUi> AvailableGraphTypes
      {
         get
         {
            var result = new List<GraphTypeUi>();
            foreach (var type in _graphSetup.AvailableGraphTypes)
            {
               result.Add(new GraphTypeUi(type));
            }
            if (_graphSetup.CanApplyToAll)
            {
               result.Add(new GraphTypeUi(null));
            }
            return result;
         }
      }
      void onAvailableGraphTypesChanged()
      {
         OnPropertyChanged("AvailableGraphTypes");
         OnPropertyChanged("CurrentGraphType");
      }
      void onCanApplyToAllChanged()
      {
         OnPropertyChanged("AvailableGraphTypes");
      }
      public void RestoreCurrentGraphType()
      {
         OnPropertyChanged("CurrentGraphType");
      }
      /// <summary>
      /// Typed as object so that the null apply-to-all entry can be bound. A non-null value is cast
      /// to GraphType and stored. Null leaves the type unchanged, raises ApplyToAllEvent and posts
      /// a notification so the selector returns to the actual type.
      /// </summary>
      public object CurrentGraphType
      {
         get
         {
            return _graphSetup.Type;
         }
         set
         {
            if (value != null)
            {
               _graphSetup.Type = (GraphType)value;
               return;
            }
            if (ApplyToAllEvent != null)
            {
               ApplyToAllEvent(_graphSetup.Type);
            }
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
            {
               OnPropertyChanged("CurrentGraphType"); //in case we rejected the change
            }));
         }
      }

      #endregion

      #region Event Handlers
      protected virtual void onDataCleared(WChannel channel)
      {
      }
      /// <summary>
      /// The title is rebuilt from BriefTitle and unit symbol, and only the selected channel's
      /// title is shown, so other channels need no notification.
      /// </summary>
      protected virtual void onCalculationsChanged(WChannel channel)
      {
         if (channel == SelectedChannel)
         {
            OnPropertyChanged("SelectedChannelTitle");
         }
      }
      protected virtual void onGraphChannelLimitsChanged(WChannel channel)
      {
      }
      /// <summary>
      /// Refreshes the pass/fail line properties and then, for a selected channel with a
      /// PassFailTtl operation in pass/fail mode, sends both limits back through
      /// UnapplyCalculations before setting them.
      /// </summary>
      protected virtual void onPassFailChanged()
      {
         OnPropertyChanged("SelectedChannelPassFailLowerLimitScaled");
         OnPropertyChanged("SelectedChannelPassFailUpperLimitScaled");
         OnPropertyChanged("HidePassFail");
         OnPropertyChanged("HidePassFailLowerLimit");
         OnPropertyChanged("HidePassFailUpperLimit");

         if (_selectedChannel != null && _selectedChannel.Operations != null && _selectedChannel.Operations.PassFailTtl != null)
         {
            //this breaks encapsulation and is hacky. Unavoidable with current architecture.
            if (_selectedChannel.GraphSetup.PassFailMode)
            {
               // Both limits must be numbers; if either is NaN the TTL output is left as it was.
               if (!Double.IsNaN(_selectedChannel.GraphSetup.PassFailRange.Min) && !Double.IsNaN(_selectedChannel.GraphSetup.PassFailRange.Max))
               {
                  _selectedChannel.Operations.PassFailTtl.Set(_selectedChannel.CalculationSettings.UnapplyCalculations(_selectedChannel.GraphSetup.PassFailRange.Min), _selectedChannel.CalculationSettings.UnapplyCalculations(_selectedChannel.GraphSetup.PassFailRange.Max));
               }
            }
         }
      }
      #endregion

      #region Utilities
      /// <summary>
      /// For example, a BriefTitle of "Temp" with a unit symbol of "V" gives "Temp [V]".
      /// </summary>
      protected string GetChannelTitle(WChannel channel)
      {
         string unitSymbol = channel.GraphSetup.Units[channel.GraphSetup.CurrentUnitIndex].Symbol;
         return channel.BriefTitle + " [" + unitSymbol + "]";
      }
      /// <summary>
      /// Only the red, green and blue components are copied, so the result is always fully opaque.
      /// </summary>
      protected Color GetChannelColor(WChannel channel)
      {
         var color = channel.Color;
         return Color.FromRgb(color.r, color.g, color.b);
      }
      #endregion

      /// <summary>
      /// Axis label formatter that undoes the graph reading scaling before applying the channel's
      /// own display formatting. For example, with scaling 1000 a plotted value of 2500 is
      /// formatted as 2.5. Unboxing to double throws InvalidCastException if the axis supplies
      /// values of another type.
      /// </summary>
      public class ChannelLabelFormatter : ILabelFormatter
      {
         double _graphReadingScaling;

         public ChannelLabelFormatter(WChannel channel)
            : this(channel, 1)
         {
         }
         public ChannelLabelFormatter(WChannel channel, double graphScaling)
         {
            Channel = channel;
            _graphReadingScaling = graphScaling;
         }

         #region ILabelFormatter Members
         public WChannel Channel { get; set; }

         /// <summary>
         /// Init and OnBeginAxisDraw have no work here; labels depend only on the channel and the
         /// scaling.
         /// </summary>
         public void Init(IAxis parentAxis)
         {
         }

         public void OnBeginAxisDraw()
         {
         }

         public string FormatLabel(IComparable dataValue)
         {
            return Channel.GraphSetup.FormatValueForDisplay(((double) dataValue) / _graphReadingScaling);
         }

         public string FormatCursorLabel(IComparable dataValue)
         {
            return Channel.GraphSetup.FormatValueForDisplay(((double) dataValue) / _graphReadingScaling);
         }
         #endregion
      }

      /// <summary>
      /// A plain flag with change notification, set from outside and independent of
      /// SelectedChannel.
      /// </summary>
      public bool IsSelectedChannel
      {
         get { return _isSelectedChannel; }
         set
         {
            _isSelectedChannel = value;
            OnPropertyChanged("IsSelectedChannel");
          }
      }
      
      private bool _isSelectedChannel;

      /// <summary>
      /// Does nothing unless the setup is a log viewer. It then recomputes statistics for every
      /// channel over the whole time span, DateTime.MinValue to DateTime.MaxValue. Any exception,
      /// including a failed cast of the group or a channel, is swallowed and stops the loop.
      /// </summary>
      public void ResetStatisticscData(WChannelGroup logChannelGroup)
      {
          if (!_graphSetup.IsLogViewer)
              return;

          try
          {
              foreach (var ch in _channelList)
              {
                  ((WLogChannelGroup)logChannelGroup).UpdateStatisticsRegular((WLogChannel)ch, DateTime.MinValue, DateTime.MaxValue);
              }
          }
          catch { }
      }

   }

   /// <summary>
   /// Chooses columns from the child count: 1 gives 1 column, 2 to 4 give 2, 5 or 6 give 3, and any
   /// other count gives 4. For example, 7 children use 4 columns.
   /// </summary>
   public class GraphGrid : System.Windows.Controls.Primitives.UniformGrid
   {
      protected override Size ArrangeOverride(Size arrangeSize)
      {
         var childCount = InternalChildren.Count;
         switch (childCount)
         {
            case 1:
               Columns = 1;
               break;
            case 2:
            case 3:
            case 4:
               Columns = 2;
               break;
            case 5:
            case 6:
               Columns = 3;
               break;
            default:
               Columns = 4;
               break;
         }
         // Integer ceiling of count divided by columns. For example, 7 children on 4 columns give
         // (6 / 4) + 1 = 2 rows; with 0 children, -1 / 4 truncates to 0, so there is 1 row.
         Rows = ((childCount - 1) / Columns) + 1;

         return base.ArrangeOverride(arrangeSize);
      }
   }
}
