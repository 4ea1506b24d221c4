using System;
using Mode = CHead.CMeasurementMode;

namespace Wrapper
{
    /// <summary>
    /// One kind of graph. NameId is the stable name stored in settings and Id its place among the
    /// types; each type says in which measurement modes it can show, whether it needs a live
    /// channel, whether a log needs time stamps for it, and whether one graph of it can show
    /// several channels.
    /// </summary>
    public sealed class GraphType
    {
        public static readonly GraphType Line = new GraphType(0, "Line", m => m != Mode.exposure, false, true, true);
        public static readonly GraphType Needle = new GraphType(1, "Needle", m => m != Mode.exposure, true, false, false);
        public static readonly GraphType Histogram = new GraphType(2, "Histogram", m => m != Mode.exposure, false, false, true);
        public static readonly GraphType Stability = new GraphType(3, "Stability", m => m != Mode.exposure && !IsEnergy(m), false, true, false);
        public static readonly GraphType Pulse = new GraphType(4, "Pulse", IsEnergy, false, false, true);
        public static readonly GraphType Position = new GraphType(5, "Position", m => m == Mode.trackPower || m == Mode.trackEnergy, false, false, false);
        public static readonly GraphType Exposure = new GraphType(6, "Exposure", m => m == Mode.exposure, true, false, false);

        internal static readonly GraphType[] s_all = { Line, Needle, Histogram, Stability, Pulse, Position, Exposure };

        private readonly Func<Mode, bool> m_modes;
        private readonly bool m_liveOnly;
        private readonly bool m_needsTime;

        private GraphType(int id, string nameId, Func<Mode, bool> modes, bool liveOnly, bool needsTime, bool canMultiChannel)
        {
            Id = id;
            NameId = nameId;
            m_modes = modes;
            m_liveOnly = liveOnly;
            m_needsTime = needsTime;
            CanMultiChannel = canMultiChannel;
        }

        public int Id { get; }

        public string NameId { get; }

        public string Name { get { return NameId; } }

        public bool CanMultiChannel { get; }

        public bool NeedsTime()
        {
            return m_needsTime;
        }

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
