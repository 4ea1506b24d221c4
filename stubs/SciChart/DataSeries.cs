// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): data series hold their points, nothing draws.
using System;
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public class XyDataSeries<TX, TY> where TX : IComparable where TY : IComparable
    {
        private readonly List<TX> m_x = new List<TX>();
        private readonly List<TY> m_y = new List<TY>();

        public void Clear() { m_x.Clear(); m_y.Clear(); }
    }
}

namespace Abt.Controls.SciChart.Visuals
{
    public interface IUpdateSuspender : IDisposable { }
}
