/*
 * Represents a native configuration object as an opaque 128-byte value type. MarshalCopy passes
 * the target and source pointers to Module1.krq, and MarshalDestroy passes the instance pointer to
 * Module1.krr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
[DebugInfoInPDB]
[UnsafeValueType]
[MiscellaneousBits(65)]
internal struct ChannelsLogConfigure
{
    [SpecialName]
    public unsafe static void MarshalCopy(ChannelsLogConfigure* target, ChannelsLogConfigure* source)
    {
        Module1.krq(target, source);
    }

    [SpecialName]
    public unsafe static void MarshalDestroy(ChannelsLogConfigure* instance)
    {
        Module1.krr(instance);
    }
}
