using System;
using boost;
using cliext;
using CliUtil;
using std;
using Wrapper;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Wrapper
{
	public class WInternalUpgrading : WUpgrading, IDisposable
	{
		private unsafe CUpgrading* m_pUpgrading;
		private readonly FileHandle m_file;

		private UpgradingHardwareInfo m_upgradingHardwareInfo;
		private UpgradingUserInfo m_upgradingUserInfo;

		private UpgradeToManagedDelegate m_UpgradeToManagedDelegate;

		void ReleaseResources()
		{
		}

		public UpgradingHardwareInfo GetUpgradingHardwareInfo()
		{
			return m_upgradingHardwareInfo;
		}

		public UpgradingUserInfo GetUpgradingUserInfo()
		{
			return m_upgradingUserInfo;
		}

		/// <summary>
		/// Native progress callback. On Completed or Aborted the file behind m_file is erased
		/// first, so it is already gone when the managed handler gets the final status.
		/// </summary>
		public unsafe void UpgradeCallback(CUpgrading.Status status, int percentDone)
		{
			if (status == CUpgrading.Status.Completed || status == CUpgrading.Status.Aborted)
			{
				helpers.EraseFile((NativeFileManager*)m_file.op_MemberSelection());
			}

			if (m_UpgradeToManagedDelegate != null)
			{
				// The native status is cast straight to UpgradingStatus, so both enums must keep
				// the same numbering.
				m_UpgradeToManagedDelegate((UpgradingStatus)status, percentDone);
			}

			//NOTE: The garbage collection might kill this object:
			GC.KeepAlive(this);
		}
	
		public void RegisterUpgrade(UpgradeToManagedDelegate upgradeDelegate)
		{
			m_UpgradeToManagedDelegate = upgradeDelegate;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// m_file is disposed in finally, so it is released even if ReleaseResources throws.
			if (disposing) {
				try
				{
					ReleaseResources();
				}
				finally
				{
					((IDisposable)m_file).Dispose();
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
