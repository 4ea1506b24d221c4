/*
 * Mirrors an 8-byte native object; FreeHandle reads the 32-bit word at byte 4 and passes it to
 * Module1.die unless it is zero.
 */
namespace boost;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct HandleHolder
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void FreeHandle(HandleHolder* holder)
    {
        uint v = (uint)((int*)holder)[1];
        if (v != 0)
        {
            Module1.die(v);
        }
    }
}
