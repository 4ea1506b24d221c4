/*
 * Holds the time period, display mode and freeze flag that a graph view shares with its parts.
 * Whether it is a log viewer is fixed at construction and sets which period values are allowed.
 * The DisplayMode and TimePeriod setters check the new value, store it and then raise their change
 * event.
 */
using System;
using System.Runtime.CompilerServices;
using CliUtil;

namespace Wrapper
{
	public class SharedGraphSetup
	{
		private bool m_isLogViewer;
		private bool m_isFreezeViewer;
		private GraphDisplayMode m_displayMode;
		private TimeSpan m_timePeriod;

		public SharedGraphSetup(bool isLogViewer)
		{
			// A log viewer keeps the default period of TimeSpan.Zero, which its setter also
			// accepts.
			m_isLogViewer = isLogViewer;
			// A live graph needs a period of at least a second from the start; it starts at a
			// minute.
			if (!isLogViewer)
				m_timePeriod = new TimeSpan(0, 1, 0);
		}
		
		public bool IsLogViewer
		{
			get
			{
				return m_isLogViewer;
			}
		}

		public bool IsFreezeViewer
		{
			get
			{
				return m_isFreezeViewer;
			}
			set
			{
				m_isFreezeViewer = value;
			}
		}

		public GraphDisplayMode DisplayMode
		{
			get
			{
				return m_displayMode;
			}
			set
			{
				// Rejects integers cast to GraphDisplayMode that match no named member.
				if (!Enum.IsDefined(typeof(GraphDisplayMode), value))
				{
					throw new ArgumentOutOfRangeException();
				}
				m_displayMode = value;
				Action handler = this.DisplayModeChangedEvent;
				if (handler != null)
				{
					handler();
				}
			}
		}

		protected void raise_DisplayModeChangedEvent() {
			Action handler = DisplayModeChangedEvent;
			if (handler != null) handler();
		}
		
		public event Action DisplayModeChangedEvent;
		
		public TimeSpan TimePeriod
		{
			get
			{
				return m_timePeriod;
			}
			set
			{
				// A log viewer accepts any period of zero or more. A live graph accepts 1 s up to
				// 99:59:59, so 0.5 s throws for a live graph but is stored for a log viewer.
				if (m_isLogViewer)
				{
					TimeSpan zero = new TimeSpan(0, 0, 0);
					if (value < zero)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				else
				{
					TimeSpan oneSecond = new TimeSpan(0, 0, 1);
					if (value < oneSecond)
					{
						throw new ArgumentOutOfRangeException();
					}
					TimeSpan cMax = new TimeSpan(99, 59, 59);
					if (value > cMax)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				m_timePeriod = value;
				// Raised after the store, so handlers read the new value; it fires even when the
				// value is unchanged.
				Action handler = this.TimePeriodChangedEvent;
				if (handler != null)
				{
					handler();
				}
			}
		}

		protected void raise_TimePeriodChangedEvent() {
			Action handler = TimePeriodChangedEvent;
			if (handler != null) handler();
		}
		
		public event Action TimePeriodChangedEvent;
	}
}
