/*
 * Declares NumberType and ADD_TO_MON_TYPE, whose fixed values name transmit, receive, guide, pass,
 * fail and two streaming channels.
 */
namespace DebugTerminal
{
    enum NumberType
    {
        UINT64,
        DOUBLE,
    }
    enum ADD_TO_MON_TYPE
    {
        TRANSMIT = 1,
        RECEIVE = 0,
        GUIDE = 2,
        PASSED = 3,
        FAILED = 4,
        STREAMING_CH1 = 5,
        STREAMING_CH2 = 6
    }
}
