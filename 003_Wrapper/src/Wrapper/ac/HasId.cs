/*
 * Tests whether a channel has a particular ChannelId. The id is stored when the value is built,
 * and each test compares against it.
 */
namespace Wrapper.ac {
    internal struct HasId{
        public ChannelId id;
        public HasId(ChannelId id) {
            this.id = id;
        }

        [System.Runtime.CompilerServices.SpecialName]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool op_FunctionCall(WChannel c) {
            return c.Id == id;
        }
    }
}
