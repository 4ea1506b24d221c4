/*
 * Mirrors a 16-byte native object with a std::locale at byte 4; DisposeLocale passes that locale's
 * address to Module1.djb.
 */
namespace boost.algorithm.detail;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct LocaleHolder
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void DisposeLocale(LocaleHolder* self)
    {
        Module1.djb((std.locale*)((byte*)self + 4));
    }
}
