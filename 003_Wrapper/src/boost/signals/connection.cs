/*
 * Represents a native signal connection as an opaque 16-byte value type. MarshalCopy passes the
 * target and source pointers to Module1.nuo, and MarshalDestroy passes the instance pointer to
 * Module1.nmu.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace boost.signals
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct connection
    {
        [SpecialName]
        public unsafe static void MarshalCopy(connection* target, connection* source)
        {
            Module1.nuo(target, source);
        }
        [SpecialName]
        public unsafe static void MarshalDestroy(connection* instance)
        {
            Module1.nmu(instance);
        }
    }
}
