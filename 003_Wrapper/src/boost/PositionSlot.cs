/*
 * Mirrors a 32-byte native object as an opaque struct; ReleaseSlot passes its address, as a
 * PositionBlock, to Module1.fgk.
 */
namespace boost;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=32)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct PositionSlot
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void ReleaseSlot(PositionSlot* self)
    {
        Module1.fgk((PositionBlock*)self);
    }
}
