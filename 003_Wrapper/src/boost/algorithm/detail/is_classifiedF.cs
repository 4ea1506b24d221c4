/*
 * Mirrors a 12-byte native object with a std::locale at byte 4. AssignFrom calls Module1.hzq with
 * both pointers only when target is non-null, and DisposeLocale hands the locale's address to
 * Module1.djb, as LocaleHolder does.
 */
namespace boost.algorithm.detail;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct is_classifiedF
{
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void AssignFrom(is_classifiedF* target, is_classifiedF* source)
    {
        if (target != null)
        {
            Module1.hzq(target, source);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void DisposeLocale(is_classifiedF* self)
    {
        Module1.djb((std.locale*)((byte*)self + 4));
    }
}
