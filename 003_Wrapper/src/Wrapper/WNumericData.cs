using System;

namespace Wrapper
{
    /// <summary>
    /// A reading as the numeric display shows it: its text and how it stands against the range
    /// and the pass/fail limits.
    /// </summary>
    public struct WNumericData
    {
        public static readonly WNumericData Empty = new WNumericData { flag = NumericFlags.Regular, numericStr = string.Empty };

        public NumericFlags flag { get; set; }
        public string numericStr { get; set; }
    }

    /// <summary>
    /// One line of a channel's statistics: which statistic, and its value as text.
    /// </summary>
    public struct WStatisticsItem
    {
        public WStatistics statisticsId;
        public string Data;
    }

    /// <summary>
    /// What the stability graph reports with each update: the last position, the centre and
    /// spread of the positions, and how many there were.
    /// </summary>
    public struct WStabilityNumeric
    {
        public TimeSpan elapsedTime;
        public int samplesSize;
        public int errorCount;
        public double lastPositionX, lastPositionY;
        public double dXCenter, dYCenter;
        public double dAzimuth;
        public double dXStability, dYStability, dPosStability;
    }
}
