using System;
using System.IO;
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
		/// Keeps the instrument pointer without owning it; its serial number and version are copied
		/// now.
		/// </summary>
		internal unsafe CWUploadingFiles(CInstrument* instrument)
		{
			m_instrument = instrument;
			m_instrumentInfo = new WInstrumentInfo();
			m_instrumentInfo.serialNumber = new string(instrument->serialNumber);
			m_instrumentInfo.romVersion = new string(instrument->version);
		}

		/// <summary>
		/// Reads the list of the files the instrument has logged, which GetFileInfo then walks.
		/// </summary>
		public unsafe void Initialize()
		{
			m_vecFilesInfo.erase_n(0, m_vecFilesInfo.Count);
			for (int i = 0; i < m_instrument->m_fileCount; i++)
			{
				CFileInfo* native = &m_instrument->m_files[i];
				WFileInfo info = new WFileInfo();
				info.index = native->index;
				info.size = native->size;
				info.mode = new string(native->mode);
				info.units = new string(native->units);
				info.headName = new string(native->headName);
				info.headSerialNumber = new string(native->headSerialNumber);
				info.timeStep = native->timeStep;
				m_vecFilesInfo.insert_n(m_vecFilesInfo.Count, 1, info);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// True for an instrument that uploads slowly, so that the user is offered part of a file.
		/// </summary>
		public unsafe bool Slow { get { var ret = m_instrument->m_slow; GC.KeepAlive(this); return ret; } }

		/// <summary>
		/// Uploads the logged file at fileIndex into fileName: recordCount records, 0 for all, and
		/// with regularFormat every interval written in full. Progress goes to the registered
		/// delegate, and AbortUploading ends the upload. A folder that does not exist gives
		/// FILE_NAME_IS_INVALID before the instrument is asked.
		/// </summary>
		public unsafe EnumLoadFileSuccess UploadFile(string fileName, uint fileIndex, uint recordCount, bool regularFormat)
		{
			m_fileName = fileName;
			m_bAbort = false;
			if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(fileName))))
				return EnumLoadFileSuccess.FILE_NAME_IS_INVALID;
			var ret = (EnumLoadFileSuccess)m_instrument->UploadFile(fileIndex, recordCount, regularFormat, fileName, onUploadProgress);
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Tells the instrument whether to go on.
		/// </summary>
		private bool onUploadProgress(int percent)
		{
			UploadingToManagedDelegate handler = m_UploadingToManagedDelegate;
			if (handler != null)
				handler(percent);
			return !m_bAbort;
		}

		/// <summary>
		/// Deletes the file the last upload wrote into, as when the user keeps nothing of an
		/// aborted upload.
		/// </summary>
		public void RemoveUploadedFile()
		{
			File.Delete(m_fileName);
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
