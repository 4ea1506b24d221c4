using System;
using Unit = Wrapper.IGraphChannelSetup.DisplayUnit;

namespace Wrapper
{
    /// <summary>
    /// Unit lists for the graph setup initializers, ordered from the largest unit to the smallest,
    /// so that the last unit that fits the display range gives the most digits.
    /// </summary>
    static class GraphUnitTables
    {
        private static readonly string[] s_prefixes = { "M", "k", "", "m", "\u00b5", "n", "p" };

        public static Unit[] SingleUnit(string symbol)
        {
            return new[] { new Unit(1.0, symbol) };
        }

        /// <summary>
        /// From mega to pico: "mW" scales 1000 and "MW" 1e-6.
        /// </summary>
        public static Unit[] SiUnits(string symbol)
        {
            Unit[] units = new Unit[s_prefixes.Length];
            for (int i = 0; i < units.Length; i++)
                units[i] = new Unit(Math.Pow(10, 3 * (i - 2)), s_prefixes[i] + symbol);
            return units;
        }

        /// <summary>
        /// Powers of ten in steps of three, from E+9 to E-15; "E-3" scales 1000.
        /// </summary>
        public static Unit[] ExponentUnits()
        {
            Unit[] units = new Unit[9];
            for (int i = 0; i < units.Length; i++)
                units[i] = new Unit(Math.Pow(10, 3 * (i - 3)), (i <= 3 ? "E+" : "E-") + Math.Abs(9 - 3 * i));
            return units;
        }
    }
}
