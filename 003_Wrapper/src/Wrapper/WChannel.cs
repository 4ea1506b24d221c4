using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CliUtil;

namespace Wrapper
{
	public class WChannel : IDisposable
	{
		private protected unsafe CChannel* nativeChannel;
		private protected GraphChannelSetup m_graphSetup;

		private protected unsafe WChannel(CChannel* channel, GraphChannelSetup graphSetup)
		{
			nativeChannel = channel;
			m_graphSetup = graphSetup;
			m_timeStamper = new CliUtil.NativeTimeStamper();
			// The core tells the channel of new readings and of cleared data through these.
			m_onNewData = onNewData;
			m_onDataCleared = onDataCleared;
			channel->SetDataCallbacks(Marshal.GetFunctionPointerForDelegate(m_onNewData), Marshal.GetFunctionPointerForDelegate(m_onDataCleared));
		}

		private readonly Action m_onNewData, m_onDataCleared;

		public unsafe ChannelId Id {
			get {
				ChannelId id = new ChannelId(nativeChannel->GetId().value);
				GC.KeepAlive(this);
				return id;
			}
		}

		/// <summary>
		/// Name of the head the channel reads; a channel with no head of its own has none.
		/// </summary>
		public virtual string HeadName {
			get { return null; }
		}

		/// <summary>
		/// The channel's letter in its group, e.g. "A".
		/// </summary>
		public unsafe string Name {
			get {
				string name = new string(nativeChannel->m_name);
				GC.KeepAlive(this);
				return name;
			}
		}

		/// <summary>
		/// The name, and the head's name where the channel has one, e.g. "A:Probe".
		/// </summary>
		public string BriefTitle {
			get { return HeadName == null ? Name : Name + ":" + HeadName; }
		}

		public unsafe WMeasurementMode MeasurementMode {
			get {
				WMeasurementMode mode = (WMeasurementMode)nativeChannel->m_mode;
				GC.KeepAlive(this);
				return mode;
			}
		}

		/// <summary>
		/// Units of the readings with no SI prefix, e.g. "W".
		/// </summary>
		public unsafe string UnitsSuffix {
			get {
				string units = new string(nativeChannel->m_units);
				GC.KeepAlive(this);
				return units;
			}
		}

		/// <summary>
		/// False while the pulses come too seldom for their rate to be measured.
		/// </summary>
		public unsafe bool IsValidFrequency {
			get {
				bool valid = nativeChannel->m_validFrequency;
				GC.KeepAlive(this);
				return valid;
			}
		}

		/// <summary>
		/// The last reading as the numeric display shows it; Empty before the first reading.
		/// </summary>
		public unsafe WNumericData NumericResult {
			get {
				GraphData last = new GraphData((GraphDataStatus)nativeChannel->m_lastStatus, nativeChannel->m_lastValue, new DateTime(0));
				bool hasReading = nativeChannel->m_hasReading;
				GC.KeepAlive(this);
				return hasReading ? BuildNumericResult(last) : WNumericData.Empty;
			}
		}

		/// <summary>
		/// A missing or failed reading has no text. One over the range is flagged WayOver;
		/// otherwise, in pass/fail mode, one outside the pass/fail range is flagged under or over.
		/// </summary>
		public WNumericData BuildNumericResult(GraphData data)
		{
			WNumericData result = WNumericData.Empty;
			if (data.Status == GraphDataStatus.missing || data.Status == GraphDataStatus.error)
				return result;
			result.numericStr = CalculationSettings.FormatNumber(data.Value, UnitsSuffix, string.Empty);
			if (data.Status == GraphDataStatus.over || data.Status == GraphDataStatus.wayover)
				result.flag = NumericFlags.WayOver;
			else if (m_graphSetup.PassFailMode && data.Value < m_graphSetup.PassFailRange.Min)
				result.flag = NumericFlags.PassFailUnder;
			else if (m_graphSetup.PassFailMode && data.Value > m_graphSetup.PassFailRange.Max)
				result.flag = NumericFlags.PassFailOver;
			return result;
		}

		/// <summary>
		/// Text as wide as the widest reading the numeric display shows, to size it by.
		/// </summary>
		public string NumericFormat {
			get { return CalculationSettings.FormatNumber(-888.888, UnitsSuffix, string.Empty); }
		}

		/// <summary>
		/// The statistics the core keeps for the channel, as text: counts as whole numbers, the
		/// pulse rate in Hz, the others in the channel's units.
		/// </summary>
		public unsafe IList<WStatisticsItem> StatisticsResults {
			get {
				List<WStatisticsItem> items = new List<WStatisticsItem>();
				WCalculationSettings format = CalculationSettings;
				for (int i = 0; i < nativeChannel->m_statisticCount; i++) {
					WStatisticsItem item = new WStatisticsItem { statisticsId = (WStatistics)nativeChannel->m_statisticIds[i] };
					double value = nativeChannel->m_statistics[i];
					if (item.statisticsId == WStatistics.Overrange || item.statisticsId == WStatistics.TotalPulses || item.statisticsId == WStatistics.MissingPulses)
						item.Data = value.ToString("0", CultureInfo.CurrentCulture);
					else
						item.Data = format.FormatNumber(value, item.statisticsId == WStatistics.Frequency ? "Hz" : UnitsSuffix, string.Empty);
					items.Add(item);
				}
				GC.KeepAlive(this);
				return items;
			}
		}

		/// <summary>
		/// Times of the first and last readings; false, with both at tick zero, while there are
		/// none.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetMinMaxTimestamps(out DateTime minTime, out DateTime maxTime) {
			bool hasTimestamps = nativeChannel->m_hasTimestamps;
			minTime = new DateTime(hasTimestamps ? nativeChannel->m_minTime : 0);
			maxTime = new DateTime(hasTimestamps ? nativeChannel->m_maxTime : 0);
			GC.KeepAlive(this);
			return hasTimestamps;
		}
		
		public unsafe CChannel* GetNative() {
			return nativeChannel;
		}

		/// <summary>
		/// KeepAlive holds this wrapper reachable until the native call returns, so it cannot be
		/// collected while its pointer is in use.
		/// </summary>
		public virtual unsafe bool CanLog {
			get { 
				bool ans = CSharpWrapper.WCanLog(nativeChannel); 
				GC.KeepAlive(this);
				return ans;
			}
		}

		protected void raise_CanLogChangedEvent() {
			// Copied to a local so that a handler removed between the null check and the call
			// cannot cause a null call.
			Action handler = CanLogChangedEvent;
			if (handler != null) handler();
		}

		public event Action CanLogChangedEvent;  
		
		public unsafe RGBColor Color {
			get { 
				RGBColor rGBColor = new RGBColor(CSharpWrapper.WGetColor(nativeChannel));
				RGBColor ans = rGBColor;
				GC.KeepAlive(this);
				return ans; 
			}
			set { 
				CSharpWrapper.WSetColor(nativeChannel, value.ToColorRef());
				GC.KeepAlive(this);
			}
		}

		private protected bool m_isFreeze = false;

		/// <summary>
		/// Stored only in managed memory and never passed to the native channel here.
		/// </summary>
		public bool IsFreeze {
			get { return m_isFreeze; }
			set { m_isFreeze = value; }
		}

		private readonly CliUtil.NativeTimeStamper m_timeStamper;

		/// <summary>
		/// The base class returns null, so callers must check before use.
		/// </summary>
		public virtual WChannelOperations Operations
		{
			get
			{
				return null;
			}
		}

		protected void raise_NewDataEvent() {
			Action handler = NewDataEvent;
			if (handler != null) handler();
		}

		public event Action NewDataEvent;
		
		protected void raise_DataClearedEvent() {
			Action handler = DataClearedEvent;
			if (handler != null) handler();
		}

		public event Action DataClearedEvent;
		private protected virtual void onCalculationChanged()
		{
			Action handler = CalculationChangedEvent;
			if (handler != null) handler();
		}
		
		protected void raise_CalculationChangedEvent() {
			Action handler = CalculationChangedEvent;
			if (handler != null) handler();
		}

		public event Action CalculationChangedEvent;
		
		private void onNewData()
		{
			Action handler = NewDataEvent;
			if (handler != null) handler();
		}	

		private void onDataCleared()
		{
			Action handler = DataClearedEvent;
			if (handler != null) handler();
		}

		/// <summary>
		/// Each read creates a new settings wrapper over the same native pointer.
		/// </summary>
		public unsafe WCalculationSettings CalculationSettings 
		{ 
			get 
			{	
				return new WCalculationSettings(nativeChannel) { m_changed = onCalculationChanged };
			} 
		}

		public virtual WBeamTrackInfo GetBeamTrackInfo()
		{
			return null;
		}

		public IGraphChannelSetup GraphSetup
		{
			get
			{
				return m_graphSetup;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// Only the time stamper is released; nativeChannel is not freed here.
			if (disposing)
			{
				((IDisposable)m_timeStamper).Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public void Placeholder()
		{
		}
	}
}
