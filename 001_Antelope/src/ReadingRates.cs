/*
 * Maps a reading-rate index to its display label and to the number of readings it keeps one of.
 * Index 0 means every reading is kept.
 */
namespace Antelope
{
    class ReadingRates
    {
        private static int[] rates = { 0, 3, 10, 30, 100, 300, 1000 };

        public static int RatesSize()   // Number of rates
        {
            return rates.Length;
        }
        /// <summary>
        /// For example, i = 3 gives "One out of 30". An index at or past the table's end gives an
        /// empty label.
        /// </summary>
        public static string RateString(int i)
        {
            if (i == 0)
                return "Store All Readings";
            else if (i < rates.Length)
                return string.Format("One out of {0}", rates[i]);
            else
                return "";
        }
        /// <summary>
        /// An index at or past the end returns 0, the same value index 0 holds.
        /// </summary>
        public static int RateValue(int i)
        {
            if (i < rates.Length)
                return rates[i];
            else
                return 0;
        }
    }
}
