/*
 * Holds a managed copy of what a native instrument reports. The pointer constructor copies strings
 * and flags, wraps each head as a HeadInfo, and keeps wrappers over its logged files and any
 * upgrade. The empty constructor leaves both wrappers null.
 */
using System;
using cliext;
using CliUtil;
using Wrapper;

namespace Wrapper
{
	public class InstrumentInfo
	{
		public InstrumentInfo()
		{
			Upgrading = null;
			UploadingFiles = null;
			WasUpgraded = false;
		}

		/// <summary>
		/// Copies what the native instrument tells of itself and its heads; the files it logged are
		/// reached through UploadingFiles.
		/// </summary>
		public unsafe InstrumentInfo(CInstrument* instrument)
			: this()
		{
			TypeName = new string(instrument->typeName);
			DeviceVersion = new string(instrument->version);
			DeviceSerialNumber = new string(instrument->serialNumber);
			Status = (HardwareStatus)instrument->m_hardwareStatus;
			// The length follows m_headCount, so a count of zero gives an empty array, not null.
			Heads = new HeadInfo[instrument->m_headCount];
			for (int i = 0; i < Heads.Length; i++)
				Heads[i] = new HeadInfo(&instrument->m_heads[i]);
			// Unlike the copied fields, this wrapper keeps reading the native instrument, which
			// must outlive it.
			UploadingFiles = new CWUploadingFiles(instrument);
			Caption = new string(instrument->m_caption);
			IsSingleHeadInstrument = instrument->m_isSingleHead;
			HasIntegratedHead = instrument->m_hasIntegratedHead;
			IdentifyingAddress = new string(instrument->m_identifyingAddress);
			// Zero stands for no date and gives null; any other value is taken as DateTime ticks.
			NextCalibration = instrument->m_nextCalibration == 0 ? (DateTime?)null : new DateTime(instrument->m_nextCalibration);
			// Stored as the base WUpgrading type; null when the instrument has no upgrade object.
			Upgrading = instrument->m_upgrading == null ? null : new WInternalUpgrading(instrument->m_upgrading);
		}

		public bool IsSingleHeadInstrument;

		public string Caption;

		public string TypeName;

		public string DeviceVersion;

		public string DeviceSerialNumber;
		public HardwareStatus Status;

		/// <summary>
		/// Heads array
		/// </summary>
		public HeadInfo[] Heads;

		public bool HasIntegratedHead;

		public string IdentifyingAddress;

		/// <summary>
		/// just for ordering
		/// </summary>
		public string OrderByString;

		/// <summary>
		/// Upgrade wrapper
		/// </summary>
		public WUpgrading Upgrading;

		public CWUploadingFiles UploadingFiles;

		public bool WasUpgraded;

		public DateTime? NextCalibration = null;
	}
}
