/*
 * Holds per-application logging options: whether a viewer opens automatically, the output format,
 * the flush interval and the time resolution. Setters check their ranges and throw
 * ArgumentOutOfRangeException. The constructors bypass the setters, either applying defaults or
 * copying another instance field by field.
 */
using System;

namespace Wrapper
{
    public class LogPerApplicationSettings
    {
        public enum LogFormatOption
        {
            Regular,
            Excel,
            /// <summary>
            /// This alias shares Regular's underlying value 0, so a format set as
            /// CompletePerInterval reads back as Regular.
            /// </summary>
            CompletePerInterval = Regular
        }

        public Boolean AutomaticViewer;

        private LogFormatOption m_logFormat;
        private int m_flushIntervalSec;
        private int m_timeResolutionMicrosec;

        /// <summary>
        /// Copies all four fields directly, so a null source throws NullReferenceException.
        /// </summary>
        public LogPerApplicationSettings(LogPerApplicationSettings source)
        {
            AutomaticViewer = source.AutomaticViewer;
            m_logFormat = source.m_logFormat;
            m_flushIntervalSec = source.m_flushIntervalSec;
            m_timeResolutionMicrosec = source.m_timeResolutionMicrosec;
        }

        public LogPerApplicationSettings()
        {
            AutomaticViewer = false;
            m_logFormat = LogFormatOption.Excel;
            m_flushIntervalSec = 60;
            m_timeResolutionMicrosec = 1;  // 1 microsecond
        }

        public LogFormatOption LogFormat
        {
            get => m_logFormat;
            set
            {
                // Rejects integers cast to the enum other than 0 and 1, such as
                // (LogFormatOption)2.
                if (!Enum.IsDefined(typeof(LogFormatOption), value)) throw new ArgumentOutOfRangeException();
                m_logFormat = value;
            }
        }

        public int FlushIntervalSec
        {
            get => m_flushIntervalSec;
            set
            {
                if (value < 3) throw new ArgumentOutOfRangeException();  // 3 seconds is the fastest interval to process auto log flush.
                m_flushIntervalSec = value;
            }
        }

        public int TimeResolutionMicrosec
        {
            get => m_timeResolutionMicrosec;
            set
            {
                if (value < 1) throw new ArgumentOutOfRangeException();  // 1 microsecond is the best possible resolution.
                m_timeResolutionMicrosec = value;
            }
        }
    }
}
