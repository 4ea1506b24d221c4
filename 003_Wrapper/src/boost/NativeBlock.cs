/*
 * Declares a fixed 32-byte value type with sequential layout whose only member hands a pointer to
 * a block on to native code.
 */
namespace boost {
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeBlock {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void ForwardToNative(NativeBlock* block) {
            Module1.fsl((NativeHandle*)block);
        }
    }
}
