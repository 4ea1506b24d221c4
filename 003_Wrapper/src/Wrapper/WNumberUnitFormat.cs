using System;
using System.Globalization;

namespace Wrapper
{
    /// <summary>
    /// Reads numbers as the user types them: a number, optionally followed by an SI prefix and
    /// the units, e.g. "1.5 mW" is 0.0015. With no units given, any text after the prefix is
    /// taken for the units.
    /// </summary>
    public class WNumberUnitFormat
    {
        private readonly string m_units;
        private readonly IFormatProvider m_format;

        /// <summary>
        /// A null format reads numbers in the current culture.
        /// </summary>
        public WNumberUnitFormat(string units, IFormatProvider format)
        {
            m_units = units;
            m_format = format ?? CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Null when the text does not start with a number, or when units were given and the text
        /// after the number is neither they nor an SI prefix followed by them.
        /// </summary>
        public double? Parse(string text)
        {
            if (text == null)
                return null;
            text = text.Trim();
            double value = 0;
            int length = text.Length;
            while (length > 0 && !double.TryParse(text.Substring(0, length), NumberStyles.Float, m_format, out value))
                length--;
            if (length == 0)
                return null;
            string suffix = text.Substring(length).Trim();
            if (m_units != null && suffix.EndsWith(m_units, StringComparison.Ordinal))
                suffix = suffix.Substring(0, suffix.Length - m_units.Length).Trim();
            if (suffix.Length == 0)
                return value;
            foreach (IGraphChannelSetup.DisplayUnit unit in GraphUnitTables.SiUnits(string.Empty))
            {
                if (unit.Symbol.Length > 0 && suffix.StartsWith(unit.Symbol, StringComparison.Ordinal) && (m_units == null || suffix.Length == unit.Symbol.Length))
                    return value / unit.DisplayScaling;
            }
            return m_units == null ? value : (double?)null;
        }
    }
}
