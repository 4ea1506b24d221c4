// Stand-in for the STL/CLR library (Microsoft.VisualC.STLCLR.dll), which Mono lacks: the iterator and container interfaces the wrapper names.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.VisualC.StlClr.Generic
{
    public interface IBaseIterator<TValue>
    {
        int get_bias();
        object get_node();
        bool valid();
        object container();
        void next();
    }

    public interface IInputIterator<TValue> : IBaseIterator<TValue>
    {
        bool equal_to(IInputIterator<TValue> _Right);
        ref TValue get_cref();
    }

    public interface IOutputIterator<TValue> : IBaseIterator<TValue>
    {
        ref TValue get_ref();
    }

    public interface IForwardIterator<TValue> : IInputIterator<TValue>, IOutputIterator<TValue> { }

    public interface IBidirectionalIterator<TValue> : IForwardIterator<TValue>
    {
        void prev();
    }

    public interface IRandomAccessIterator<TValue> : IBidirectionalIterator<TValue>
    {
        int move(int _Offset);
        int distance(IRandomAccessIterator<TValue> _Right);
        bool less_than(IRandomAccessIterator<TValue> _Right);
    }

    public interface IRandomAccessContainer<TValue> { }

    /// <summary>
    /// Unlike the STL/CLR class, which implements IRandomAccessIterator&lt;TValue&gt; with
    /// stepping, comparing and element access, this one only keeps its container and offset and
    /// hands them back.
    /// </summary>
    public class ContainerRandomAccessIterator<TValue>
    {
        private readonly IRandomAccessContainer<TValue> m_cont;
        private readonly int m_offset;

        public ContainerRandomAccessIterator(IRandomAccessContainer<TValue> cont, int offset)
        {
            m_cont = cont;
            m_offset = offset;
        }

        public object container() { return m_cont; }
        public int get_bias() { return m_offset; }
    }
}

namespace Microsoft.VisualC.StlClr
{
    /// <summary>
    /// The STL/CLR IVector also has members to add, insert, erase and clear; only size and at are
    /// here.
    /// </summary>
    public interface IVector<TValue>
    {
        int size();
        ref TValue at(int pos);
    }

    public class VectorEnumerator<TValue> : IEnumerator<TValue>
    {
        private readonly IVector<TValue> m_cont;
        private readonly int m_first;
        private int m_pos;

        public VectorEnumerator(IVector<TValue> cont, int first)
        {
            m_cont = cont;
            m_first = first;
            m_pos = first - 1;
        }

        public TValue Current { get { return m_cont.at(m_pos); } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_pos < m_cont.size(); }
        public void Reset() { m_pos = m_first - 1; }
        public void Dispose() { }
    }
}
