/*
 * Owns one native CMeasuringMain: the constructor allocates and constructs it, op_MemberSelection
 * hands the raw pointer to callers, and Dispose destroys and frees it with the same size it was
 * allocated with.
 */
using System;
using System.Runtime.ExceptionServices;

namespace CliUtil
{
	/// <summary>
	/// Aide au maintient à jour du membre CMeasuringmain
	/// </summary>
    internal unsafe class MeasuringMainHandle : IDisposable
    {
	// internal data
		private CMeasuringMain* m_native;

	// construction/destruction
		public MeasuringMainHandle()
		{
			m_native = Module1.ConstructMeasuringMain((CMeasuringMain*)Module1.@new(360u));
		}

		private void ReleaseNative()
		{
			CMeasuringMain* native = m_native;
			if (native != null)
			{
				Module1.DestroyMeasuringMain(native);
				Module1.delete(native, 360u);
			}
			// Nulling the field makes a second Dispose skip the native release instead of
			// destroying and freeing the object twice.
			m_native = null;
		}

		public CMeasuringMain* op_MemberSelection()
		{
			return m_native;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
