using Wrapper;

namespace Antelope
{
    /// <summary>
    /// One line of the statistics list: which statistic, and its value as text.
    /// </summary>
    public class StatisticsItem
    {
        public StatisticsItem(WStatisticsItem item)
        {
            StatisticsId = item.statisticsId;
            Data = item.Data;
        }

        public WStatistics StatisticsId { get; private set; }
        public string Data { get; private set; }
    }
}
