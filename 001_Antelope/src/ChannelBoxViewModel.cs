/*
 * Presents the channels of one live channel group as two view-model lists, head channels and math
 * channels, which are merged into a single composite list for display. The constructor subscribes
 * to the group's add, remove and selection events and builds view models for the channels already
 * present, and Dispose must run later to detach those handlers and release the head channel view
 * models. Channel selection is read from and written to the group itself. The add-math-channel
 * command is enabled only while logging is off and some channel can log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Collections.ObjectModel;

using Settings;
using Wrapper;
using System.Windows.Data;
using System.Windows.Input;

namespace Antelope
{
    internal class ChannelBoxViewModel : ViewModelBase, IPageViewModel
    {
        // Members
        private readonly Window _appWindow;
        private WLiveChannelGroup _liveChannelGroup;  // live channel group for which these channel properties represent
        private LiveChannelWindowViewModel _channelWindowViewModel;
        private readonly ObservableCollection<HeadChannelViewModel> _headChannels = new ObservableCollection<HeadChannelViewModel>();
        private readonly ObservableCollection<MathChannelViewModel> _mathChannels = new ObservableCollection<MathChannelViewModel>();
        private readonly CompositeCollection _channels = new CompositeCollection();
        /// <summary>
        /// Replaced in the constructor by the instance the caller passes in.
        /// </summary>
        private AppWindowCommands _appWindowCommands = new AppWindowCommands();

        public ChannelBoxViewModel(LiveChannelWindowViewModel channelVM, Window window, WLiveChannelGroup liveChannelGroup, AppWindowCommands appWindowCommands, AppConfigurationSettings.Window configuration = null)
        {
            string traceMessage = "ChannelBoxViewModel ctor begin GroupID " + liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
            _appWindow = window;
            _liveChannelGroup = liveChannelGroup;
            _appWindowCommands = appWindowCommands;
            _channels.Add( new CollectionContainer{ Collection = _headChannels});  // head channels always appear above math channels
            _channels.Add( new CollectionContainer{ Collection = _mathChannels     });
            // These handlers keep this view model reachable from the group until Dispose removes
            // them.
            _liveChannelGroup.ChannelsAddedEvent += onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent += onChannelRemoved;
            _liveChannelGroup.ChannelSelectionChangedEvent += onChannelSelectionChanged;
            _channelWindowViewModel = channelVM;

            // Add existing channels
            onChannelsAdded(0, _liveChannelGroup.Channels, configuration);
            // The command is enabled only while canAddMathChannel is true, and executing it asks
            // the group to create a math channel.
            AddMathFunctionCommand  = new RelayCommand( p => _liveChannelGroup.AddMathChannel(), p =>  canAddMathChannel );
            traceMessage = "ChannelBoxViewModel ctor end GroupID " + liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
        }
        public override void Dispose()
        {
            string traceMessage = "ChannelBoxViewModel Dispose begin GroupID " + _liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
            _liveChannelGroup.ChannelsAddedEvent            -= onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent           -= onChannelRemoved;
            _liveChannelGroup.ChannelSelectionChangedEvent  -= onChannelSelectionChanged;
            // Each head channel view model is disposed before the lists are cleared.
            foreach(HeadChannelViewModel vm in HeadChannels)
            {
                vm.Dispose();
            }
            HeadChannels.Clear();
            MathChannels.Clear();
            // The id is read before the group reference is dropped so that the closing trace can
            // still report it.
            int id = _liveChannelGroup.Id;
            _liveChannelGroup = null;
            base.Dispose();
            traceMessage = "ChannelBoxViewModel Dispose end GroupID " + id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
        }

        /// <summary>
        /// Copies settings from the view model that wraps the given head channel. It does nothing
        /// if no view model matches, and SingleOrDefault throws if more than one matches.
        /// </summary>
        public void GetConfiguration(WHeadChannel channel, AppConfigurationSettings.HeadChannelDetails configuration)
        {
            var channelVM = _headChannels.SingleOrDefault( vm => vm.Channel == channel );
            if (channelVM != null)
            {
                channelVM.GetConfiguration(configuration);
            }
        }

        /// <summary>
        /// Matches the group's event signature and adds the channels with no saved configuration.
        /// </summary>
        private void onChannelsAdded( int index, IEnumerable<WChannel> channels )
        {
            onChannelsAdded( index, channels, null );
        }

        private void onChannelsAdded(int index, IEnumerable<WChannel> channels, AppConfigurationSettings.Window configuration)
        {
            string traceMessage = "ChannelBoxViewModel onChannelsAdded begin GroupID " + _liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
	        foreach(WChannel channel in channels)
	        {
	            // The channel kind is found by lookup: head first, then math. A channel that is
	            // neither is skipped.
	            WHeadChannel headChannel = _liveChannelGroup.GetHeadChannel( channel.Id );
                if (headChannel != null)
                {
                    // Saved settings are matched by head serial number, and the first match is
                    // used. No configuration or no match gives null.
                    HeadChannels.Add(new HeadChannelViewModel(_liveChannelGroup, headChannel, _channelWindowViewModel, _appWindow, configuration == null ? null : configuration.HeadChannels.FirstOrDefault( c => c.SerialNumber == headChannel.HeadSerialNumber )));
                }
                else
                {
	                WMathChannel mathChannel = _liveChannelGroup.GetMathChannel(channel.Id);
	                if(mathChannel != null)
	                {
	                    MathChannels.Add( new MathChannelViewModel( _liveChannelGroup, mathChannel, _channelWindowViewModel ) );
	                }
	            }
	        }

            // An empty property name is passed so that every bound property is treated as changed
            // after the batch of additions.
            OnPropertyChanged("");
            traceMessage = "ChannelBoxViewModel onChannelsAdded end GroupID " + _liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
		}

        /// <summary>
        /// Disposes and removes the first view model whose channel is the same reference as the
        /// given one. It returns false when none matches, so the caller can try the other list.
        /// </summary>
        private static bool removeAndDispose<TChannelVM>(ObservableCollection<TChannelVM> channelVMs, WChannel channel)
	        where TChannelVM : ChannelViewModelBase
        {
	        for(int i = 0; i < channelVMs.Count; i++)
	        {
		        TChannelVM channelVM = channelVMs[i];
		        if(channelVM.Channel == channel)
		        {
			        channelVM.Dispose();
			        channelVMs.RemoveAt(i);
			        return true;
		        }		
	        }
	        return false;
        }

		private void onChannelRemoved( WChannel removedChannel )
		{
            string traceMessage = "ChannelBoxViewModel onChannelRemoved begin GroupID " + _liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
			// The math list is searched only when no head channel view model matched.
			if(!removeAndDispose(HeadChannels, removedChannel))
			{
				removeAndDispose(MathChannels, removedChannel);
			}

            OnPropertyChanged("");
            traceMessage = "ChannelBoxViewModel onChannelRemoved end GroupID " + _liveChannelGroup.Id;
            AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
        }

		public ILoggingViewModel Logging { get { return _channelWindowViewModel.Logging; } }
        public CompositeCollection Channels { get { return _channels; } }
        public ObservableCollection<HeadChannelViewModel>   HeadChannels { get { return _headChannels; } }
        public ObservableCollection<MathChannelViewModel>   MathChannels { get { return _mathChannels; } }

        /// <summary>
        /// The group holds the selection. Setting it does not raise a notification here, and the
        /// view is updated when the group raises its selection-changed event.
        /// </summary>
        public WChannel SelectedChannel 
        { 
            get
            {
                return _liveChannelGroup.SelectedChannel;
            }
            set
            {
                string traceMessage = "ChannelBoxViewModel ChannelSelected set begin GroupID " + _liveChannelGroup.Id;
                AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
                _liveChannelGroup.SelectedChannel = value;
                traceMessage = "ChannelBoxViewModel ChannelSelected end begin GroupID " + _liveChannelGroup.Id;
                AppTrace.Trace(Module.ModUi, Level.LevOff, traceMessage);
            }
        }

        private void onChannelSelectionChanged()
        {
            OnPropertyChanged("SelectedChannel");
        }

        /// <summary>
        /// Fixed page identifier used by the page host.
        /// </summary>
        public string Name { get { return "ChannelsSettingsView"; } }

        public ICommand OpenLogViewerCommand {get { return _appWindowCommands.openLogViewerCommand; }}
        public ICommand SelectDeviceCommand {get { return _appWindowCommands.selectDeviceCommand; }}
        public ICommand CaptureScreenCommand {get {return _appWindowCommands.captureScreenCommand;}}
       
        public ICommand AddMathFunctionCommand {get; private set;}
        
        /// <summary>
        /// True only when logging exists, is off, and at least one group channel can log. For
        /// example, an empty group gives false.
        /// </summary>
        private bool canAddMathChannel
        {
            get
            {
                return Logging != null && Logging.LogState == LogState.logOff && _liveChannelGroup.Channels.Any( c => c.CanLog );
            }
        }
    }
}
