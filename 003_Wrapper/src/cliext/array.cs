/*
 * Defines three random-access iterators over channel vectors for the STL/CLR generic iterator
 * interfaces: checked ones for head and math channel vectors and an unchecked one for head
 * channels. Each holds a container reference and an integer offset, and positions run from 0 to
 * the container's _Mysize, the top value being the end position. The checked iterators throw
 * InvalidOperationException on a move outside that range and ArgumentException when compared with
 * an iterator of another container. The unchecked one does plain arithmetic with no tests. Element
 * access passes the current offset to the container's at, and most explicit interface members
 * forward to the public method of the same purpose.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace cliext
{
	/// <summary>
	/// Checked head-channel iterator. Because it is a struct, assignment copies container and
	/// offset, and moving a copy leaves the original where it was, which op_Addition and the
	/// indexer rely on.
	/// </summary>
	internal struct HeadChannelIterator2 : Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>
	{
		internal cliext.impl.HeadChannelVectorImpl _Mycont;
		/// <summary>
		/// Position in the container. StepForward, StepBack and Shift only store values from 0 to
		/// _Mysize inclusive, but the constructor stores any value untested.
		/// </summary>
		internal int _Myoffset;
		public HeadChannelIterator2(global::cliext.impl.HeadChannelVectorImpl _Cont, int _Offset)
		{
			this._Mycont = _Cont;
			this._Myoffset = _Offset;
		}
		public int get_bias()
		{
			return this._Myoffset;
		}
		
		/// <summary>
		/// Always null. equal_to also demands a null node on the other side, so an iterator that
		/// reports a node never equals this one, even at the same bias.
		/// </summary>
		public object get_node()
		{
			return null;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool valid()
		{
			// This is a range test only, with the end included: for _Mysize 3, offsets 0 to 3 pass
			// and -1 or 4 fail. A null container fails first, before _Mysize is read.
			return (this._Mycont != null
				&& 0 <= this._Myoffset && this._Myoffset <= this._Mycont._Mysize);
		}

		public object container()
		{
			return (this._Mycont);
		}
		public void StepForward()
		{
			// The candidate offset is tested before it is stored, so a failed step leaves the
			// iterator unchanged. With _Mysize 3 and offset 3, the step to 4 throws and the offset
			// stays 3.
			int _Off = this._Myoffset + 1;
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// Comparison needs the same container instance on both sides. A different or null
			// container throws ArgumentException rather than returning false.
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset == _Right.get_bias()
					&& null == _Right.get_node());
			else
				throw new ArgumentException();
		}

		public ref global::Wrapper.WHeadChannel get_cref()
		{
			// There is no range test here, and the current offset goes to at as it stands.
			return ref this._Mycont.at(this._Myoffset);
		}

		public void StepBack()
		{
			// Mirror of StepForward: at offset 0 the step to -1 throws and the offset stays 0.
			int _Off = this._Myoffset - 1;
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
		}
		public int Shift(int _Offset)
		{
			// One test covers any jump size. With offset 1 and _Mysize 3, Shift(2) moves to 3 and
			// returns 3, while Shift(3) would reach 4 and throws, leaving offset 1.
			int _Off = this._Myoffset + _Offset;
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
			return (_Off);
		}
		public int distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// Signed offset difference, positive when this iterator is further along: offsets 5
			// and 2 give 3, and offsets 2 and 5 give -3.
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset - _Right.get_bias());
			else
				throw new ArgumentException();
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// Once the containers match, order is decided by offset alone.
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset < _Right.get_bias());
			else
				throw new ArgumentException();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static ref global::Wrapper.WHeadChannel op_PointerDereference(ref global::cliext.HeadChannelIterator2 _Left)
		{
			return ref _Left.get_cref();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static global::cliext.HeadChannelIterator2 op_Addition(ref global::cliext.HeadChannelIterator2 _Left, int _Right)
		{
			// Shift runs on a copy, so the iterator passed by ref keeps its position. If the shift
			// is out of range, the exception escapes and no copy is returned.
			global::cliext.HeadChannelIterator2 _Tmp = _Left;
			_Tmp.Shift(_Right);
			return (_Tmp);
		}
		
		public ref global::Wrapper.WHeadChannel this[int _Pos]
		{
			get
			{
				// The index is relative to the current position: at offset 2, this[1] asks at for
				// offset 3, after the same range test as Shift.
				global::cliext.HeadChannelIterator2 _Tmp = op_Addition(ref this, _Pos);
				return ref _Tmp._Mycont.at(_Tmp._Myoffset);
			}
		}

		int global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.get_bias()
		{
			return this.get_bias();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.get_node()
		{
			return this.get_node();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.valid()
		{
			return this.valid();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.container()
		{
			return this.container();
		}
/// <summary>
/// next, prev and move map to StepForward, StepBack and Shift, so callers through the interfaces
/// get the same range tests as direct callers.
/// </summary>
void global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.next()
		{
			this.StepForward();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel>.equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.equal_to(_Right);
		}
ref global::Wrapper.WHeadChannel global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel>.get_cref()
		{
			// Calls at directly instead of forwarding to get_cref, and both pass the offset
			// untested.
			return ref this._Mycont.at(this._Myoffset);
		}
ref global::Wrapper.WHeadChannel global::Microsoft.VisualC.StlClr.Generic.IOutputIterator<global::Wrapper.WHeadChannel>.get_ref()
		{
			// The IOutputIterator view always throws, so code that reaches elements through that
			// interface gets InvalidOperationException, and read access goes through get_cref.
			throw new InvalidOperationException();
		}
void global::Microsoft.VisualC.StlClr.Generic.IBidirectionalIterator<global::Wrapper.WHeadChannel>.prev()
		{
			this.StepBack();
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.move(int _Offset)
		{
			return this.Shift(_Offset);
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.distance(_Right);
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.less_than(_Right);
		}
	};





	/// <summary>
	/// Same design as HeadChannelIterator2, for WMathChannel elements in a MathChannelVectorImpl.
	/// The two differ only in their types, so their range rules and exceptions are identical.
	/// </summary>
	internal struct MathChannelIterator2 : Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel>
	{
		internal cliext.impl.MathChannelVectorImpl _Mycont;
		/// <summary>
		/// Holds 0 through _Mysize after any checked step, but an offset passed to the constructor
		/// is stored without a test.
		/// </summary>
		internal int _Myoffset;
		public MathChannelIterator2(global::cliext.impl.MathChannelVectorImpl _Cont, int _Offset)
		{
			this._Mycont = _Cont;
			this._Myoffset = _Offset;
		}
		public int get_bias()
		{
			return this._Myoffset;
		}
		
		public object get_node()
		{
			// Returning null here is what lets equal_to accept another vector iterator over the
			// same container.
			return null;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool valid()
		{
			return (this._Mycont != null
				&& 0 <= this._Myoffset && this._Myoffset <= this._Mycont._Mysize);
		}

		public object container()
		{
			return (this._Mycont);
		}
		public void StepForward()
		{
			int _Off = this._Myoffset + 1;
			// A forward step from the end position throws. With _Mysize 0 the only legal offset is
			// 0, so an empty vector's iterator cannot step in either direction.
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WMathChannel> _Right)
		{
			// Equality needs the same container, the same offset and no node on the other side.
			// Iterators of two different vectors throw instead of comparing unequal.
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset == _Right.get_bias()
					&& null == _Right.get_node());
			else
				throw new ArgumentException();
		}

		public ref global::Wrapper.WMathChannel get_cref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}

		public void StepBack()
		{
			int _Off = this._Myoffset - 1;
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
		}
		public int Shift(int _Offset)
		{
			int _Off = this._Myoffset + _Offset;
			// Negative offsets move backwards under the same test: from offset 3, Shift(-3)
			// reaches 0, while Shift(-4) throws.
			if (_Off < 0 || this._Mycont._Mysize < _Off)
				throw new InvalidOperationException();
			this._Myoffset = _Off;
			return (_Off);
		}
		public int distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel> _Right)
		{
			// Throws unless both iterators share this container, so a distance is never measured
			// across two vectors.
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset - _Right.get_bias());
			else
				throw new ArgumentException();
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel> _Right)
		{
			if (this._Mycont != null && (object)this._Mycont == _Right.container())
				return (this._Myoffset < _Right.get_bias());
			else
				throw new ArgumentException();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static ref global::Wrapper.WMathChannel op_PointerDereference(ref global::cliext.MathChannelIterator2 _Left)
		{
			return ref _Left.get_cref();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static global::cliext.MathChannelIterator2 op_Addition(ref global::cliext.MathChannelIterator2 _Left, int _Right)
		{
			// Only the copy moves, and _Left keeps its offset.
			global::cliext.MathChannelIterator2 _Tmp = _Left;
			_Tmp.Shift(_Right);
			return (_Tmp);
		}
		
		public ref global::Wrapper.WMathChannel this[int _Pos]
		{
			get
			{
				// A negative _Pos reads behind the current position: at offset 4, this[-2] reads
				// offset 2.
				global::cliext.MathChannelIterator2 _Tmp = op_Addition(ref this, _Pos);
				return ref _Tmp._Mycont.at(_Tmp._Myoffset);
			}
		}

		int global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WMathChannel>.get_bias()
		{
			return this.get_bias();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WMathChannel>.get_node()
		{
			return this.get_node();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WMathChannel>.valid()
		{
			return this.valid();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WMathChannel>.container()
		{
			return this.container();
		}
void global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WMathChannel>.next()
		{
			this.StepForward();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WMathChannel>.equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WMathChannel> _Right)
		{
			return this.equal_to(_Right);
		}
ref global::Wrapper.WMathChannel global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WMathChannel>.get_cref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}
/// <summary>
/// As for head channels, access through the output interface throws.
/// </summary>
ref global::Wrapper.WMathChannel global::Microsoft.VisualC.StlClr.Generic.IOutputIterator<global::Wrapper.WMathChannel>.get_ref()
		{
			throw new InvalidOperationException();
		}
void global::Microsoft.VisualC.StlClr.Generic.IBidirectionalIterator<global::Wrapper.WMathChannel>.prev()
		{
			this.StepBack();
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel>.move(int _Offset)
		{
			return this.Shift(_Offset);
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel>.distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel> _Right)
		{
			return this.distance(_Right);
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel>.less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WMathChannel> _Right)
		{
			return this.less_than(_Right);
		}
	};



	/// <summary>
	/// Head-channel iterator without any tests. Moves, comparisons and distances do plain integer
	/// work, and any offset, negative or past the end, is handed to at unchanged.
	/// </summary>
	internal struct UncheckedHeadChannelIterator : Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>
	{
		internal cliext.impl.HeadChannelVectorImpl _Mycont;
		internal int _Myoffset;
		public UncheckedHeadChannelIterator(global::cliext.impl.HeadChannelVectorImpl _Cont, int _Offset)
		{
			this._Mycont = _Cont;
			this._Myoffset = _Offset;
		}
		
		[global::System.Runtime.CompilerServices.SpecialName]
		public HeadChannelIterator op_Implicit()
		{
			// Copies container and offset into a HeadChannelIterator field by field, without
			// testing the offset.
			HeadChannelIterator _Tmp;
			_Tmp._Mycont = _Mycont;
			_Tmp._Myoffset = _Myoffset;
			return (_Tmp);
		}
		
		public int get_bias()
		{
			return this._Myoffset;
		}
		
		public object get_node()
		{
			return null;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool valid()
		{
			// Always true, whatever the offset, and even with a null container.
			return (true);
		}

		public object container()
		{
			return (this._Mycont);
		}
		public void StepForward()
		{
			// There is no bound: offset _Mysize steps to _Mysize plus one without complaint.
			++this._Myoffset;
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool equal_to(ref global::cliext.UncheckedHeadChannelIterator _Right)
		{
			// Only the offsets are compared and the containers are ignored, so iterators over two
			// different vectors at the same offset count as equal.
			if (this._Myoffset == _Right._Myoffset)
				return (true);
			else
				return (false);
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// The interface overload adds the null-node test but still never throws, even for an
			// iterator of another container.
			if (this._Myoffset == _Right.get_bias() && null == _Right.get_node())
				return (true);
			else
				return (false);
		}

		public ref global::Wrapper.WHeadChannel get_cref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}

		public ref global::Wrapper.WHeadChannel get_ref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}

		public void StepBack()
		{
			--this._Myoffset;
		}
		public int Shift(int _Offset)
		{
			// The compound assignment both stores and returns the new offset. There is no test, so
			// Shift(-10) from offset 2 yields -8.
			return (this._Myoffset += _Offset);
		}
		public int distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// There is no container test, so the plain offset difference is returned even across
			// two vectors.
			return (this._Myoffset - _Right.get_bias());
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			// Orders by offset, again with no container test.
			return (this._Myoffset < _Right.get_bias());
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static ref global::Wrapper.WHeadChannel op_PointerDereference(ref global::cliext.UncheckedHeadChannelIterator _Left)
		{
			return ref _Left.get_ref();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static global::cliext.UncheckedHeadChannelIterator op_Increment(ref global::cliext.UncheckedHeadChannelIterator _Left)
		{
			// Increments the caller's iterator through the ref and returns a copy of it after the
			// increment, as prefix ++ does.
			++_Left._Myoffset;
			return (_Left);
		}
		
		[global::System.Runtime.CompilerServices.SpecialName]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool op_Equality(ref global::cliext.UncheckedHeadChannelIterator _Right)
		{
			return (equal_to(ref _Right));
		}
		
		[global::System.Runtime.CompilerServices.SpecialName]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
		public bool op_Inequality(ref global::cliext.UncheckedHeadChannelIterator _Right)
		{
			// Defined as the negation of equal_to, so it shares the offset-only comparison.
			return (!equal_to(ref _Right));
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public static global::cliext.UncheckedHeadChannelIterator op_Addition(ref global::cliext.UncheckedHeadChannelIterator _Left, int _Right)
		{
			global::cliext.UncheckedHeadChannelIterator _Tmp = _Left;
			// Only the copy moves, so _Left keeps its offset, and the sum is not tested.
			_Tmp._Myoffset += _Right;
			return (_Tmp);
		}
		
		public global::Wrapper.WHeadChannel this[int _Pos]
		{
			get
			{
				global::cliext.UncheckedHeadChannelIterator _Tmp = op_Addition(ref this, _Pos);
				// The getter returns the element by value, unlike the by-ref indexers of the
				// checked iterators.
				return (_Tmp.get_ref());
			}
			set
			{
				global::cliext.UncheckedHeadChannelIterator _Tmp = op_Addition(ref this, _Pos);
				// Assigns through the ref that at returns for offset plus _Pos. The temporary copy
				// shares _Mycont, so this iterator's own offset does not change.
				_Tmp.get_ref() = value;
			}
		}

		int global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.get_bias()
		{
			return this.get_bias();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.get_node()
		{
			return this.get_node();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.valid()
		{
			return this.valid();
		}
object global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.container()
		{
			return this.container();
		}
void global::Microsoft.VisualC.StlClr.Generic.IBaseIterator<global::Wrapper.WHeadChannel>.next()
		{
			this.StepForward();
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel>.equal_to(global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.equal_to(_Right);
		}
ref global::Wrapper.WHeadChannel global::Microsoft.VisualC.StlClr.Generic.IInputIterator<global::Wrapper.WHeadChannel>.get_cref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}
ref global::Wrapper.WHeadChannel global::Microsoft.VisualC.StlClr.Generic.IOutputIterator<global::Wrapper.WHeadChannel>.get_ref()
		{
			// Unlike in the checked iterators, the output view is permitted here and returns the
			// same ref as get_cref.
			return ref this._Mycont.at(this._Myoffset);
		}
void global::Microsoft.VisualC.StlClr.Generic.IBidirectionalIterator<global::Wrapper.WHeadChannel>.prev()
		{
			this.StepBack();
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.move(int _Offset)
		{
			return this.Shift(_Offset);
		}
int global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.distance(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.distance(_Right);
		}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel>.less_than(global::Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<global::Wrapper.WHeadChannel> _Right)
		{
			return this.less_than(_Right);
		}
	};		
}
