namespace Wrapper.ChannelsTotalPulses
{
    /// <summary>
    /// Callback signature that receives a total pulse count as an int.
    /// </summary>
    delegate void SetTotalPulsesDelegate(int p0);
}
