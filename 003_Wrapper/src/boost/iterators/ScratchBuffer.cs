/*
 * Mirrors a 64-byte native object as an opaque struct; DestroyBuffer passes its address, as a
 * NativeConfig, to Module1.ean, the same call ConfigBlock.Destroy makes.
 */
namespace boost.iterators;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=64)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ScratchBuffer
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void DestroyBuffer(ScratchBuffer* self)
    {
        Module1.ean((NativeConfig*)self);
    }
}
