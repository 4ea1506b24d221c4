/*
 * Maps each channel to one cleanup action, runs and forgets that action when the channel goes
 * away, and runs whatever is left on Dispose.
 */
using System;
using System.Collections.Generic;
using Wrapper;

namespace Antelope
{
    public class ChannelCleanupHandlers
    {
        private IDictionary<WChannel, Action> _cleanupHandlersMap = new Dictionary<WChannel, Action>();

        public void Add(WChannel channel, Action cleanupAction)
        {
            // A second Add for the same channel replaces the earlier action without running it.
            _cleanupHandlersMap[channel] = cleanupAction;
        }

        public void Cleanup(WChannel removedChannel)
        {
            // Throws KeyNotFoundException for a channel that was never added or was already
            // cleaned up.
            _cleanupHandlersMap[removedChannel]();
            _cleanupHandlersMap.Remove(removedChannel);
        }

        public void Dispose()
        {
            // Cleanup remaining channels
            var channelsToCleanup = new List<WChannel>(_cleanupHandlersMap.Keys);
            // Iterates a copy of the keys because Cleanup removes entries from the map during the
            // loop.
            foreach(var channel in channelsToCleanup)
            {
                Cleanup(channel);
            }
        }
    }
}
