/*
 * Switches a graph between live and frozen states and hands each switch to callbacks supplied by
 * the owner. FreezeUnfreezeCommand flips IsFreezedChannel. It then calls the create callback when
 * freezing and the close callback when going back to live, passing this view model. The update and
 * open-as-log commands can execute only while the graph is frozen, which is why the flag's setter
 * asks WPF to requery commands.
 */
using System.Windows.Input;
using System.Windows.Threading;
using System;
using Wrapper;

namespace Antelope
{
    public class FreezeGraphViewModel : ViewModelBase, IFreezeGraphViewModel
    {
        public FreezeGraphViewModel(   ISingleGraphSetup setup,
                                       WChannelGroup     channelGroup,
                                       Action<IFreezeGraphViewModel>  createFreezeGraph,
                                       Action<IFreezeGraphViewModel>  closeFreezeGraph )
        {
            m_setup   = setup;
            m_channelGroup = channelGroup;
            m_createFreezeGraph = createFreezeGraph;
            m_closeFreezeGraph  = closeFreezeGraph;
            
            FreezeUnfreezeCommand = new RelayCommand(p => this.FreezeUnfreezeGraph());
            // Both commands' CanExecute reads IsFreezedChannel, so they are enabled only after a
            // freeze.
            UpdateFreezeCommand = new RelayCommand(p => this.updateFreezeGraph(), p => this.IsFreezedChannel);
            OpenAsLogCommand = new RelayCommand(p => this.openAsLog(), p => this.IsFreezedChannel);

            _isFreezedChannel    = false;
            _freezeStatusTimer   = new DispatcherTimer();
            // One-second interval.
            _freezeStatusTimer.Interval = TimeSpan.FromMilliseconds(1000);
        }

        public override void Dispose()
        {
        }

        public bool IsFreezedChannel
        {
            get { return _isFreezedChannel; }
            set
            {
                _isFreezedChannel = value;
                OnPropertyChanged("IsFreezedChannel");
                // Makes WPF's CommandManager re-evaluate CanExecute now, without waiting for the
                // next input event.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand FreezeUnfreezeCommand
        {
            get;
            private set;
        }

        public ICommand UpdateFreezeCommand
        {
            get;
            private set;
        }

        public ICommand OpenAsLogCommand
        {
            get;
            private set;
        }

        void FreezeUnfreezeGraph()
        {
            // The flag is flipped before the callback runs, so the callback sees the new state.
            IsFreezedChannel = !IsFreezedChannel;
            if( IsFreezedChannel )
            {
                startFreezeGraph();
            }
            else
            {
                backToLiveFreezeGraph();
            }
            OnPropertyChanged("IsFreezedChannel");
            // Passes an empty name, which under the INotifyPropertyChanged convention means all
            // properties have changed and every binding refreshes.
            OnPropertyChanged(String.Empty);
        }

        void startFreezeGraph()
        {
            // With no callback, freezing only changes the flag.
            if (m_createFreezeGraph != null)
                m_createFreezeGraph( this );
        }

        void updateFreezeGraph()
        {
        }

        void backToLiveFreezeGraph()
        {
            if (m_closeFreezeGraph != null)
                m_closeFreezeGraph( this );
        }

        void openAsLog()
        {
        }

        ISingleGraphSetup m_setup;
        WChannelGroup     m_channelGroup;
        bool              _isFreezedChannel;
        public Action<IFreezeGraphViewModel>  m_createFreezeGraph;
        public Action<IFreezeGraphViewModel>  m_closeFreezeGraph;
        DispatcherTimer     _freezeStatusTimer;

    }
}
