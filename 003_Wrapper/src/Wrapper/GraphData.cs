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
    };
}
