/*
 * Wraps native calibration, option, flow-rate, temperature, trigger, turbo-collection, loop-limit
 * and response objects in managed classes that read and write native memory through raw pointers.
 * Most wrappers take a pointer in their constructor, do not free it, dereference it on every
 * member call, and then call GC.KeepAlive(this). ConnectionHolder and WResponse are the exception:
 * they own native state and release it in Dispose. WResponse and WTurbo each hold one managed
 * delegate that their public callback method invokes. The small native-layout structs only forward
 * a pointer to their own storage to a Module1 function.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.Model;
using Abt.Controls.SciChart.Model.DataSeries;
using System.Runtime.InteropServices;
using Abt.Controls.SciChart.Visuals.Annotations;

// Log configuration
[StructLayout(LayoutKind.Sequential, Size = 124)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct LogConfigure
{
	/// <summary>
	/// Forwards the pointer to the 124-byte native layout unchanged to Module1.fof; the struct
	/// declares no fields, so all its state lives at the pointed-to address.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public static unsafe void ConfigureLog(LogConfigure* A_0)
	{
		Module1.fof(A_0);
	}
}

namespace CliUtil
{
	/// <summary>
	/// A 4-byte native layout whose only member hands its own address, retyped as
	/// NativeHandleData*, to Module1.fko.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NativeHandle
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseHandle(NativeHandle* A_0)
		{
			Module1.fko((NativeHandleData*)A_0);
		}
	}
}
namespace Wrapper.o
{
	/// <summary>
	/// A 4-byte layout; PreloadNative passes its address to Module1.fkm as NativePreloadData*.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct PreloadCallback
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void PreloadNative(PreloadCallback* A_0)
		{
			Module1.fkm((NativePreloadData*)A_0);
		}
	}
}
namespace boost
{
	/// <summary>
	/// A 32-byte layout; ReleaseBuffer reinterprets its address as NativeBufferData* for
	/// Module1.flc.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.CompilerServices.UnsafeValueType]
	internal struct NativeBuffer
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseBuffer(NativeBuffer* A_0)
		{
			Module1.flc((NativeBufferData*)A_0);
		}
	}
}
namespace Wrapper.o
{
	// Ensures that head pointer is nullified
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NullifyHeadPtr
	{
		/// <summary>
		/// Passes the address, retyped as NativeHeadPtr*, straight to Module1.fkj without reading
		/// it.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void NullifyHead(NullifyHeadPtr* A_0)
		{
			Module1.fkj((NativeHeadPtr*)A_0);
		}
	}
}
namespace boost
{
	/// <summary>
	/// A 32-byte layout; ReleaseRecord retypes its address as NativeRecordData* for Module1.flf.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.CompilerServices.UnsafeValueType]
	internal struct NativeRecord2
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseRecord(NativeRecord2* A_0)
		{
			Module1.flf((NativeRecordData*)A_0);
		}
	}
}

namespace Wrapper
{
	/// <summary>
	/// Container for the calibration factor(s) results
	/// </summary>
	public class WFactors
    {
        /// <summary>
        /// Read from the first four bytes of the native factors as an int and cast to the enum; the
        /// cast does not check that the value is a defined member.
        /// </summary>
        public EnumCalibMode mode;

        /// <summary>
        /// Plain double at byte offset 8; unlike the three nullable factors, it is always set.
        /// </summary>
        public double overall;

        /// <summary>
        /// Stays null when the flag byte of the optional at offset 16 is zero; SetFactors then
        /// sends 0.0 in its place.
        /// </summary>
        public Nullable<double> laserSpecific;

        public Nullable<double> laserOverall;

        public Nullable<double> sensitivity;

        public unsafe CCalibration.CFactors* m_pFactors;

		/// <summary>
		/// Constructor for providing read-only access to CCalibration::CFactors
		/// </summary>
		/// <param name="pFactors">Pointer to class to be wrapped</param>
        public unsafe WFactors(CCalibration.CFactors* pFactors)
        {
            {
                // Each block reads one optional value. The block's first byte is a presence flag,
                // and Module1.iab is asked for a pointer to the stored double only when that byte
                // is nonzero. For example, a zero byte at offset 32 leaves laserOverall null
                // without calling iab.
                CCalibration.CFactors* native = (CCalibration.CFactors*)((byte*)pFactors + 32);
                Nullable<double> value = default(Nullable<double>);
                if (*(byte*)native != 0)
                {
                    double* result = Module1.iab((boost.NativeOptionalValue*)native);
                    value = ((Nullable<double>)(*result));
                }
                laserOverall = value;
            }
            {
                CCalibration.CFactors* native = (CCalibration.CFactors*)((byte*)pFactors + 16);
                Nullable<double> value = default(Nullable<double>);
                if (*(byte*)native != 0)
                {
                    double* result = Module1.iab((boost.NativeOptionalValue*)native);
                    value = ((Nullable<double>)(*result));
                }
                laserSpecific = value;
            }
            {
                CCalibration.CFactors* native = (CCalibration.CFactors*)((byte*)pFactors + 48);
                Nullable<double> value = default(Nullable<double>);
                if (*(byte*)native != 0)
                {
                    double* result = Module1.iab((boost.NativeOptionalValue*)native);
                    value = ((Nullable<double>)(*result));
                }
                sensitivity = value;
            }
            // All values are copied once here, so a WFactors does not follow later changes to the
            // native factors.
            overall = *(double*)((byte*)pFactors + 8);
            mode = ((EnumCalibMode)(*(int*)pFactors));
        }
    };

    public class CWCalibration
    {
        /// <summary>
        /// Not owned: nothing in this class frees it, so the native calibration must outlive the
        /// wrapper.
        /// </summary>
        unsafe CCalibration* m_pCalibration;

        public unsafe CWCalibration(CCalibration* pCalibration)
        {
            m_pCalibration = pCalibration;
        }

        public unsafe WFactors GetFactors()
        {
            // Takes the address of the embedded factors field inside the calibration object;
            // WFactors copies from it immediately.
            CCalibration.CFactors* factors = &m_pCalibration->m_factors;
            var ret = new WFactors(factors);
            // GC.KeepAlive(this) keeps the wrapper reachable until after the native access; the
            // same call follows every native access in this document.
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Writes the overall factor, and the laser-specific one where the head has it.
        /// </summary>
        public unsafe void SetFactors(WFactors factors)
        {
            // Only overall and laserSpecific reach the native call, so mode, laserOverall and
            // sensitivity are not written. GetValueOrDefault sends a null laserSpecific as 0.0.
            m_pCalibration->SetFactors(factors.overall, factors.laserSpecific.GetValueOrDefault());
            GC.KeepAlive(this);
        }
    };

	public class WException : Exception
	{
		public override string Message
		{
			get
			{
				// The text is fixed and carries no detail about which operation failed.
				return "W communication error";
			}
		}
	}
	/// <summary>
	/// Container for a manual advance definition.
	/// </summary>
	public class CWAdvanceFunctionMultiOptionsSetting
	{
		// this doesn't take ownership 
		unsafe CAdvanceFunctionMultiOptionsSetting* m_pMultiOptionSetting;

		/// <summary>
		/// Stores the pointer as given; a null pointer is accepted here and fails only on first
		/// use.
		/// </summary>
		public unsafe CWAdvanceFunctionMultiOptionsSetting(CAdvanceFunctionMultiOptionsSetting* pAdvanceFunctionMultiOptionsSetting)
        {
			m_pMultiOptionSetting = pAdvanceFunctionMultiOptionsSetting;
        }

		/// <summary>
		/// Leaves the native pointer null; every other member dereferences it, so those members
		/// need an instance built from a pointer.
		/// </summary>
		public CWAdvanceFunctionMultiOptionsSetting()
		{
		}

		/// <summary>
		/// The options as the device names them; CurrentIndex and Set count in this list.
		/// </summary>
		public unsafe System.Collections.Generic.List<string> Values()
		{
			var values = new System.Collections.Generic.List<string>();
			// The count is re-read from native memory on each pass, and each item is copied into a
			// new managed string, so the returned list does not track later native changes.
			for (int i = 0; i < m_pMultiOptionSetting->m_values.m_count; i++)
				values.Add(new string(m_pMultiOptionSetting->m_values.Item(i)));
			GC.KeepAlive(this);
			return values;
		}

		/// <summary>
		/// An index into the list from Values, read directly from the native field.
		/// </summary>
		public unsafe int CurrentIndex() { var ret = m_pMultiOptionSetting->m_current; GC.KeepAlive(this); return ret; }

		/// <summary>
		/// The index goes to the native Set unchanged; this wrapper does not compare it with
		/// Values().Count.
		/// </summary>
		public unsafe void Set(int index) { m_pMultiOptionSetting->Set(index); GC.KeepAlive(this); }
	};

	public class WFlowRateSettings
	{
		/// <summary>
		/// Not owned. Every property reads or writes the native field on each access, so no cached
		/// copy can go stale.
		/// </summary>
		private unsafe CFlowRateSettings* m_native;

		public unsafe WFlowRateSettings(CFlowRateSettings* native)
		{
			m_native = native;
		}

		/// <summary>
		/// Enums are stored natively as ints; casting back does not check that the stored int names
		/// a defined member.
		/// </summary>
		public unsafe FlowRateType Type { get { var ret = (FlowRateType)m_native->m_type; GC.KeepAlive(this); return ret; } set { m_native->m_type = (int)value; GC.KeepAlive(this); } }
		public unsafe FlowRateOutOfRangeControl OutOfRangeControl { get { var ret = (FlowRateOutOfRangeControl)m_native->m_outOfRangeControl; GC.KeepAlive(this); return ret; } set { m_native->m_outOfRangeControl = (int)value; GC.KeepAlive(this); } }
		public unsafe FlowRateLimits Limits
		{
			// Builds a new FlowRateLimits from m_min and m_max. Changing the returned object does
			// not reach native memory until it is assigned back through the setter.
			get { var ret = new FlowRateLimits { min = m_native->m_min, max = m_native->m_max }; GC.KeepAlive(this); return ret; }
			// Writes min, then max, with no check here that min is at most max.
			set { m_native->m_min = value.min; m_native->m_max = value.max; GC.KeepAlive(this); }
		}
		public unsafe double Calibration { get { var ret = m_native->m_calibration; GC.KeepAlive(this); return ret; } set { m_native->m_calibration = value; GC.KeepAlive(this); } }
	}
}

namespace CliUtil
{
	// RAII wrapper for connection
	class ConnectionHolder : IDisposable
	{
		/// <summary>
		/// Owned: allocated in the constructor and released by DestroyNative, which runs only
		/// through Dispose(true).
		/// </summary>
		private unsafe boost.signals2.connection* m_native;

		private unsafe void DestroyNative() 
		{ 
			// Module1.dih runs on the object before Module1.delete returns its 8 bytes. The field
			// is then nulled, so a second Dispose skips both calls.
			boost.signals2.connection* native = m_native; 
			if (native != null) 
			{ 
				Module1.dih((boost.NativeConnectionBase*)native); 
				Module1.delete((void*)native, 8u); 
			} 
			m_native = null; 
		} 

		private void FinalizeNative() { }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Native cleanup happens only when disposing is true; no finalizer is declared here,
			// so an undisposed holder keeps its 8 native bytes.
			if (disposing)
				DestroyNative();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public unsafe ConnectionHolder()
		{
			// Allocates 8 bytes and zeroes both 4-byte halves only when the allocation is
			// non-null. A null result is stored as is, and DestroyNative tolerates it.
			boost.signals2.connection* native = (boost.signals2.connection*)Module1.@new(8u);
			if (native != null)
			{
				*(int*)native = 0;
				*(int*)((byte*)native + 4) = 0;
			}

			m_native = native;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public unsafe boost.signals2.connection* op_MemberSelection()
		{
			return m_native;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe boost.signals2.connection* op_PointerDereference(ConnectionHolder holder)
		{
			// Static form of the same access; it dereferences holder, so a null holder throws
			// NullReferenceException.
			return holder.m_native;
		}
	};
}

namespace Wrapper
{
	/// <summary>
	/// Obtain the data to display (progressing measurement or measurement result)
	/// </summary>
	public class WResponse : IDisposable
	{
		/// <summary>
		/// Not owned, and not released by Dispose.
		/// </summary>
		unsafe CResponseFactor* m_pResponseFactor;
		WHeadChannel m_wheadChannel;
		ResponseToManagedDelegate m_ResponseToManagedDelegate;
		bool m_measurementStarted = false;
		private readonly CliUtil.NativeTimeStamp m_dataProcessedUntil;
		/// <summary>
		/// These two objects are created per instance and are the only ones this class disposes.
		/// </summary>
		private readonly CliUtil.ConnectionHolder m_newDataConnection;

		public unsafe WResponse(CResponseFactor* pResponseFactor, WHeadChannel wheadChannel)
		{
			m_pResponseFactor = pResponseFactor;
			m_wheadChannel = wheadChannel;
			m_dataProcessedUntil = new CliUtil.NativeTimeStamp();
			m_newDataConnection = new CliUtil.ConnectionHolder();
		}

		public void ResponseCallback(ValueType measuredValue)
		{
			// Copying the delegate to a local first means that if another thread registers null,
			// the call cannot fail between the check and the invocation.
			var handler = this.m_ResponseToManagedDelegate;
			if (handler != null)
				handler((GraphData) measuredValue);
			GC.KeepAlive(this);
		}

		public void RegisterResponseCallback(ResponseToManagedDelegate responseDelegate)
		{
			// Replaces any earlier delegate, so there is only one subscriber; registering null
			// stops notifications.
			m_ResponseToManagedDelegate = responseDelegate;
		}

		public void ResetResponse() { }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.m_newDataConnection.Dispose();
				}
				finally
				{
					// The finally ensures the timestamp is disposed even if disposing the
					// connection throws.
					this.m_dataProcessedUntil.Dispose();
				}
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

namespace Wrapper
{
	/// <summary>
	/// Container for a temperature control definition.
	/// </summary>
	public class WTemperatureSettings
	{
		private unsafe CTemperatureSettings* m_native;

		/// <summary>
		/// Not owned; both properties go straight to native fields on each access.
		/// </summary>
		public unsafe WTemperatureSettings(CTemperatureSettings* native)
		{
			m_native = native;
		}

		/// <summary>
		/// Read and written as plain ints, with no range check in this wrapper.
		/// </summary>
		public unsafe int MaxBodyTemperature { get { var ret = m_native->m_maxBodyTemperature; GC.KeepAlive(this); return ret; } set { m_native->m_maxBodyTemperature = value; GC.KeepAlive(this); } }
		public unsafe int MaxDiskTemperature { get { var ret = m_native->m_maxDiskTemperature; GC.KeepAlive(this); return ret; } set { m_native->m_maxDiskTemperature = value; GC.KeepAlive(this); } }
	};

	/// <summary>
	/// Container for a trigger configuration.
	/// </summary>
	public class CWTriggerConfiguration
	{
		// this doesn't take ownership 
		unsafe CTriggerConfiguration* m_pTrigger;

		public unsafe CWTriggerConfiguration(CTriggerConfiguration* pTrigger)
        {
			m_pTrigger = pTrigger;
        }

		public unsafe InstrTriggerConfiguration Get()
		{
			// Both values come from direct field reads, while Set goes through the native Set
			// method rather than writing the fields.
			var ret = new InstrTriggerConfiguration { enumInstrumentTriggerConfiguration = (EnumInstrumentTriggerConfiguration)m_pTrigger->m_mode, extTriggerWindowTime = m_pTrigger->m_windowTime };
			GC.KeepAlive(this);
			return ret;
		}

		public unsafe void Set(InstrTriggerConfiguration configuration)
		{
			// The enum travels as its int value, the same encoding that Get casts back from.
			m_pTrigger->Set((int)configuration.enumInstrumentTriggerConfiguration, configuration.extTriggerWindowTime);
			GC.KeepAlive(this);
		}
	};
}

namespace Wrapper
{
    public class WTurbo
    {
        unsafe CTurbo* m_pTurbo;

        WHeadChannel m_wheadChannel;

        ReadingsCollectedToManagedDelegate m_TurboToManagedDelegate;
        PrintedReadingsToManagedDelegate m_PrintedReadingsDelegate;

        public unsafe WTurbo(CTurbo* pTurbo)
        {
            // Not owned; the parameterless constructor below leaves this pointer null, and every
            // native member then needs a pointer-built instance.
            m_pTurbo = pTurbo;
        }

        public WTurbo()
        {
        }

        public void ReadingsCollectedCallback()
        {
            // Same local-copy pattern as WResponse.ResponseCallback; this delegate takes no
            // arguments.
            var handler = m_TurboToManagedDelegate;
            if (handler != null)
                handler();
            GC.KeepAlive(this);
        }

        public void RegisterReadingsCollectedCallback(ReadingsCollectedToManagedDelegate turboDelegate)
        {
            // Replaces rather than adds, so only the last registered delegate is called.
            m_TurboToManagedDelegate = turboDelegate;
        }
        
        public void RegisterPrintedReadingsCallback(PrintedReadingsToManagedDelegate printedReadingsDelegate)
        {
            m_PrintedReadingsDelegate = printedReadingsDelegate;
        }

        public unsafe void Start() { m_pTurbo->Start(); GC.KeepAlive(this); }
        public unsafe void Stop() { m_pTurbo->Stop(); GC.KeepAlive(this); }

        /// <summary>
        /// Copies the native caption into a new managed string on each call.
        /// </summary>
        public unsafe string Caption() { var ret = new string(m_pTurbo->m_caption); GC.KeepAlive(this); return ret; }

        /// <summary>
        /// Heads are counted by the captions of their channels; every per-head call takes an index
        /// below this count.
        /// </summary>
        public unsafe int HeadCount() { var ret = m_pTurbo->m_channelCaptions.m_count; GC.KeepAlive(this); return ret; }
        /// <summary>
        /// head indexes the native lists and arrays directly; nothing in this wrapper checks it
        /// before use.
        /// </summary>
        public unsafe string ChannelCaption(int head) { var ret = new string(m_pTurbo->m_channelCaptions.Item(head)); GC.KeepAlive(this); return ret; }
        public unsafe string HeadSerialNumber(int head) { var ret = new string(m_pTurbo->m_headSerialNumbers.Item(head)); GC.KeepAlive(this); return ret; }
        public unsafe bool HasTurbo(int head) { var ret = m_pTurbo->m_hasTurbo[head]; GC.KeepAlive(this); return ret; }
        public unsafe int MaxFrequency(int head) { var ret = m_pTurbo->m_maxFrequency[head]; GC.KeepAlive(this); return ret; }
        public unsafe bool FrequencyRequired(int head) { var ret = m_pTurbo->m_frequencyRequired[head]; GC.KeepAlive(this); return ret; }
        public unsafe bool PulseCountRequired(int head) { var ret = m_pTurbo->m_pulseCountRequired[head]; GC.KeepAlive(this); return ret; }

        /// <summary>
        /// The per-head setters write straight into native arrays, using the same indexing as the
        /// getters above.
        /// </summary>
        public unsafe void SetEnabled(int head, bool enabled) { m_pTurbo->m_enabled[head] = enabled; GC.KeepAlive(this); }
        public unsafe void SetFrequency(int head, int frequency) { m_pTurbo->m_frequency[head] = frequency; GC.KeepAlive(this); }
        public unsafe void SetPulseCount(int head, int pulseCount) { m_pTurbo->m_pulseCount[head] = pulseCount; GC.KeepAlive(this); }

        /// <summary>
        /// The native int result is cast to StartCollectSuccess without checking that it is a
        /// defined value.
        /// </summary>
        public unsafe StartCollectSuccess StartCollect() { var ret = (StartCollectSuccess)m_pTurbo->StartCollect(); GC.KeepAlive(this); return ret; }
        public unsafe void StopCollect() { m_pTurbo->StopCollect(); GC.KeepAlive(this); }

        /// <summary>
        /// Writes the readings of a single-head collection to fileName, under header and the
        /// channel's name.
        /// </summary>
        public unsafe void PrintFile(string fileName, string header, string name, LogPerApplicationSettings settings)
        {
            // LogFormat is passed as its int value, together with TimeResolutionMicrosec.
            m_pTurbo->PrintFile(fileName, header, name, (int)settings.LogFormat, settings.TimeResolutionMicrosec);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Writes the readings of a collection over several heads; heads holds one entry per head,
        /// in head order.
        /// </summary>
        public unsafe void FastPrintFile(string fileName, string header, System.Collections.Generic.List<TurboHeadSettings> heads, LogPerApplicationSettings settings)
        {
            // ToArray copies the list into one contiguous block, and fixed pins it so the garbage
            // collector cannot move it while the native call reads through first. A null list
            // throws here; for an empty list, fixed yields a null pointer with a length of 0.
            TurboHeadSettings[] array = heads.ToArray();
            fixed (TurboHeadSettings* first = array)
                m_pTurbo->FastPrintFile(fileName, header, first, array.Length, (int)settings.LogFormat, settings.TimeResolutionMicrosec);
            GC.KeepAlive(this);
        }
    }
}


namespace Wrapper
{
	/// <summary>
	/// Container for a loop limit definition.
	/// </summary>
	public class CWLimitsSetting
	{
		// this doesn't take ownership 
		unsafe CLimitsSetting* m_pLimitsSetting;

		public unsafe CWLimitsSetting(CLimitsSetting* pLimitsSetting)
        {
			// Not owned; the parameterless constructor leaves it null, and Set then needs a
			// pointer-built instance.
			m_pLimitsSetting = pLimitsSetting;
        }

		public CWLimitsSetting()
		{
		}

		/// <summary>
		/// low and high go to the native Set in that order, unchanged and unchecked here.
		/// </summary>
		public unsafe void Set(double low, double high) { m_pLimitsSetting->Set(low, high); GC.KeepAlive(this); }
	}
}

namespace CliUtil
{
	/// <summary>
	/// A 4-byte layout; ReleaseToken retypes its address as NativeTokenData* for Module1.frc.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NativeToken
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseToken(NativeToken* A_0)
		{
			Module1.frc((NativeTokenData*)A_0);
		}
	}
}
namespace boost
{
	/// <summary>
	/// A 32-byte layout; ReleaseSnapshot hands its address, as NativeSnapshotData*, to Module1.frj.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.CompilerServices.UnsafeValueType]
	internal struct NativeSnapshot
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseSnapshot(NativeSnapshot* A_0)
		{
			Module1.frj((NativeSnapshotData*)A_0);
		}
	}
}
namespace CliUtil
{
	/// <summary>
	/// A 4-byte layout; ReleaseFlag retypes its address as NativeFlagData* for Module1.fra.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NativeFlag
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseFlag(NativeFlag* A_0)
		{
			Module1.fra((NativeFlagData*)A_0);
		}
	}
}
namespace boost
{
	/// <summary>
	/// A 32-byte layout; ReleaseTable passes its address, as NativeTableData*, to Module1.frk.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NativeTable
	{
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void ReleaseTable(NativeTable* A_0)
		{
			Module1.frk((NativeTableData*)A_0);
		}
	}
}

namespace CliUtil
{
/// <summary>
/// A 4-byte layout; ReleaseCounter retypes its address as NativeCounterData* for Module1.fqy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeCounter
{
[System.Runtime.CompilerServices.SpecialName]
public static unsafe void ReleaseCounter(NativeCounter* A_0)
{
Module1.fqy((NativeCounterData*)A_0);
}
}
}
namespace boost
{
/// <summary>
/// A 32-byte layout; ReleaseQueue hands its address, as NativeQueueData*, to Module1.fri.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeQueue
{
[System.Runtime.CompilerServices.SpecialName]
public static unsafe void ReleaseQueue(NativeQueue* A_0)
{
Module1.fri((NativeQueueData*)A_0);
}
}
}
