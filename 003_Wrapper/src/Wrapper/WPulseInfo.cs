/*
 * Pairs a ChannelId with a GraphData in a mutable value; the constructor sets both fields.
 */
namespace Wrapper;

public struct WPulseInfo
{
    public ChannelId channelID;
    public GraphData pulseData;

    public WPulseInfo(ChannelId channelID, GraphData pulseData)
    {
        this.channelID = channelID;
        this.pulseData = pulseData;
    }
}
