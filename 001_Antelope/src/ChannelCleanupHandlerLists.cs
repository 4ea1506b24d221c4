/*
 * Keeps a list of cleanup actions for each channel and runs them later. Add appends an action
 * under its channel. Cleanup(channel) runs that channel's actions and drops its entry, while
 * Cleanup() and Dispose run every stored action and empty the store.
 */
using System;
using System.Collections.Generic;
using Wrapper;

namespace Antelope
{
    internal class ChannelCleanupHandlers : IDisposable
    {
        /// <summary>
        /// Dictionary for storing cleanup handlers per WChannel instance.
        /// </summary>
        private Dictionary<WChannel, List<Action>> _cleanupHandlers =
            new Dictionary<WChannel, List<Action>>();

        public void Add(WChannel channel, Action cleanupHandler)
        {
            List<Action> handlers;
            // The first action for a channel creates its list; later ones append, so a duplicate
            // action is kept and runs once per registration.
            if (!_cleanupHandlers.TryGetValue(channel, out handlers))
            {
                handlers = new List<Action>();
                _cleanupHandlers[channel] = handlers;
            }

            handlers.Add(cleanupHandler);            
        }

        public void Cleanup(WChannel channel)
        {
            List<Action> handlers;
            if (_cleanupHandlers.TryGetValue(channel, out handlers))
            {
                // Handlers run in the order they were added, and an unknown channel does nothing.
                // If a handler throws, the remaining ones are not run and the entry stays in
                // place.
                foreach (var handler in handlers)
                {
                    handler();
                }

                _cleanupHandlers.Remove(channel);
            }
        }

        public void Cleanup()
        {
            foreach (var pair in _cleanupHandlers)
            {
                foreach (var handler in pair.Value)
                {
                    handler();
                }
            }            

            _cleanupHandlers.Clear();
        }

        public void Dispose()
        {
            Cleanup();
        }
    }
}
