/*
 * Wraps native collector objects and a native time stamp in managed owners that free the native
 * memory on Dispose. Each constructor allocates raw memory through Module1 and runs the native
 * constructor in it. Release runs the native destructor, frees the memory with the same size, and
 * nulls the pointer, so a second Dispose does nothing. op_MemberSelection hands out the raw
 * pointer, which is null after Dispose.
 */
using System;
using System.Runtime.CompilerServices;

namespace CliUtil
{
	internal class NativeCollectorHandle : IDisposable
	{
		private unsafe CXyLineDataCollector* m_native;

		unsafe public NativeCollectorHandle(bool isLogViewer, bool isFreezeViewer)
		{
			// The block is sized for the native type, and the pointer returned by the native
			// constructor is the one kept.
			this.m_native = Module1.ConstructXyLineDataCollector((CXyLineDataCollector*)Module1.@new((uint)sizeof(CXyLineDataCollector)), isLogViewer, isFreezeViewer);
		}

		unsafe private void ReleaseNative()
		{
			CXyLineDataCollector* native = this.m_native;
			if (native != null)
			{
				Module1.DestroyXyLineDataCollector(native);
				Module1.delete((void*)native, (uint)sizeof(CXyLineDataCollector));
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public CXyLineDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		public void Dispose()
		{
			this.ReleaseNative();
			GC.SuppressFinalize(this);
			// KeepAlive keeps this object reachable until the native release has finished.
			GC.KeepAlive(this);
		}
	}

	internal class ExposureCollectorPointer : IDisposable
	{
		private unsafe CExposureDataCollector* m_native;

		unsafe public ExposureCollectorPointer()
		{
			this.m_native = Module1.ConstructExposureDataCollector((CExposureDataCollector*)Module1.@new((uint)sizeof(CExposureDataCollector)));
		}

		unsafe private void ReleaseNative()
		{
			CExposureDataCollector* native = this.m_native;
			if (native != null)
			{
				Module1.DestroyExposureDataCollector(native);
				Module1.delete((void*)native, (uint)sizeof(CExposureDataCollector));
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public CExposureDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		public void Dispose()
		{
			this.ReleaseNative();
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Owns the native time stamp up to which a response has processed data.
	/// </summary>
	internal class NativeTimeStamp : IDisposable
	{
		private unsafe long* m_native;

		public unsafe NativeTimeStamp()
		{
			// Eight bytes hold one 64-bit time stamp.
			m_native = (long*)Module1.@new(8u);
		}

		public unsafe void Dispose()
		{
			if (m_native != null)
				Module1.delete(m_native, 8u);
			m_native = null;
			GC.SuppressFinalize(this);
		}
	}
}
