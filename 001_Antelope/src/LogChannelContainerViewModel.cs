/*
 * Builds the channel list page for a log channel group. It keeps one view model per log channel
 * and merges head and math view models into a single composite collection for binding. It mirrors
 * the group's add, remove and selection events. The constructor subscribes to those events and
 * then replays the group's existing channels through the add handler. Dispose unsubscribes,
 * disposes the head view models, clears both lists and drops the group, after which
 * SelectedChannel reads null and ignores writes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;

using Wrapper;

namespace Antelope
{
    internal class LogChannelContainerViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Source of channels and selection. It is set to null in Dispose, and the add handler and
        /// SelectedChannel check for that.
        /// </summary>
        private WLogChannelGroup _channelGroup;

        readonly ObservableCollection<LogHeadChannelViewModel> _headChannels =
            new ObservableCollection<LogHeadChannelViewModel>();
        readonly ObservableCollection<MathChannelViewModel> _mathChannels =
            new ObservableCollection<MathChannelViewModel>();

        /// <summary>
        /// Each CollectionContainer passes on its ObservableCollection's change notifications, so
        /// the bound list updates without rebuilding this collection.
        /// </summary>
        readonly CompositeCollection _channels = new CompositeCollection();

        /// <summary>
        /// The initializer is replaced by the constructor argument before any command is read.
        /// </summary>
        private AppWindowCommands _appWindowCommands = new AppWindowCommands();

        public LogChannelContainerViewModel(WLogChannelGroup channelGroup, AppWindowCommands appWindowCommands)
        {
            _channelGroup = channelGroup;
            _appWindowCommands = appWindowCommands;
            // The order the containers are added sets the display order: head channels come before
            // math channels.
            _channels.Add(new CollectionContainer { Collection = _headChannels });
            _channels.Add(new CollectionContainer { Collection = _mathChannels });

            _channelGroup.ChannelsAddedEvent += onChannelsAdded;
            _channelGroup.ChannelRemovedEvent += onChannelRemoved;
            _channelGroup.ChannelSelectionChangedEvent += onChannelSelectionChanged;

            // Existing channels are loaded only after subscribing. The index argument is ignored
            // by the handler.
            onChannelsAdded(0, _channelGroup.Channels);
        }

        /// <summary>
        /// New channels are always appended, whatever the index. Each item is cast to WLogChannel,
        /// so an item of another channel type makes the foreach throw InvalidCastException.
        /// </summary>
        private void onChannelsAdded(int index, IEnumerable<WChannel> channels)
        {
            if (_channelGroup == null)
            {
                return;
            }
            foreach (WLogChannel channel in channels)
            {
                HeadChannels.Add(new LogHeadChannelViewModel(_channelGroup, channel));
            }
            OnPropertyChanged("");
        }

        /// <summary>
        /// Scans in order and compares each view model's Channel with == against the removed
        /// channel. The first match is disposed before it leaves the list. The method returns true
        /// so the caller can skip the other list, and false when nothing matched.
        /// </summary>
        private static bool removeAndDispose<TChannelVM>(
            ObservableCollection<TChannelVM> channelVMs, WChannel channel) where TChannelVM : ChannelViewModelBase
        {
            for (int i = 0; i < channelVMs.Count; i++)
            {
                TChannelVM vm = channelVMs[i];
                if (vm.Channel == channel)
                {
                    vm.Dispose();
                    channelVMs.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private void onChannelRemoved(Wrapper.WChannel removedChannel)
        {
            // Head channels are searched first; math channels are searched only if no head view
            // model held the channel.
            if (!removeAndDispose(HeadChannels, removedChannel))
            {
                removeAndDispose(MathChannels, removedChannel);
            }

            OnPropertyChanged("");
        }

        public override void Dispose()
        {
            // Unsubscribing comes first so no event handler runs against lists that are being
            // cleared.
            _channelGroup.ChannelsAddedEvent -= onChannelsAdded;
            _channelGroup.ChannelRemovedEvent -= onChannelRemoved;
            _channelGroup.ChannelSelectionChangedEvent -= onChannelSelectionChanged;
            foreach (LogHeadChannelViewModel vm in HeadChannels)
            {
                vm.Dispose();
            }
            HeadChannels.Clear();
            MathChannels.Clear();
            _channelGroup = null;
            base.Dispose();
        }

        public CompositeCollection Channels { get { return _channels; } }
        public ObservableCollection<LogHeadChannelViewModel> HeadChannels { get { return _headChannels; } }
        public ObservableCollection<MathChannelViewModel> MathChannels { get { return _mathChannels; } }


        /// <summary>
        /// Reads and writes the group's selection directly. The change notification for bindings
        /// comes from onChannelSelectionChanged when the group raises its event.
        /// </summary>
        public WChannel SelectedChannel
        {
            get
            {
                if (_channelGroup == null) { return null; }
                return _channelGroup.SelectedChannel;
            }
            set
            {
                if (_channelGroup == null) { return; }
                _channelGroup.SelectedChannel = value;
            }
        }

        private void onChannelSelectionChanged()
        {
            OnPropertyChanged("SelectedChannel");
        }

        #region IPageViewModel

        public string Name
        {
            get { return "ChannelsSettingsView"; }
        }

        /// <summary>
        /// Both commands are taken from the shared AppWindowCommands given to the constructor.
        /// </summary>
        public ICommand SelectDeviceCommand
        {
            get { return _appWindowCommands.selectDeviceCommand; }
        }

        public ICommand CaptureScreenCommand
        {
            get { return _appWindowCommands.captureScreenCommand; }
        }
        #endregion // IPageViewModel
    }
}
