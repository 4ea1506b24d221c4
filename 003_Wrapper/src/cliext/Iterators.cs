/*
 * Each iterator is a container paired with an offset, and every element access goes through the
 * container's at(). Because at() throws outside [0, size), an offset equal to the size (as end()
 * returns) can be compared but not dereferenced. The checked iterators refuse to compare positions
 * in different containers. MathChannelSearchResult compares offsets only and converts to
 * MathChannelIterator for code that wants the checked form.
 */
using System;

namespace cliext
{
	/// <summary>
	/// Checked iterator over HeadChannelVectorImpl, with the rules of HeadChannelIterator2.
	/// </summary>
	internal struct HeadChannelIterator
	{
		internal cliext.impl.HeadChannelVectorImpl _Mycont;
		internal int _Myoffset;

		/// <summary>
		/// This throws ArgumentException when this iterator has no container or the two containers
		/// differ, so a default iterator cannot be compared even with another default one.
		/// </summary>
		public bool equal_to(ref HeadChannelIterator _Right)
		{
			if (this._Mycont != null && this._Mycont == _Right._Mycont)
				return (this._Myoffset == _Right._Myoffset);
			throw new ArgumentException();
		}

		public ref global::Wrapper.WHeadChannel get_ref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}

		/// <summary>
		/// Stepping onto the end offset is allowed, but stepping past it is not. With size 3,
		/// offset 2 becomes 3, and a further next() throws.
		/// </summary>
		public void next()
		{
			if (this._Mycont._Mysize < this._Myoffset + 1)
				throw new InvalidOperationException();
			++this._Myoffset;
		}
	}

	internal struct MathChannelIterator
	{
		internal cliext.impl.MathChannelVectorImpl _Mycont;
		internal int _Myoffset;

		public bool equal_to(ref MathChannelIterator _Right)
		{
			if (this._Mycont != null && this._Mycont == _Right._Mycont)
				return (this._Myoffset == _Right._Myoffset);
			throw new ArgumentException();
		}

		public ref global::Wrapper.WMathChannel get_ref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}
	}

	/// <summary>
	/// Unchecked iterator over MathChannelVectorImpl, with the rules of UncheckedHeadChannelIterator.
	/// </summary>
	internal struct MathChannelSearchResult
	{
		internal cliext.impl.MathChannelVectorImpl _Mycont;
		internal int _Myoffset;

		public MathChannelIterator op_Implicit()
		{
			return (new MathChannelIterator { _Mycont = _Mycont, _Myoffset = _Myoffset });
		}

		public bool equal_to(ref MathChannelSearchResult _Right)
		{
			// Only the offsets are compared here. Two results from different containers at the
			// same offset count as equal.
			return (this._Myoffset == _Right._Myoffset);
		}

		public ref global::Wrapper.WMathChannel get_ref()
		{
			return ref this._Mycont.at(this._Myoffset);
		}

		/// <summary>
		/// The operand is advanced in place, with no bound check, and a copy of it is returned.
		/// </summary>
		public static MathChannelSearchResult op_Increment(ref MathChannelSearchResult _Left)
		{
			++_Left._Myoffset;
			return (_Left);
		}
	}
}
