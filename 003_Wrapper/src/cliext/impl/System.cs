namespace cliext.impl
{
	[System.Reflection.DefaultMember("Item")]
	internal class HeadChannelList
		: ChannelVectorBase, System.Collections.Generic.ICollection<Wrapper.WHeadChannel>, System.Collections.Generic.IEnumerable<Wrapper.WHeadChannel>, System.Collections.Generic.IList<Wrapper.WHeadChannel>
	{	// represent an CLI vector as an STL/CLR vector
		public HeadChannelList(HeadChannelList _Right)
			: base((ChannelVectorBase)_Right)
		{	// construct by copying existing vector
		}

		int System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.Count
		{
			get { return (_Mysize); }
		}

		bool System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.IsReadOnly
		{
			get { return (false); }
		}

		void System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.CopyTo(Wrapper.WHeadChannel[] _Dest, int _First)
		{	// copy elements to array
			// Copies from the last element down to index 0; if _Dest is too short, the array write
			// throws after the tail elements have already been stored.
			for (int _Idx = _Mysize; 0 <= --_Idx; )
				_Dest[_Idx + _First] = at(_Idx);
		}

		System.Collections.Generic.IEnumerator<Wrapper.WHeadChannel>
			System.Collections.Generic.IEnumerable<Wrapper.WHeadChannel>.GetEnumerator()
		{	// create an enumerator
			// The enumerator starts at index 0 and reads through this vector's IVector view.
			return (new Microsoft.VisualC.StlClr.VectorEnumerator<Wrapper.WHeadChannel>((Microsoft.VisualC.StlClr.IVector<Wrapper.WHeadChannel>)this, 0));
		}

		void System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.Add(Wrapper.WHeadChannel _Val)
		{	// insert an element at end
			// Inserting at _Mysize appends after the current last element.
			insert_n(_Mysize, 1, _Val);
		}

		void System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.Clear()
		{	// erase all elements
			erase_n(0, _Mysize);
		}

		bool System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.Contains(Wrapper.WHeadChannel _Val)
		{	// test if value in vector
			for (int _Idx = 0; _Idx != _Mysize; ++_Idx)
				if (_Val.Equals((object)at(_Idx)))
					return (true);	// found, test for equality
			return (false);
		}

		bool System.Collections.Generic.ICollection<Wrapper.WHeadChannel>.Remove(Wrapper.WHeadChannel _Val)
		{	// erase first matching element from vector
			for (int _Idx = 0; _Idx != _Mysize; ++_Idx)
				if (_Val.Equals((object)at(_Idx)))
				{	// found, erase and quit
					// erase_n takes a first and an end-exclusive last index, not a count, so _Idx
					// + 1 removes exactly one element.
					erase_n(_Idx, _Idx + 1);
					return (true);
				}
			return (false);
		}

		int System.Collections.Generic.IList<Wrapper.WHeadChannel>.IndexOf(Wrapper.WHeadChannel _Val)
		{	// find index of element that matches _Val
			for (int _Idx = 0; _Idx < _Mysize; ++_Idx)
				if ((object)at(_Idx) == (object)_Val)
					return (_Idx);	// found a match
			return (-1);
		}

		void System.Collections.Generic.IList<Wrapper.WHeadChannel>.Insert(int _Idx, Wrapper.WHeadChannel _Val)
		{	// insert element at _Idx
			insert_n(_Idx, 1, _Val);
		}

		void System.Collections.Generic.IList<Wrapper.WHeadChannel>.RemoveAt(int _Idx)
		{	// erase element at _Idx
			// The second argument is an end index, not a count; this erases only the element at
			// _Idx.
			erase_n(_Idx, _Idx + 1);
		}

		public HeadChannelList()
		{	// construct empty vector
		}
	}

	[System.Reflection.DefaultMember("Item")]
	internal class HeadChannelListBase
		: HeadChannelList
	{	// variable size array of WHeadChannel objects
		public HeadChannelListBase(HeadChannelListBase _Right)
			: base((HeadChannelList)_Right)
		{	// construct by copying _Right
		}

		public HeadChannelListBase()
		{	// construct empty vector
		}
	}
}

namespace cliext
{
	[System.Reflection.DefaultMember("Item")]
	internal class CloneableHeadChannelList
		: cliext.impl.HeadChannelListBase
	{	// variable size array of WHeadChannel objects
		public CloneableHeadChannelList(CloneableHeadChannelList _Right)
			: base((cliext.impl.HeadChannelListBase)_Right)
		{	// construct by copying _Right
		}

		/// <summary>
		/// Builds a new list through the copy constructor, so the result has the same elements as
		/// this one.
		/// </summary>
		public override object Clone()
		{	// construct by cloning
			return (new CloneableHeadChannelList(this));
		}

		public CloneableHeadChannelList()
		{	// construct empty vector
		}
	}
}
