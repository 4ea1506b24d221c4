/*
 * Builds a reusable GraphType filter from a measurement mode, a log-viewer flag and a has-time
 * flag. Make captures the three values in a new instance and returns its Eval bound as a Func.
 * Each call then forwards to GraphType.CanShowInMode, so that method alone decides the result.
 */
using System;
using System.Runtime.InteropServices;

namespace Wrapper.GraphTypeFilters
{
    class CanShowInModeFunc
    {
        private CHead.CMeasurementMode m_measurMode;
        private bool m_logViewer;
        private bool m_hasTime;

        public CanShowInModeFunc(CHead.CMeasurementMode mMode, [MarshalAs(UnmanagedType.U1)] bool logViewer, [MarshalAs(UnmanagedType.U1)] bool hasTime)
        {
            m_measurMode = mMode;
            m_logViewer = logViewer;
            m_hasTime = hasTime;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Eval(GraphType type)
        {
            return type.CanShowInMode(m_measurMode, m_logViewer, m_hasTime);
        }
        public static Func<GraphType, bool> Make(CHead.CMeasurementMode mMode, [MarshalAs(UnmanagedType.U1)] bool logViewer, [MarshalAs(UnmanagedType.U1)] bool hasTime)
        {
            CanShowInModeFunc canShowInModeFunc = new CanShowInModeFunc(mMode, logViewer, hasTime);
            // The delegate keeps the captured instance alive, so later changes to the caller's
            // arguments do not affect the filter.
            return new Func<GraphType, bool>(canShowInModeFunc.Eval);
        }
    }
}
