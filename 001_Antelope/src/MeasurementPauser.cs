/*
 * Stops a head channel when constructed and starts it again when disposed, so a using block pauses
 * measurement for its whole span.
 */
using System;
using Wrapper;

namespace Antelope
{
    public class MeasurementPauser : IDisposable
    {
        WHeadChannel _channel;

        public MeasurementPauser(WHeadChannel channel)
        {
            _channel = channel;
            _channel.Stop();
        }

        void IDisposable.Dispose()
        {
            _channel.Start();
        }
    }
}
