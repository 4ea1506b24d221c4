using System;
using Mode = CHead.CMeasurementMode;

namespace Wrapper
{
    /// <summary>
    /// One kind of graph. NameId is the stable name stored in settings; each type says in which
    /// measurement modes it can show, whether it needs a live channel, and whether a log needs time
    /// stamps for it.
    /// </summary>
    public sealed class GraphType
    {
        public static readonly GraphType Line = new GraphType("Line", m => m != Mode.exposure, false, true);
        public static readonly GraphType Needle = new GraphType("Needle", m => m != Mode.exposure, true, false);
        public static readonly GraphType Histogram = new GraphType("Histogram", m => m != Mode.exposure, false, false);
        public static readonly GraphType Stability = new GraphType("Stability", m => m != Mode.exposure && !IsEnergy(m), false, true);
        public static readonly GraphType Pulse = new GraphType("Pulse", IsEnergy, false, false);
        public static readonly GraphType Position = new GraphType("Position", m => m == Mode.trackPower || m == Mode.trackEnergy, false, false);
        public static readonly GraphType Exposure = new GraphType("Exposure", m => m == Mode.exposure, true, false);

        private static readonly GraphType[] s_all = { Line, Needle, Histogram, Stability, Pulse, Position, Exposure };

        private readonly Func<Mode, bool> m_modes;
        private readonly bool m_liveOnly;
        private readonly bool m_needsTime;

        private GraphType(string nameId, Func<Mode, bool> modes, bool liveOnly, bool needsTime)
        {
            NameId = nameId;
            m_modes = modes;
            m_liveOnly = liveOnly;
            m_needsTime = needsTime;
        }

        public string NameId { get; }

        private static bool IsEnergy(Mode mode)
        {
            return mode == Mode.energy || mode == Mode.trackEnergy;
        }

        public static bool IsValidNameId(string nameId)
        {
            return Array.Exists(s_all, t => t.NameId == nameId);
        }

        public static GraphType FromNameId(string nameId)
        {
            GraphType type = Array.Find(s_all, t => t.NameId == nameId);
            if (type == null)
                throw new ArgumentException("Invalid NameId");
            return type;
        }

        /// <summary>
        /// A log viewer shows no live-only type, and a time-based type only when the log has time
        /// stamps.
        /// </summary>
        public bool CanShowInMode(Mode mode, bool logViewer, bool hasTime)
        {
            if (logViewer && (m_liveOnly || (m_needsTime && !hasTime)))
                return false;
            return m_modes(mode);
        }
    }
}
