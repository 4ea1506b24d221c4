/*
 * Mirrors a 32-byte native object as an opaque struct; ReleaseSlot passes its address, as a
 * HistogramBlock, to Module1.ffq.
 */
namespace boost;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=32)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct HistogramSlot
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void ReleaseSlot(HistogramSlot* self)
    {
        Module1.ffq((HistogramBlock*)self);
    }
}
