using System;

namespace Wrapper
{
    /// <summary>
    /// One sample of graph data: status, value and timestamp.
    /// </summary>
    public struct GraphData
    {
        public GraphDataStatus Status;
        public double Value;
        public DateTime dateTime;

        public GraphData(GraphDataStatus status, double val, DateTime dt)
        {
            Status = status;
            Value = val;
            dateTime = dt;
        }

        /// <summary>
        /// A reading the core hands over (time in ticks); none where the core has no reading.
        /// </summary>
        internal static unsafe GraphData? FromNative(boost.NativeRange* reading)
        {
            return reading == null ? (GraphData?)null : new GraphData((GraphDataStatus)reading->m_status, reading->m_value, new DateTime(reading->m_time));
        }
    };
}
