namespace Wrapper.DataStream
{
    /// <summary>
    /// Callback signatures for incoming stream data and for stream stopped.
    /// </summary>
    unsafe delegate void SetDataDelegate(boost.mi* p0);
    delegate void StoppedDelegate();
}
