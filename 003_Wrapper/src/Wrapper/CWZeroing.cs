using System;
using cliext;
using CliUtil;
using Wrapper;

namespace Wrapper
{
	public class CWZeroing
	{
		private unsafe CZeroing* m_pZeroing;

		/// <summary>
		/// indicates whether zeroing was on (before it got deactivated for a change like range)
		/// </summary>
		private bool m_wasActive;

		/// <summary>
		/// Keeps the native pointer without owning it; it must stay valid as long as this object is
		/// used.
		/// </summary>
		public unsafe CWZeroing(CZeroing* pZeroing)
		{
			m_pZeroing = pZeroing;

			m_wasActive = false;
		}

		public unsafe int GetZeroingDuration()
		{
			// Reads the duration, in seconds, from native memory on every call.
			int retVal = m_pZeroing->m_zeroCalculationDurationSecs;

			//NOTE: The garbage collection might kill this
			GC.KeepAlive(this);
			return retVal;
		}

		public unsafe void Start() { m_pZeroing->Start(); GC.KeepAlive(this); }
		public unsafe void Stop() { m_pZeroing->Stop(); GC.KeepAlive(this); }
		public unsafe void Abort() { m_pZeroing->Abort(); GC.KeepAlive(this); }

		/// <summary>
		/// Keeps the zero just measured in the head.
		/// </summary>
		public unsafe void Save() { m_pZeroing->Save(); GC.KeepAlive(this); }

		public unsafe EnumZeroingStatus GetStatus() { var ret = (EnumZeroingStatus)m_pZeroing->m_status; GC.KeepAlive(this); return ret; }
	}
}
