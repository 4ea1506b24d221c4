/*
 * Mirrors a 32-byte native object as an opaque struct; DestroyRecord passes its address, as a
 * PositionRecord, to Module1.eup.
 */
namespace boost;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=32)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeRecord
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void DestroyRecord(NativeRecord* self)
    {
        Module1.eup((PositionRecord*)self);
    }
}
