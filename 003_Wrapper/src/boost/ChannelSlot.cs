/*
 * Mirrors a 32-byte native object as an opaque struct; ReleaseSlot passes its address, as a
 * PulseDataBlock, to Module1.ffc.
 */
namespace boost;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=32)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ChannelSlot
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void ReleaseSlot(ChannelSlot* self)
    {
        Module1.ffc((PulseDataBlock*)self);
    }
}
