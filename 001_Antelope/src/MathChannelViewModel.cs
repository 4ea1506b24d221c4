using Wrapper;

namespace Antelope
{
    /// <summary>
    /// Shows one math channel of a live channel group in the channel box, with the numeric result
    /// that the base keeps.
    /// </summary>
    public class MathChannelViewModel : ChannelViewModelBase
    {
        public MathChannelViewModel(WLiveChannelGroup liveChannelGroup, WMathChannel channel, LiveChannelWindowViewModel windowViewModel)
            : base(channel, windowViewModel)
        {
        }
    }
}
