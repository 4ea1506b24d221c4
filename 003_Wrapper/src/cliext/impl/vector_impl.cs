/*
 * Elements occupy the first _Mysize slots of _Myarray, which may be longer. Inserts and erases
 * shift the tail in place with Array.Copy. The typed subclasses add end() iterators placed at
 * offset _Mysize.
 */
using System;
using System.Collections;

namespace cliext.impl
{
	/// <summary>
	/// Variable size array: _Myarray holds _Mysize elements, and size() is also the end offset.
	/// </summary>
	internal class vector_impl<TValue> : Microsoft.VisualC.StlClr.IVector<TValue>, IEnumerable, IDisposable
	{
		/// <summary>
		/// Starting with an empty array rather than null lets at, insert_n and erase_n run on a new
		/// vector without a null check.
		/// </summary>
		internal TValue[] _Myarray = new TValue[0];
		internal int _Mysize;

		public vector_impl()
		{
		}

		public vector_impl(vector_impl<TValue> _Right)
		{	// construct by copying _Right
			// Clone gives the copy its own array, so inserting into or erasing from one vector
			// leaves the other unchanged. Elements of a reference type are still shared.
			_Myarray = (TValue[])_Right._Myarray.Clone();
			_Mysize = _Right._Mysize;
		}

		/// <summary>
		/// This always builds a vector_impl&lt;TValue&gt;, and no subclass shown here overrides it.
		/// </summary>
		public virtual object Clone()
		{
			return (new vector_impl<TValue>(this));
		}

		public int size()
		{
			return (_Mysize);
		}

		/// <summary>
		/// The returned reference points into the current array. An insert_n that resizes replaces
		/// the array, so a reference taken earlier then points at the old one.
		/// </summary>
		public ref TValue at(int _Pos)
		{
			if (_Pos < 0 || _Mysize <= _Pos)
				throw new ArgumentOutOfRangeException("_Pos");
			return ref _Myarray[_Pos];
		}

		public TValue this[int _Pos]
		{
			get { return (at(_Pos)); }
			set { at(_Pos) = value; }
		}

		public void insert_n(int _Where, int _Count, TValue _Val)
		{	// insert _Count * _Val at _Where
			if (_Where < 0 || _Mysize < _Where || _Count < 0)
				throw new ArgumentOutOfRangeException("_Where");
			// Capacity at least doubles. With length 4 and size 3, inserting 2 grows the array to
			// Max(5, 8) = 8.
			if (_Myarray.Length < _Mysize + _Count)
				Array.Resize(ref _Myarray, Math.Max(_Mysize + _Count, _Myarray.Length * 2));
			// This moves the tail [_Where, _Mysize) right by _Count, and Array.Copy handles the
			// overlap. With size 3, inserting 1 at offset 1 moves elements 1..2 to 2..3.
			Array.Copy(_Myarray, _Where, _Myarray, _Where + _Count, _Mysize - _Where);
			for (int _Idx = _Where; _Idx < _Where + _Count; ++_Idx)
				_Myarray[_Idx] = _Val;
			_Mysize += _Count;
		}

		public void erase_n(int _First, int _Last)
		{	// erase [_First, _Last)
			// _Last may equal _Mysize, and an empty range (_First == _Last) changes nothing.
			if (_First < 0 || _Last < _First || _Mysize < _Last)
				throw new ArgumentOutOfRangeException("_First");
			Array.Copy(_Myarray, _Last, _Myarray, _First, _Mysize - _Last);
			_Mysize -= _Last - _First;
			// This resets the vacated tail slots to default. With size 5, erasing [1, 3) copies
			// elements 3..4 to 1..2, sets the size to 3 and clears slots 3..4.
			Array.Clear(_Myarray, _Mysize, _Last - _First);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (new Microsoft.VisualC.StlClr.VectorEnumerator<TValue>(this, 0));
		}

		public void Dispose()
		{	// destroy the vector: erase all elements
			// This empties the vector but keeps the array and its capacity.
			erase_n(0, _Mysize);
		}
	}

	internal class HeadChannelVectorImpl : vector_impl<Wrapper.WHeadChannel>
	{
		public HeadChannelVectorImpl()
		{
		}

		public HeadChannelVectorImpl(HeadChannelVectorImpl _Right)
			: base(_Right)
		{
		}

		/// <summary>
		/// The offset equals the size, so this iterator marks the end and cannot be dereferenced.
		/// </summary>
		public HeadChannelIterator end()
		{
			return (new HeadChannelIterator { _Mycont = this, _Myoffset = _Mysize });
		}
	}

	internal class ChannelVectorBase : HeadChannelVectorImpl
	{
		public ChannelVectorBase()
		{
		}

		public ChannelVectorBase(ChannelVectorBase _Right)
			: base(_Right)
		{
		}
	}

	internal class MathChannelVectorImpl : vector_impl<Wrapper.WMathChannel>
	{
		public MathChannelIterator end()
		{
			return (new MathChannelIterator { _Mycont = this, _Myoffset = _Mysize });
		}
	}

	internal class FileInfoVectorImpl : vector_impl<Wrapper.WFileInfo>, Microsoft.VisualC.StlClr.Generic.IRandomAccessContainer<Wrapper.WFileInfo>
	{
	}
}
