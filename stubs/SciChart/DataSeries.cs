// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): data series hold their points, nothing draws.
using System;
using System.Collections;
using System.Collections.Generic;
using Abt.Controls.SciChart.Visuals;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public interface IDataSeries
    {
        IList YValues { get; }
    }

    public interface IXyDataSeries<TX, TY> : IDataSeries where TX : IComparable where TY : IComparable
    {
        int Count { get; }
        new IList<TY> YValues { get; }
        IList<TX> XValues { get; }
        void Append(TX x, TY y);
        void RemoveRange(int startIndex, int count);
    }

    public class XyDataSeries<TX, TY> : IXyDataSeries<TX, TY> where TX : IComparable where TY : IComparable
    {
        /// <summary>
        /// These are plain lists with no locking, where SciChart's data series lock on their
        /// SyncRoot, so appends and removals from two threads are not guarded here.
        /// </summary>
        private readonly List<TX> m_x = new List<TX>();
        private readonly List<TY> m_y = new List<TY>();

        /// <summary>Largest number of points kept; the oldest go first. Null keeps all.</summary>
        public int? FifoCapacity { get; set; }

        public int Count { get { return m_x.Count; } }
        public bool HasValues { get { return m_x.Count > 0; } }
        public IList<TX> XValues { get { return m_x; } }
        public IList<TY> YValues { get { return m_y; } }
        IList IDataSeries.YValues { get { return m_y; } }

        public void Append(TX x, TY y)
        {
            m_x.Add(x);
            m_y.Add(y);
            if (FifoCapacity.HasValue && m_x.Count > FifoCapacity.Value)
                RemoveRange(0, m_x.Count - FifoCapacity.Value);
        }

        public void RemoveRange(int startIndex, int count)
        {
            m_x.RemoveRange(startIndex, count);
            m_y.RemoveRange(startIndex, count);
        }

        public void Clear() { m_x.Clear(); m_y.Clear(); }

        /// <summary>Nothing draws here, so there is no redraw to hold back.</summary>
        public IUpdateSuspender SuspendUpdates() { return new UpdateSuspender(); }

        private class UpdateSuspender : IUpdateSuspender
        {
            public void Dispose() { }
        }
    }
}

namespace Abt.Controls.SciChart.Visuals
{
    public interface IUpdateSuspender : IDisposable { }
}
