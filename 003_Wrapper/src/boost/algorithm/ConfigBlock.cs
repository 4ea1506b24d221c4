/*
 * Mirrors a 56-byte native object as an opaque struct; Destroy passes its address, as a
 * NativeConfig, to Module1.ean.
 */
namespace boost.algorithm;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=56)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ConfigBlock
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void Destroy(ConfigBlock* self)
    {
        Module1.ean((NativeConfig*)self);
    }
}
