using System.Windows.Input;
using Wrapper;

namespace Antelope
{
    /// <summary>
    /// Shows one math channel of a live channel group in the channel box, with the numeric result
    /// that the base keeps; closing it removes it from the group.
    /// </summary>
    public class MathChannelViewModel : ChannelViewModelBase
    {
        public MathChannelViewModel(WLiveChannelGroup liveChannelGroup, WMathChannel channel, LiveChannelWindowViewModel windowViewModel)
            : base(channel, windowViewModel)
        {
            CloseChannelCommand = new RelayCommand(param => liveChannelGroup.RemoveChannel(channel));
        }

        public ICommand CloseChannelCommand { get; private set; }
    }
}
