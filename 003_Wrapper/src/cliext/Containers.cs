using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace cliext {
	/// <summary>
	/// Cursor over a non-generic enumerable. The two-argument constructor advances once, and an
	/// empty sequence leaves _Myenum null, which marks the end. The one-argument constructor builds
	/// an end cursor.
	/// </summary>
	internal class EnumerableCursor {
        internal EnumerableCursor(IEnumerable _Cont, IEnumerator _Enum) {
            _Mycont = _Cont;
            _Myenum = _Enum;
            if (!_Myenum.MoveNext())
                _Myenum = null;
        }
        internal EnumerableCursor(IEnumerable _Cont) {
            _Mycont = _Cont;
            _Myenum = null;
        }
        internal IEnumerable _Mycont;
        internal IEnumerator _Myenum;
    }internal class CollectionCursor {
        internal CollectionCursor(ICollection _Cont, IEnumerator _Enum) {
            _Mycont = _Cont;
            _Myenum = _Enum;
            if (!_Myenum.MoveNext())
                _Myenum = null;
        }
        internal CollectionCursor(ICollection _Cont) {
            _Mycont = _Cont;
            _Myenum = null;
        }
        internal ICollection _Mycont;
        internal IEnumerator _Myenum;
    }internal class DictionaryCursor {
        internal DictionaryCursor(IDictionary _Cont, IEnumerator _Enum) {
            _Mycont = _Cont;
            _Myenum = _Enum;
            if (!_Myenum.MoveNext())
                _Myenum = null;
        }
        internal DictionaryCursor(IDictionary _Cont) {
            _Mycont = _Cont;
            _Myenum = null;
        }
        internal IDictionary _Mycont;
        internal IEnumerator _Myenum;
    }
}
namespace cliext {
/// <summary>
/// Random-access iterator over a ChannelVector by integer offset. Valid offsets run from 0 to
/// size() inclusive, and size() is the end position.
/// </summary>
internal class VectorIterator2 : Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object> {
    internal VectorIterator2(ChannelVector _Cont, int _Offset) {
        _Mycont = _Cont;
        _Myoffset = _Offset;
    }

    public virtual Object Clone ()
	{
		return new VectorIterator2(_Mycont, _Myoffset);
	}

    public int get_bias() {
        return _Myoffset;
    }

    /// <summary>
    /// Iterators here carry no node, only an offset. equal_to also requires the other side's node
    /// to be null.
    /// </summary>
    public Object get_node() {
        return null;
    }

    int Microsoft.VisualC.StlClr.Generic.IBaseIterator<Object>.get_bias() {
        return _Myoffset;
    }

    Object Microsoft.VisualC.StlClr.Generic.IBaseIterator<Object>.get_node() {
        return null;
    }

    /// <summary>
    /// The explicit interface members only forward to the public ones below.
    /// </summary>
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    bool Microsoft.VisualC.StlClr.Generic.IBaseIterator<Object>.valid() {
        return valid();
    }

    Object Microsoft.VisualC.StlClr.Generic.IBaseIterator<Object>.container() {
        return _Mycont;
    }

    void Microsoft.VisualC.StlClr.Generic.IBaseIterator<Object>.next() {
        next();
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    bool Microsoft.VisualC.StlClr.Generic.IInputIterator<Object>.equal_to(Microsoft.VisualC.StlClr.Generic.IInputIterator<Object> _Right) {
        return equal_to(_Right);
    }

    ref Object Microsoft.VisualC.StlClr.Generic.IInputIterator<Object>.get_cref() {
        return ref get_cref();
    }

    ref Object Microsoft.VisualC.StlClr.Generic.IOutputIterator<Object>.get_ref() {
        return ref get_ref();
    }

    void Microsoft.VisualC.StlClr.Generic.IBidirectionalIterator<Object>.prev() {
        prev();
    }

    int Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object>.move(int _Offset) {
        return move(_Offset);
    }

    int Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object>.distance(Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object> _Right) {
        return distance(_Right);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    bool Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object>.less_than(Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object> _Right) {
        return less_than(_Right);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool valid() {
        System.GC.KeepAlive(this);
        return _Mycont != null
            && (0 <= _Myoffset && _Myoffset <= _Mycont.size())
            ;
    }

    public object container() {
        return _Mycont;
    }

    public void next() {
        // Advancing past end throws and leaves the offset unchanged. With size 3 and offset 3,
        // next() throws.
        if (!((0 <= (_Myoffset + 1) && (_Myoffset + 1) <= _Mycont.size())))
            throw new System.InvalidOperationException();
        _Myoffset += 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool equal_to(Microsoft.VisualC.StlClr.Generic.IInputIterator<Object> _Right) {
        // Only iterators on the same container instance can be compared. A different or null
        // container throws ArgumentException.
        if (_Mycont != null && (object)_Mycont == _Right.container()) {
            bool result = this._Myoffset == _Right.get_bias() && null == _Right.get_node();
            System.GC.KeepAlive(this);
            return result;
        }
        else
            throw new System.ArgumentException();
    }

    /// <summary>
    /// get_ref returns a reference to the vector's element itself, so writing through it changes
    /// the vector. get_cref copies the element into _Myval and returns a reference to that field,
    /// which the next get_cref call replaces.
    /// </summary>
    public ref Object get_ref() {
        ref Object result = ref _Mycont.at(_Myoffset);
        System.GC.KeepAlive(this);
        return ref result;
    }

    public ref Object get_cref() {
        _Myval = _Mycont[_Myoffset];
        System.GC.KeepAlive(this);
        return ref _Myval;
    }

    public void prev() {
        // Stepping back from offset 0 throws.
        if (!((0 <= (_Myoffset - 1) && (_Myoffset - 1) <= _Mycont.size())))
            throw new System.InvalidOperationException();
        _Myoffset -= 1;
    }

    public int move(int _Offset) {
        // The target offset is checked before it is stored. With offset 2, move(-3) gives -1 and
        // throws, and the offset stays 2.
        int lastOffset = _Myoffset + _Offset;
        if (!(0 <= lastOffset && lastOffset <= _Mycont.size()))
            throw new System.InvalidOperationException();
        _Myoffset = lastOffset;
        return lastOffset;
    }

    public int distance(Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object> _Right) {
        if (_Mycont != null && (object)_Mycont == _Right.container()) {
            // The result is this offset minus the other one. Offsets 5 and 2 give 3.
            int result = _Myoffset - _Right.get_bias();
            System.GC.KeepAlive(this);
            return result;
        }
        else
            throw new System.ArgumentException();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool less_than(Microsoft.VisualC.StlClr.Generic.IRandomAccessIterator<Object> _Right) {
        if (_Mycont != null && (object)_Mycont == _Right.container()) {
            bool result = (this._Myoffset < _Right.get_bias());
            System.GC.KeepAlive(this);
            return result;
        }
        else
            throw new System.ArgumentException();
    }

    /// <summary>
    /// The indexer uses a position relative to _Myoffset, not an absolute position in the vector.
    /// </summary>
    public Object this[int _Pos] {
        get {
            object result = _Mycont[_Myoffset + _Pos];
            System.GC.KeepAlive(this);
            return result;
        }
        set {
            _Mycont[_Myoffset + _Pos] = value;
            System.GC.KeepAlive(this);
        }
    }

    internal ChannelVector _Mycont;

    internal int _Myoffset;

    internal object _Myval;
}
}
