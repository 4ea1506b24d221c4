/*
 * Wraps a native upgrade object. Construction copies its hardware and user details into two plain
 * records, Start hands the native side a callback, and UpgradeCallback relays each status and
 * percentage to the delegate set by RegisterUpgrade. On Completed or Aborted the callback first
 * erases the file held through the FileHandle, which Dispose later frees.
 */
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
		/// <summary>
		/// Owned by this object, unlike m_pUpgrading, and disposed even if ReleaseResources throws.
		/// </summary>
		private readonly FileHandle m_file;

		private UpgradingHardwareInfo m_upgradingHardwareInfo;
		private UpgradingUserInfo m_upgradingUserInfo;

		private UpgradeToManagedDelegate m_UpgradeToManagedDelegate;
		private UpgradeToNativeDelegate m_UpgradeToNativeDelegate;

		/// <summary>
		/// Keeps the native pointer without owning it and copies what it tells of the hardware and
		/// of the files that fit it.
		/// </summary>
		internal unsafe WInternalUpgrading(CUpgrading* pUpgrading)
		{
			m_pUpgrading = pUpgrading;
			m_file = new FileHandle();
			m_upgradingHardwareInfo = new UpgradingHardwareInfo();
			m_upgradingHardwareInfo.caption = new string(pUpgrading->m_caption);
			m_upgradingHardwareInfo.hardwareType = new string(pUpgrading->m_hardwareType);
			m_upgradingHardwareInfo.version = pUpgrading->m_version;
			m_upgradingHardwareInfo.needVersionUpgrade = pUpgrading->m_needVersionUpgrade;
			m_upgradingUserInfo = new UpgradingUserInfo();
			m_upgradingUserInfo.filePrefix = new string(pUpgrading->m_filePrefix);
			m_upgradingUserInfo.userInstruction = new string(pUpgrading->m_userInstruction);
			m_upgradingUserInfo.minVersion = pUpgrading->m_minVersion;
			m_upgradingUserInfo.upgradeTimeMinutes = pUpgrading->m_upgradeTimeMinutes;
		}

		/// <summary>
		/// Loads fileName into the hardware; progress arrives through UpgradeCallback.
		/// </summary>
		public unsafe void Start(string fileName)
		{
			// Kept in a field so the delegate handed to native code stays reachable for as long as
			// this object is.
			m_UpgradeToNativeDelegate = new UpgradeToNativeDelegate(UpgradeCallback);
			m_pUpgrading->Start(fileName, m_UpgradeToNativeDelegate);
			// Keeps this object, and so its native delegate, reachable until the native Start call
			// returns.
			GC.KeepAlive(this);
		}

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

		public unsafe void UpgradeCallback(CUpgrading.Status status, int percentDone)
		{
			// Other statuses only pass progress on.
			if (status == CUpgrading.Status.Completed || status == CUpgrading.Status.Aborted)
			{
				helpers.EraseFile((NativeFileManager*)m_file.op_MemberSelection());
			}

			// With no delegate registered, progress is dropped, but the file erase above still
			// runs.
			if (m_UpgradeToManagedDelegate != null)
			{
				m_UpgradeToManagedDelegate((UpgradingStatus)status, percentDone);
			}

			//NOTE: The garbage collection might kill this object:
			GC.KeepAlive(this);
		}
	
		/// <summary>
		/// Replaces any earlier delegate; passing null stops progress reports.
		/// </summary>
		public void RegisterUpgrade(UpgradeToManagedDelegate upgradeDelegate)
		{
			m_UpgradeToManagedDelegate = upgradeDelegate;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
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
