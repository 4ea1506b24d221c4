/*
 * Iterator state over a ChannelVector: its container, an offset and a value.
 */
namespace cliext
{
    internal class VectorIterator : VectorIteratorBase
    {
        internal ChannelVector _Mycont;
        internal int _Myoffset;
        internal object _Myval;
    }
}
