/*
 * Owns one native file object through a pointer, lends that pointer out through the two operator
 * methods, and frees it on Dispose.
 */
using System;
using Wrapper;
using cliext;
using boost.filesystem;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace CliUtil
{
	internal partial class FileHandle : IDisposable
	{
		private unsafe NativeFile* m_native;

		public unsafe NativeFile* op_MemberSelection()
		{
			return m_native;
		}

		public static unsafe NativeFile* op_PointerDereference(FileHandle this_)
		{
			return this_.m_native;
		}

		/// <summary>
		/// Destroys the native object before its memory is returned, then nulls the pointer so a
		/// second call frees nothing twice.
		/// </summary>
		private unsafe void hth()
		{
			NativeFile* native = m_native;
			if (native != null)
			{
				Module1.DestroyNativeFile(native);
				Module1.delete((void*)native, (uint)sizeof(NativeFile));
			}
			m_native = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
				hth();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
