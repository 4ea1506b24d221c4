/*
 * Exposes a channel's calculation settings by reading and writing the settings block inside that
 * native channel directly, with no managed copy. Every access goes through Native, then
 * GC.KeepAlive, and writes then call Changed. Modes and the average window pass straight through.
 * Numeric values go through ToText and FromText in the current culture. The SetXAsCurrent methods
 * and UnapplyCalculations call into the native block. FormatNumber does not touch the channel: it
 * picks an SI prefix from GraphUnitTables.
 */
using System;
using System.Globalization;

namespace Wrapper
{
    /// <summary>
    /// Holds the channel pointer it was given; nothing here frees it.
    /// The values the user types (offset, scale factor, dB offset, normalize reference, density
    /// sizes) are text here and numbers in the core; text that is no number throws
    /// BadCalculationSettingException and changes nothing.
    /// </summary>
    public class WCalculationSettings
    {
        unsafe private CChannel* m_channel;

        public unsafe WCalculationSettings(CChannel* channel)
        {
            m_channel = channel;
        }

        /// <summary>
        /// The address is taken afresh on each access, so writes land in the channel's own memory
        /// and reads see its current value.
        /// </summary>
        private unsafe CalculationSettings* Native { get { return &m_channel->m_calculation; } }

        /// <summary>
        /// Told of every change, so the channel raises CalculationChangedEvent.
        /// </summary>
        internal Action m_changed;

        /// <summary>
        /// A local copy keeps the null test and the call on the same delegate; with no handler set,
        /// nothing happens.
        /// </summary>
        private void Changed()
        {
            Action handler = m_changed;
            if (handler != null) handler();
        }

        private static string ToText(double value)
        {
            // Uses the current culture, so 1.5 becomes "1,5" where the comma is the decimal
            // separator; FromText reads the same culture back.
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private static double FromText(string text)
        {
            double value;
            // NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
            // exponent, but no group separators. So "1e-3" gives 0.001, while "1,000" fails under
            // an English culture and throws.
            if (text == null || !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                throw new BadCalculationSettingException();
            return value;
        }

        /// <summary>
        /// Each setter writes first and calls Changed after, so a handler reading the property sees
        /// the new value. GC.KeepAlive keeps this object reachable until the native access has
        /// finished.
        /// </summary>
        public unsafe bool AverageMode { get { var ret = Native->averageMode; GC.KeepAlive(this); return ret; } set { Native->averageMode = value; GC.KeepAlive(this); Changed(); } }
        /// <summary>
        /// Averaging window in microseconds.
        /// </summary>
        public unsafe int AverageWindow { get { var ret = Native->averageWindow; GC.KeepAlive(this); return ret; } set { Native->averageWindow = value; GC.KeepAlive(this); Changed(); } }

        public unsafe bool OffsetMode { get { var ret = Native->offsetMode; GC.KeepAlive(this); return ret; } set { Native->offsetMode = value; GC.KeepAlive(this); Changed(); } }
        public unsafe string Offset { get { var ret = ToText(Native->offset); GC.KeepAlive(this); return ret; } set { Native->offset = FromText(value); GC.KeepAlive(this); Changed(); } }
        /// <summary>
        /// Runs the native method and then reports a change, so listeners re-read Offset; the DB
        /// offset and normalize variants work the same way.
        /// </summary>
        public unsafe void SetOffsetAsCurrent() { Native->SetOffsetAsCurrent(); GC.KeepAlive(this); Changed(); }

        public unsafe bool ScaleFactorMode { get { var ret = Native->scaleFactorMode; GC.KeepAlive(this); return ret; } set { Native->scaleFactorMode = value; GC.KeepAlive(this); Changed(); } }
        public unsafe string ScaleFactor { get { var ret = ToText(Native->scaleFactor); GC.KeepAlive(this); return ret; } set { Native->scaleFactor = FromText(value); GC.KeepAlive(this); Changed(); } }

        public unsafe bool DBmMode { get { var ret = Native->dbmMode; GC.KeepAlive(this); return ret; } set { Native->dbmMode = value; GC.KeepAlive(this); Changed(); } }
        public unsafe bool DBOffsetMode { get { var ret = Native->dbOffsetMode; GC.KeepAlive(this); return ret; } set { Native->dbOffsetMode = value; GC.KeepAlive(this); Changed(); } }
        public unsafe string DBOffset { get { var ret = ToText(Native->dbOffset); GC.KeepAlive(this); return ret; } set { Native->dbOffset = FromText(value); GC.KeepAlive(this); Changed(); } }
        public unsafe void SetDBOffsetAsCurrent() { Native->SetDBOffsetAsCurrent(); GC.KeepAlive(this); Changed(); }

        public unsafe bool NormalizedMode { get { var ret = Native->normalizedMode; GC.KeepAlive(this); return ret; } set { Native->normalizedMode = value; GC.KeepAlive(this); Changed(); } }
        public unsafe string NormalizedRef { get { var ret = ToText(Native->normalizedRef); GC.KeepAlive(this); return ret; } set { Native->normalizedRef = FromText(value); GC.KeepAlive(this); Changed(); } }
        public unsafe void SetNormalizedAsCurrent() { Native->SetNormalizedAsCurrent(); GC.KeepAlive(this); Changed(); }

        public unsafe bool DensityMode { get { var ret = Native->densityMode; GC.KeepAlive(this); return ret; } set { Native->densityMode = value; GC.KeepAlive(this); Changed(); } }
        /// <summary>
        /// The enum is cast to and from the native int with no range check, so its values must
        /// match the native codes.
        /// </summary>
        public unsafe DensityType DensityType { get { var ret = (DensityType)Native->densityType; GC.KeepAlive(this); return ret; } set { Native->densityType = (int)value; GC.KeepAlive(this); Changed(); } }
        public unsafe string DensityWidth { get { var ret = ToText(Native->densityWidth); GC.KeepAlive(this); return ret; } set { Native->densityWidth = FromText(value); GC.KeepAlive(this); Changed(); } }
        public unsafe string DensityHeight { get { var ret = ToText(Native->densityHeight); GC.KeepAlive(this); return ret; } set { Native->densityHeight = FromText(value); GC.KeepAlive(this); Changed(); } }
        public unsafe string DensityDiameter { get { var ret = ToText(Native->densityDiameter); GC.KeepAlive(this); return ret; } set { Native->densityDiameter = FromText(value); GC.KeepAlive(this); Changed(); } }

        /// <summary>
        /// Turns a value with the calculations applied back into the reading it came from.
        /// </summary>
        public unsafe double UnapplyCalculations(double value) { var ret = Native->Unapply(value); GC.KeepAlive(this); return ret; }

        /// <summary>
        /// The number with the SI prefix that leaves one to three digits before the point, e.g.
        /// 0.0015 and "W" give "1.5 mW"; a number that is not finite, such as an unset limit, gives
        /// noNumber.
        /// </summary>
        public string FormatNumber(double number, string units, string noNumber)
        {
            if (double.IsNaN(number) || double.IsInfinity(number))
                return noNumber;
            // Only the order and scalings of the table matter for the choice; the symbol shown
            // comes from the chosen entry.
            IGraphChannelSetup.DisplayUnit[] prefixed = GraphUnitTables.SiUnits(units);
            // Zero keeps the third entry, since no scaling brings 0 up to 1.
            IGraphChannelSetup.DisplayUnit unit = prefixed[2];
            if (number != 0)
            {
                // Walks the table in order and stops at the first unit that scales the number to
                // an absolute value of 1 or more; if none does, the last entry is used.
                foreach (IGraphChannelSetup.DisplayUnit candidate in prefixed)
                {
                    unit = candidate;
                    if (Math.Abs(number * unit.DisplayScaling) >= 1)
                        break;
                }
            }
            // "0.###" keeps up to three decimals and drops trailing zeros: 1.23456 gives "1.235"
            // and 1.5 gives "1.5".
            return (number * unit.DisplayScaling).ToString("0.###", CultureInfo.CurrentCulture) + " " + unit.Symbol;
        }
    }
}
