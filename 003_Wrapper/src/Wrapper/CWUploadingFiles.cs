using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using cliext;
using CliUtil;
using Wrapper;

namespace Wrapper
{
	public class CWUploadingFiles : IDisposable
	{
		readonly CloneableWFileInfoList m_vecFilesInfo = new CloneableWFileInfoList();

		/// <summary>
		/// Returns null rather than throwing when i is at or past the number of stored file infos.
		/// </summary>
		public WFileInfo GetFileInfo(int i)
		{
			if (i >= m_vecFilesInfo.Count)
				return null;

			WFileInfo wInfo = m_vecFilesInfo[i];

			//NOTE: The garbage collection might kill this object:
			GC.KeepAlive(this);
			
			return wInfo;
		}

		private unsafe CInstrument* m_instrument;
		private WInstrumentInfo m_instrumentInfo;

		public WInstrumentInfo GetInstrumentInfo()
		{
			return m_instrumentInfo;
		}

		/// <summary>
		/// Volatile so a flag set by AbortUploading on one thread is seen by readers on other
		/// threads.
		/// </summary>
		private volatile bool m_bAbort;

		string m_fileName;

		public void RegisterUploading(UploadingToManagedDelegate uploadingDelegate)
		{
			m_UploadingToManagedDelegate = uploadingDelegate;
		}

		public void AbortUploading()
		{
			m_bAbort = true;
		}
	
		UploadingToManagedDelegate m_UploadingToManagedDelegate;

		public void Placeholder()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The file list is released only on explicit disposal, and the finally releases it
			// even if Placeholder throws.
			if (disposing) {
				try
				{
					Placeholder();
				}
				finally
				{
					((IDisposable)m_vecFilesInfo).Dispose();
				}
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
