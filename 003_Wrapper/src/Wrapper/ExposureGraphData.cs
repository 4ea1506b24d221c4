/*
 * Wraps a native exposure collector and passes its graph data and its stop signal on as .NET
 * events. The constructor hands the collector two function pointers: one turns each native range
 * into a GraphData and raises SetDataEvent, the other raises StopEvent. The channel, clear and
 * stop methods forward to CSharpWrapper functions on the same collector.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CliUtil;

namespace Wrapper
{
	public class ExposureGraphData : IDisposable
	{
		private readonly CliUtil.ExposureCollectorPointer m_exposureGraphDataCollector;

		public unsafe ExposureGraphData()
		{
			m_exposureGraphDataCollector = new CliUtil.ExposureCollectorPointer();
			// The core hands over the exposure, and tells of its stop, through these.
			m_onSetData = onSetData;
			m_onStopped = raise_StopEvent;
			m_exposureGraphDataCollector.op_MemberSelection()->SetDataCallbacks(Marshal.GetFunctionPointerForDelegate(m_onSetData), Marshal.GetFunctionPointerForDelegate(m_onStopped));
		}

		/// <summary>
		/// Kept in fields so the delegates stay reachable for as long as native code holds the
		/// function pointers made from them; a collected delegate would leave those pointers
		/// invalid.
		/// </summary>
		private readonly ExposureGraphDataCallbacks.SetDataDelegate m_onSetData;
		private readonly ExposureGraphDataCallbacks.StoppedDelegate m_onStopped;

		private unsafe void onSetData(boost.NativeRange* data)
		{
			raise_SetDataEvent(GraphData.FromNative(data));
		}

		private void provideExposureGraphData()
		{
		}

		public event Action<GraphData?> SetDataEvent;

		protected void raise_SetDataEvent(GraphData? value0) {
			// Copied to a local so that a handler removed between the null check and the call
			// cannot cause a NullReferenceException.
			Action<GraphData?> handler = SetDataEvent;
			if (handler != null) handler(value0);
		}
		
		public event Action StopEvent;
		
		protected void raise_StopEvent() {
			Action handler = StopEvent;
			if (handler != null) handler();
		}

		public unsafe void AddChannel(WChannel channel)
		{
			CSharpWrapper.WAddChannel(m_exposureGraphDataCollector.op_MemberSelection(), channel.GetNative());
			// Keeps this instance reachable until the native call has returned.
			GC.KeepAlive(this);
		}

		public unsafe void RemoveChannel(WChannel channel)
		{
			CSharpWrapper.WRemoveChannel(m_exposureGraphDataCollector.op_MemberSelection(), channel.GetNative());
			GC.KeepAlive(this);
		}

		public unsafe void Clear()
		{
			CSharpWrapper.WClear(m_exposureGraphDataCollector.op_MemberSelection());
			GC.KeepAlive(this);
		}

		public unsafe void Stop()
		{
			CSharpWrapper.WStop(m_exposureGraphDataCollector.op_MemberSelection());
			GC.KeepAlive(this);
		}

		private void Stopped()
		{
			Action handler = StopEvent;
			if (handler != null) handler();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose() releases the collector; with no finalizer here, nothing
			// else does.
			if (disposing)
			{
				((IDisposable)m_exposureGraphDataCollector).Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
