/*
 * Wraps native data collectors in disposable managed handles and provides a random-access iterator
 * over a vector of WFileInfo. Each handle allocates a fixed-size native block with Module1.@new,
 * constructs the collector inside it, and exposes the raw pointer through op_MemberSelection. On
 * Dispose, each handle runs a teardown call, frees the block with the same size, and nulls the
 * pointer. The iterator pairs a container reference with an offset and checks bounds on every
 * move. Comparisons are allowed only between iterators over the same container instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC.StlClr.Generic;
using Wrapper;

namespace CliUtil
{
	/// <summary>
	/// Owns one native GaugeDataCollector for its lifetime; the native memory is released only
	/// through Dispose.
	/// </summary>
	internal class GaugeCollectorHandle : IDisposable
	{
		/// <summary>
		/// Owned native pointer; it is null after ReleaseNative, so code must not dereference it
		/// after disposal.
		/// </summary>
		private unsafe GaugeDataCollector* m_native;

		unsafe public GaugeCollectorHandle(int dilute)
		{
			// Allocates 128 bytes and constructs the collector in place with dilute; the 128 here
			// must stay equal to the size passed to delete in ReleaseNative.
			this.m_native = Module1.ConstructGaugeDataCollector((GaugeDataCollector*)Module1.@new(128u), dilute);
		}

		unsafe private void ReleaseNative()
		{
			GaugeDataCollector* native = this.m_native;
			// The null check plus the reset below make a second Dispose a no-op instead of a
			// double free.
			if (native != null)
			{
				// Teardown runs before the block is freed because the collector lives inside that
				// block.
				Module1.hig(native);
				Module1.delete((void*)native, 128u);
			}
			this.m_native = null;
		}
		/// <summary>
		/// Returns the raw pointer without copying; it becomes dangling for any caller that keeps
		/// it past Dispose.
		/// </summary>
		[SpecialName]
		unsafe public GaugeDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// With disposing false nothing is freed, so the native block is only reclaimed by an
			// explicit Dispose call.
			if (disposing)
			{
				this.ReleaseNative();
			}
		}
		unsafe public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			// Keeps this object reachable until the release above has finished.
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Same ownership pattern as the gauge handle, for a 48-byte HistogramDataCollector.
	/// </summary>
	internal class HistogramCollectorHandle : IDisposable
	{
		private unsafe HistogramDataCollector* m_native;

		unsafe public HistogramCollectorHandle()
		{
			this.m_native = Module1.ConstructHistogramDataCollector((HistogramDataCollector*)Module1.@new(48u));
		}

		unsafe private void ReleaseNative()
		{
			HistogramDataCollector* native = this.m_native;
			if (native != null)
			{
				// Teardown first, then the 48-byte free that matches the allocation in the
				// constructor.
				Module1.hip(native);
				Module1.delete((void*)native, 48u);
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public HistogramDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNative();
			}
		}
		unsafe public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Same ownership pattern, for a 40-byte PositionDataCollector.
	/// </summary>
	internal class PositionCollectorHandle : IDisposable
	{
		private unsafe PositionDataCollector* m_native;

		unsafe public PositionCollectorHandle()
		{
			this.m_native = Module1.ConstructPositionDataCollector((PositionDataCollector*)Module1.@new(40u));
		}

		unsafe private void ReleaseNative()
		{
			PositionDataCollector* native = this.m_native;
			if (native != null)
			{
				// Teardown first, then the 40-byte free that matches the allocation.
				Module1.hiz(native);
				Module1.delete((void*)native, 40u);
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public PositionDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNative();
			}
		}
		unsafe public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Same ownership pattern, for a 136-byte PulseDataCollector.
	/// </summary>
	internal class PulseCollector : IDisposable
	{
		private unsafe PulseDataCollector* m_native;

		unsafe public PulseCollector(int pulseCount, [MarshalAs(UnmanagedType.U1)] bool isLogViewer, [MarshalAs(UnmanagedType.U1)] bool isFreezeViewer)
		{
			// The pulse count and both viewer flags are passed unchanged to the native
			// constructor.
			this.m_native = Module1.ConstructPulseDataCollector((PulseDataCollector*)Module1.@new(136u), pulseCount, isLogViewer, isFreezeViewer);
		}

		unsafe private void ReleaseNative()
		{
			PulseDataCollector* native = this.m_native;
			if (native != null)
			{
				Module1.hje(native);
				Module1.delete((void*)native, 136u);
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public PulseDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNative();
			}
		}
		unsafe public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Same ownership pattern, but the block size comes from sizeof, so allocation and free follow
	/// the struct layout.
	/// </summary>
	internal class StabilityCollectorHandle : IDisposable
	{
		private unsafe StabilityDataCollector* m_native;

		unsafe public StabilityCollectorHandle([MarshalAs(UnmanagedType.U1)] bool isLogViewer, int sampleCount, [MarshalAs(UnmanagedType.U1)] bool autoscale)
		{
			this.m_native = Module1.ConstructStabilityDataCollector((StabilityDataCollector*)Module1.@new((uint)sizeof(StabilityDataCollector)), isLogViewer, sampleCount, autoscale);
		}

		unsafe private void ReleaseNative()
		{
			StabilityDataCollector* native = this.m_native;
			if (native != null)
			{
				// Uses a named destroy call instead of the short teardown names used by the other
				// handles.
				Module1.DestroyStabilityDataCollector(native);
				Module1.delete((void*)native, (uint)sizeof(StabilityDataCollector));
			}
			this.m_native = null;
		}
		[SpecialName]
		unsafe public StabilityDataCollector* op_MemberSelection()
		{
			return this.m_native;
		}
		/// <summary>
		/// Calls ReleaseNative directly, with no virtual Dispose(bool) step as in the other
		/// handles.
		/// </summary>
		unsafe public void Dispose()
		{
			this.ReleaseNative();
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

namespace cliext
{
	/// <summary>
	/// Being a struct, each copy shares the container but moves its own offset independently.
	/// </summary>
	internal struct FileInfoIterator : IRandomAccessIterator<WFileInfo>
	{
		internal cliext.impl.FileInfoVectorImpl _Mycont;
		/// <summary>
		/// Valid range is 0 through _Mysize inclusive, where _Mysize is the one-past-the-end
		/// position.
		/// </summary>
		internal int _Myoffset;
		public FileInfoIterator(ContainerRandomAccessIterator<WFileInfo> _Right)
		{
			// The cast throws if the source iterator belongs to a different container type.
			this._Mycont = ((cliext.impl.FileInfoVectorImpl)_Right.container());
			this._Myoffset = _Right.get_bias();
		}
		public FileInfoIterator(cliext.impl.FileInfoVectorImpl _Cont, int _Offset)
		{
			this._Mycont = _Cont;
			this._Myoffset = _Offset;
		}
		[SpecialName]
		public void op_Implicit(ref ContainerRandomAccessIterator<WFileInfo> b)
		{
			b = new ContainerRandomAccessIterator<WFileInfo>((IRandomAccessContainer<WFileInfo>)this._Mycont, this._Myoffset);
		}
		public int get_bias()
		{
			return this._Myoffset;
		}
		public object get_node()
		{
			return null;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool valid()
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			if (cont != null)
			{
				int offset = this._Myoffset;
				// For a size of 3, offsets 0 to 3 are valid, and 3 is the end position.
				return 0 <= offset && offset <= cont._Mysize;
			}
			return false;
		}
		public object container()
		{
			return this._Mycont;
		}
		public void next()
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			int offset = this._Myoffset + 1;
			// Stepping past the end or before the start throws, and the offset is left unchanged.
			if (!(0 <= offset && offset <= cont._Mysize))
			{
				throw new InvalidOperationException();
			}
			this._Myoffset = offset;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool equal_to(IInputIterator<WFileInfo> _Right)
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			// Containers are compared by reference; iterators over different containers throw
			// instead of returning false.
			if (cont != null && (object)cont == _Right.container())
			{
				// Equal only if the offsets match and the other iterator reports no node, as this
				// one never does.
				return this._Myoffset == _Right.get_bias() && null == _Right.get_node();
			}
			throw new ArgumentException();
		}
		public ref WFileInfo get_cref()
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			int offset = this._Myoffset;
			// Returns a reference into the container's storage, so writes through it change the
			// element.
			return ref cont.at(offset);
		}
		public ref WFileInfo get_ref()
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			int offset = this._Myoffset;
			return ref cont.at(offset);
		}
		public void prev()
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			int offset = this._Myoffset - 1;
			if (!(0 <= offset && offset <= cont._Mysize))
			{
				throw new InvalidOperationException();
			}
			this._Myoffset = offset;
		}
		public int move(int _Offset)
		{
			int offset = this._Myoffset + _Offset;
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			// Example: with offset 2 and size 3, move(1) gives 3 and succeeds, but move(2) gives 4
			// and throws.
			if (!(0 <= offset && offset <= cont._Mysize))
			{
				throw new InvalidOperationException();
			}
			this._Myoffset = offset;
			return offset;
		}
		public int distance(IRandomAccessIterator<WFileInfo> _Right)
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			if (cont != null && (object)cont == _Right.container())
			{
				// Signed difference, for example offsets 5 and 2 give 3, and swapping them gives
				// -3.
				return this._Myoffset - _Right.get_bias();
			}
			throw new ArgumentException();
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool less_than(IRandomAccessIterator<WFileInfo> _Right)
		{
			cliext.impl.FileInfoVectorImpl cont = this._Mycont;
			if (cont != null && (object)cont == _Right.container())
			{
				return this._Myoffset < _Right.get_bias();
			}
			throw new ArgumentException();
		}
		[SpecialName]
		public static ref WFileInfo op_PointerDereference(ref FileInfoIterator _Left)
		{
			return ref _Left.get_ref();
		}
		[SpecialName]
		public static FileInfoIterator op_Addition(ref FileInfoIterator _Left, int _Right)
		{
			// Works on a copy, so _Left keeps its position and only the returned iterator moves.
			FileInfoIterator result = _Left;
			result.move(_Right);
			return result;
		}
		public WFileInfo this[int _Pos]
		{
			get
			{
				return this.@get(_Pos);
			}
			set
			{
				this.set(_Pos, value);
			}
		}
		private WFileInfo @get(int _Pos)
		{
			// Positions are relative to the current offset, and moving a copy leaves this iterator
			// where it was.
			FileInfoIterator moved = this;
			moved.move(_Pos);
			return moved.get_ref();
		}

		private void set(int _Pos, WFileInfo value)
		{
			FileInfoIterator moved = this;
			moved.move(_Pos);
			// Writes through the returned reference, replacing the element stored in the
			// container.
			moved.get_ref() = value;
		}
		/// <summary>
		/// The explicit interface members below only forward to the public methods above.
		/// </summary>
		int IBaseIterator<WFileInfo>.get_bias()
		{
			return this._Myoffset;
		}
		object IBaseIterator<WFileInfo>.get_node()
		{
			return null;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		bool IBaseIterator<WFileInfo>.valid()
		{
			return this.valid();
		}
		object IBaseIterator<WFileInfo>.container()
		{
			return this._Mycont;
		}
		void IBaseIterator<WFileInfo>.next()
		{
			this.next();
		}
		[return: MarshalAs(UnmanagedType.U1)]
		bool IInputIterator<WFileInfo>.equal_to(IInputIterator<WFileInfo> _Right)
		{
			return this.equal_to(_Right);
		}
		ref WFileInfo IInputIterator<WFileInfo>.get_cref()
		{
			return ref this.get_cref();
		}
		ref WFileInfo IOutputIterator<WFileInfo>.get_ref()
		{
			return ref this.get_ref();
		}
		void IBidirectionalIterator<WFileInfo>.prev()
		{
			this.prev();
		}
		int IRandomAccessIterator<WFileInfo>.move(int _Offset)
		{
			return this.move(_Offset);
		}
		int IRandomAccessIterator<WFileInfo>.distance(IRandomAccessIterator<WFileInfo> _Right)
		{
			return this.distance(_Right);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		bool IRandomAccessIterator<WFileInfo>.less_than(IRandomAccessIterator<WFileInfo> _Right)
		{
			return this.less_than(_Right);
		}
	}
}
