/*
 * Predicate that matches a WChannel whose Id equals the stored ChannelId, invoked through
 * op_FunctionCall and returning a one-byte bool.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Wrapper.ChannelFilters
{
    struct HasId
    {
        public ChannelId id;
        public HasId(ChannelId id)
        {
            this.id = id;
        }
        [SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_FunctionCall(WChannel c)
        {
            return c.Id == id;
        }
    }
}
