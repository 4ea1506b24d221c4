/*
 * Contract for building a GraphChannelSetup from a requested graph type and the set of available
 * types, then applying limits to that setup.
 */
using System.Collections.Generic;

namespace Wrapper
{
    interface IGraphChannelSetupInitializer
    {
        GraphChannelSetup MakeSetup(GraphType type, IEnumerable<GraphType> availableGraphTypes);
        void SetLimits(GraphChannelSetup setup);
    }   
}
