/*
 * Wraps a native channels log that a channel group hands over. Start, Stop and Pause go straight
 * to it, CheckLogStatus copies its status into WLogStatus, and Dispose destroys and frees it.
 */
using System;

namespace Wrapper
{
    public struct WLogStatus
    {
        public bool completed;
        public double countdown_s;
        public double elapsedTime_s;
        public int progressPercent;
        public int readingCount;
    }

    /// <summary>
    /// Owns the native log of a channel group and frees it on Dispose.
    /// </summary>
    public class WChannelsLog : IDisposable
    {
        /// <summary>
        /// This is null after Dispose, and every other member dereferences it, so they all need a
        /// log that has not been disposed.
        /// </summary>
        private unsafe CChannelsLog* m_native;

        internal unsafe WChannelsLog(CChannelsLog* native)
        {
            m_native = native;
        }

        internal unsafe void Start(CLogConfig* config)
        {
            m_native->Start(config);
            GC.KeepAlive(this);
        }

        public unsafe void Stop()
        {
            m_native->Stop();
            GC.KeepAlive(this);
        }

        public unsafe void Pause()
        {
            m_native->Pause();
            GC.KeepAlive(this);
        }

        public unsafe WLogStatus CheckLogStatus()
        {
            CChannelsLog.Status status = m_native->CheckLogStatus();
            GC.KeepAlive(this);
            // Copies field by field, so the returned struct holds plain values and no pointer into
            // the native log.
            return new WLogStatus { completed = status.completed, countdown_s = status.countdown_s, elapsedTime_s = status.elapsedTime_s, progressPercent = status.progressPercent, readingCount = status.readingCount };
        }

        public unsafe void Dispose()
        {
            if (m_native != null)
            {
                // The log is destroyed before its memory is freed, and the pointer is then cleared
                // so a second Dispose skips both steps.
                Module1.DestroyChannelsLog(m_native);
                Module1.delete(m_native, (uint)sizeof(CChannelsLog));
            }
            m_native = null;
            GC.SuppressFinalize(this);
        }
    }
}
