/*
 * Shows one channel's beam position as X, Y and size readouts. AddChannel makes the channel the
 * selected one, registers it with a PositionGraphData connector, and reads beam-track limits from
 * it. The connector's SetDataEvent calls SetData, which uses those limits to drop out-of-range
 * samples and stores the rest in PositionCurrentData. Each change to PositionCurrentData or Offset
 * raises notifications for the formatted readouts, which subtract Offset from the position.
 * Dispose unhooks the event and removes every channel before it disposes the connector and then
 * the base.
 */
using System;
using System.Collections.Generic;
using Wrapper;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace Antelope
{
	/// <summary>
	/// Holds one position sample; RadiusSize is null when the sample carries no usable size.
	/// </summary>
	public class PositionData
	{
		private double _x;
		private double _y;
		private double? _radiusSize;

		public PositionData(double x, double y, double? size)
		{
			_x = x;
			_y = y;
			_radiusSize = size;
		}

		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		public double? RadiusSize
		{
			get
			{
				return _radiusSize;
			}
			set
			{
				_radiusSize = value;
			}
		}

		/// <summary>
		/// Null radius gives null, so a radius of 1.5 gives 3.0 and no radius gives no diameter.
		/// </summary>
		public double? DiameterSize
		{
			get
			{
				return _radiusSize * 2;
			}
		}
	}

	public class GraphPositionViewModel : GraphBaseViewModel
	{
		private string _displaySuffix = "mm";
		private string _noDataString = "---";
		/// <summary>
		/// Source of samples; its SetDataEvent is wired to SetData in the constructor and unwired
		/// in Dispose.
		/// </summary>
		private PositionGraphData _cliDataConnector;
		private Color _channelColor;
		private PositionData _positionData;
		private Point _offset = new Point(0, 0);
		/// <summary>
		/// Limits copied from the selected channel's beam-track info; both stay 0 until a channel
		/// is added, so any positive X or Y clears the view before then.
		/// </summary>
		private double _scaleLabelX;
		private double _scaleLabelY;
		private bool _hasSize;
		private double _labelFontSize;
		bool _centerSelected;

		public GraphPositionViewModel(ISingleGraphSetup setup)
			: base(setup)
		{
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel ctor begin");
			_cliDataConnector = new PositionGraphData();
			_cliDataConnector.SetDataEvent += SetData;
			_positionData = null;
			_centerSelected = false;
			_labelFontSize = 20;
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel ctor end");
		}

		public override void AddChannel(WChannel channel)
		{
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel AddChannel begin " + channel.Id.Value);
			// Only possible to select one channel a time
			SelectedChannel = channel;
			base.AddChannel(channel);
			PositionChannelColor = GetChannelColor(channel);
			_cliDataConnector.AddChannel(channel);
			// Reads SelectedChannel, so it must run after SelectedChannel is assigned above; the
			// notifications that follow refresh the bindings for the new limits.
			GetBeamTrackLimits();
			OnPropertyChanged("ScaleLabelX");
			OnPropertyChanged("ScaleLabelY");
			OnPropertyChanged("HasSize");
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel AddChannel end " + channel.Id.Value);
		}

		public override void RemoveChannel(WChannel channel)
		{
			if (channel == null)
			{
				return;
			}
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel RemoveChannel begin " + channel.Id.Value);
			_cliDataConnector.RemoveChannel(channel);
			base.RemoveChannel(channel);
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel RemoveChannel end " + channel.Id.Value);
		}

		/// <summary>
		/// Unlike onDataCleared, this also drops the stored sample, so the readouts fall back to
		/// the no-data string.
		/// </summary>
		private void ClearUI()
		{
			PositionCurrentData = null;
			if (ClearDataEvent != null)
			{
				ClearDataEvent();
			}
		}

		public event Action ClearDataEvent;

		/// <summary>
		/// A sample is shown only if X and Y are present and neither is above its limit; otherwise
		/// the view is cleared.
		/// </summary>
		public void SetData(GraphData? x, GraphData? y, GraphData? size)
		{
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel SetData begin");
			if (x == null || y == null)
			{
				ClearUI();
				return;
			}
			if (x.Value.Value > _scaleLabelX || y.Value.Value > _scaleLabelY)
			{
				ClearUI();
				return;
			}
			double? sizeToUse = null;
			// Size is kept only below twice the X limit and is stored as a radius: with limit 10,
			// size 15 becomes radius 7.5 and shows as 15.00mm, while size 25 shows as no data.
			if (size != null && size.Value.Value < _scaleLabelX*2)
			{
				sizeToUse = size.Value.Value/2;
			}
			PositionCurrentData = new PositionData(x.Value.Value, y.Value.Value, sizeToUse);
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel SetData end");
		}

		public override void Dispose()
		{
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel Dispose begin");
			_cliDataConnector.SetDataEvent -= SetData;
			// Loops over a copy so the loop does not rely on _channelList staying unchanged while
			// RemoveChannel runs.
			List<WChannel> list = new List<WChannel>(_channelList);
			foreach (WChannel channel in list)
			{
				RemoveChannel(channel);
			}
			_cliDataConnector.Dispose();
			base.Dispose();
			AppTrace.Trace(Module.UI, Level.Info, "GraphPositionViewModel Dispose end");
		}

		/// <summary>
		/// Tells listeners to clear and resets the connector, but keeps the last
		/// PositionCurrentData.
		/// </summary>
		protected override void onDataCleared(WChannel channel)
		{
			if (ClearDataEvent != null)
			{
				ClearDataEvent();
			}
			_cliDataConnector.Clear();
		}

		#region Properties

		public override WChannel SelectedChannel
		{
			get
			{
				return base.SelectedChannel;
			}
			set
			{
				// Returns early on the same channel, so the base setter runs only on a real
				// change.
				if (value == SelectedChannel)
				{
					return;
				}
				base.SelectedChannel = value;
			}
		}

		public PositionData PositionCurrentData
		{
			get
			{
				return _positionData;
			}
			set
			{
				// The readout strings are computed from this field, so each one gets its own
				// change notification.
				_positionData = value;
				OnPropertyChanged("PositionCurrentData");
				OnPropertyChanged("XValue");
				OnPropertyChanged("YValue");
				OnPropertyChanged("SizeValue");
			}
		}

		public override string SelectedChannelTitle
		{
			get
			{
				if (SelectedChannel == null)
				{
					return string.Empty;
				}
				return SelectedChannel.BriefTitle + "[mm]";
			}
		}

		public string XValue
		{
			get
			{
				if (_positionData == null)
				{
					return _noDataString;
				}
				// The readout is relative to Offset: X 5.2 with offset X 1.0 shows "+4.20mm".
				return formatNumeric(_positionData.X - Offset.X);
			}
		}

		public string YValue
		{
			get
			{
				if (_positionData == null)
				{
					return _noDataString;
				}
				return formatNumeric(_positionData.Y - Offset.Y);
			}
		}

		public string SizeValue
		{
			get
			{
				if ((_positionData == null) || _positionData.RadiusSize == null)
				{
					return _noDataString;
				}
				return _positionData.DiameterSize.Value.ToString("0.00") + _displaySuffix;
			}
		}

		public Point Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
				OnPropertyChanged("XOffsetValue");
				OnPropertyChanged("YOffsetValue");
				OnPropertyChanged("XValue");
				OnPropertyChanged("YValue");
				OnPropertyChanged("Offset");
			}
		}

		public string XOffsetValue
		{
			get
			{
				return formatNumeric(Offset.X);
			}
		}

		public string YOffsetValue
		{
			get
			{
				return formatNumeric(Offset.Y);
			}
		}

		private string formatNumeric(double value)
		{
			// Positive values get "+", negative values get a minus sign, and zero has no sign:
			// -1.234 gives "−1.23mm".
			return value.ToString("+0.00;−0.00;0.00") + _displaySuffix;
		}

		public string NumericFormat
		{
			get
			{
				return "+88.88" + _displaySuffix;
			}
		}

		public string XLabel
		{
			get
			{
				return "X:";
			}
		}

		public string YLabel
		{
			get
			{
				return "Y:";
			}
		}

		public string SizeLabel
		{
			get
			{
				return "Size:";
			}
		}

		public string XOffsetLabel
		{
			get
			{
				return "X Offset:";
			}
		}

		public string YOffsetLabel
		{
			get
			{
				return "Y Offset:";
			}
		}

		public string CenterLabel
		{
			get
			{
				return "Center:";
			}
		}

		public Color PositionChannelColor
		{
			get
			{
				return _channelColor;
			}
			set
			{
				_channelColor = value;
				OnPropertyChanged("PositionChannelColor");
			}
		}

		public double ScaleLabelX
		{
			get
			{
				return _scaleLabelX;
			}
		}

		public double ScaleLabelY
		{
			get
			{
				return _scaleLabelY;
			}
		}

		public bool HasSize
		{
			get
			{
				return _hasSize;
			}
		}

		public double LabelFontSize
		{
			get
			{
				return _labelFontSize;
			}
			set
			{
				_labelFontSize = value;
				OnPropertyChanged("LabelFontSize");
			}
		}

		public bool CenterSelected
		{
			get
			{
				return _centerSelected;
			}
			set
			{
				_centerSelected = value;
				OnCenterChanged();
				OnPropertyChanged("CenterSelected");
			}
		}

		/// <summary>
		/// Turning center on copies the current position into Offset and so zeroes the X and Y
		/// readouts. With no current sample, Offset keeps its previous value. Turning center off
		/// resets Offset to the origin.
		/// </summary>
		private void OnCenterChanged()
		{
			if (CenterSelected)
			{
				if (PositionCurrentData != null)
				{
					Offset = new Point(PositionCurrentData.X, PositionCurrentData.Y);
				}
			}
			else
			{
				Offset = new Point(0,0);
			}
			if (PositionCurrentData == null)
			{
				return;
			}
			// Refresh current position
			PositionCurrentData = new PositionData(PositionCurrentData.X, PositionCurrentData.Y, PositionCurrentData.RadiusSize);
			OnPropertyChanged("PositionCurrentData");
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Needs SelectedChannel to be set, because it reads the channel without a null check.
		/// </summary>
		private void GetBeamTrackLimits()
		{
			WBeamTrackInfo info = SelectedChannel.GetBeamTrackInfo();
			_scaleLabelX = info.PosOuterDistanceX;
			_scaleLabelY = info.PosOuterDistanceY;
			_hasSize = info.HasSize;
		}
		#endregion
	}
}
