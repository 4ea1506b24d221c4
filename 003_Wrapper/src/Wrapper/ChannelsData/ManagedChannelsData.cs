namespace Wrapper.ChannelsData
{
    /// <summary>
    /// Callback signature that receives a channel id with a native pointer.
    /// </summary>
    unsafe delegate void SetDataDelegate(CChannelId p0, std.qo* p1);
}
