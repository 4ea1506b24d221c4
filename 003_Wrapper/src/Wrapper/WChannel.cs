using System;
using System.Runtime.ExceptionServices;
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
		}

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
				return new WCalculationSettings(nativeChannel);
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
