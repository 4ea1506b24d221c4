/*
 * Runs the device-selection dialog. Construction queues a detect pass. Each pass records the
 * current selection, clears the shown sections, builds a pending list of configured devices from
 * the general settings, and starts one BackgroundWorker per comm system, all sharing one
 * DetectCallback. The callback marshals every update onto the captured dispatcher, filling
 * Sections and removing found devices from the pending list. When the last worker completes, the
 * pass re-enables the commands, may close the dialog through auto-open, and shows the devices
 * still pending. TypeStyleSelector, at the end, picks a WPF style by an item's exact runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Wrapper;


namespace Antelope
{
    public class SelectWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// One configured device the pass expects to find. Name is the text shown in the searching
        /// and not-found sections. IdentifyingAddress is matched against each found instrument to
        /// remove the entry.
        /// </summary>
        public struct HeadToDetect
        {
            public string Name;
            public string IdentifyingAddress;
            public HeadToDetect(string name, string identifyingAddress)
            {
                Name = name;
                IdentifyingAddress = identifyingAddress;
            }
        }

        private readonly Window _appWindow;
        /// <summary>
        /// Every worker started by any pass is appended here and never removed. abort therefore
        /// skips entries whose worker is no longer busy.
        /// </summary>
        private List<Tuple<WCommSystem, BackgroundWorker>> _commSystemsBW = new List<Tuple<WCommSystem, BackgroundWorker>>();
        private SelectWindowData _selectWindowData;
        /// <summary>
        /// Set once the first entry is placed in DevicesToSearch; later updates then overwrite
        /// index 0 instead of inserting another entry.
        /// </summary>
        private bool _searchForDevicesChannelSection = false;
        /// <summary>
        /// Static, so it is shared by every instance of this view model. detect resets it to zero,
        /// and each worker completion increments it until it equals the number of comm systems.
        /// </summary>
        private static int _commSystemCounter = 0;
        private bool _isDetecting = false;
        readonly List<HeadToDetect> _headsToDetect = new List<HeadToDetect>();
        private readonly List<InstrumentInfo> _detectedItems = new List<InstrumentInfo>();
        /// <summary>
        /// Captures the dispatcher of the thread that constructs the view model. DetectCallback
        /// uses it to run every collection and message change on that thread.
        /// </summary>
        private Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private string _userNotificationMessage = "";


        /// <summary>
        /// Raised by handleAutoOpen with true when auto-open has filled headsToOpen.
        /// </summary>
        public event Action<bool> CloseEvent = null;
        //---------------------------------------------------------
        // Action constructors
        public SelectWindowViewModel(Window window, SelectWindowData selectWindowData)
        {
            _appWindow = window;
            
            this._selectWindowData = selectWindowData;
            // The CanExecute delegates are re-queried by WPF's CommandManager. After a pass,
            // detect calls InvalidateRequerySuggested so buttons disabled during detection become
            // enabled again.
            this.RefreshCommand = new RelayCommand(p => this.detect(), p => this.CanCloseDialog);
            this.OpenSensorsCommand = new RelayCommand(p => this.openHeads(), p => this.canOpenHeads());
            this.AbortCommand = new RelayCommand(p => this.abort(), p => this.IsDetecting);
            this.DiagnosticsCommand = new RelayCommand(p => this.diagnostics(), p => canOpenDiagnostics());
            this.Sections = new ObservableCollection<SelectWindowSection>();
            this.DevicesToSearch = new ObservableCollection<SelectWindowSection>();
            this.NotFoundDevices = new ObservableCollection<SelectWindowSection>();
            this.ConfigureWirelessCommand = new RelayCommand(p => this.configureWireless(), p => this.CanCloseDialog);
            this.ConfigureEthernetCommand = new RelayCommand(p => this.configureEthernet(), p => this.CanCloseDialog);
            this.ConfigureRS232Command = new RelayCommand(p => this.configureRS232(), p => this.CanCloseDialog);
            

            // BeginInvoke makes the first detect run only after the constructor returns and the
            // dispatcher reaches it, so a CloseEvent handler attached right after construction is
            // in place if handleAutoOpen raises it.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => detect()));
        }

        //---------------------------------------------------------
        // callback constructors
        private class DetectCallback : IInstrumentsDetectCallback
        {
            private SelectWindowViewModel _owner;
            /// <summary>
            /// Starts false because each pass creates a new callback and clears Sections first.
            /// True means index 0 of Sections already holds the merged single-channel section.
            /// </summary>
            private bool _hasSingleChannelSection;
            private IList<HeadInfo.HeadPtr> _selectedHeads;

            public DetectCallback(SelectWindowViewModel owner, IList<HeadInfo.HeadPtr> selectedHeads)
            {
                _owner = owner;
                _selectedHeads = selectedHeads;
                _hasSingleChannelSection = false;
            }

            public void PreloadBegin()
            {
                // Invoke blocks the detecting thread until the UI thread has applied the change,
                // so messages appear in the order the callbacks arrive.
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.UserNotificationMessage = "Loading Pulsar...";
                }));
            }

            public void PreloadEnd()
            {
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.UserNotificationMessage = "Loading Pulsar Completed";
                }));
            }

            public void PreloadFailure(string errorMessage)
            {
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.UserNotificationMessage = "Loading Pulsar Failed";
                    // The error box is shown inside the dispatched action, so the calling worker
                    // thread waits until the user dismisses it.
                    MsgBox.Show(errorMessage, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                }));
            }

            public void InitialisationFailed(string systemName, string errorMessage)
            {
                // nothing to do here
            }

            public void SystemsDone()
            {
                // SystemsDone is also called from RunWorkerCompleted on the UI thread. There
                // Invoke on the same dispatcher runs the action directly.
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.updateDevicesForDetect();
                }));

            }

            public void BeginSystem(bool searchIndividually)
            {
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.UserNotificationMessage = "Looking for devices...";
                }));

            }

            public void BeginDevice(string name)
            {
                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner.UserNotificationMessage = "Looking for device " + name + "...";
                }));
            }

            /// <summary>
            /// Called from a worker thread for each instrument a comm system reports. Duplicates by
            /// DeviceSerialNumber are dropped before any UI work. Single-head instruments share one
            /// section at index 0 of Sections, and every other instrument gets its own section
            /// appended.
            /// </summary>
            public void InstrumentFound(Wrapper.InstrumentInfo instrument)
            {
                // search to see if device already exists in list of known devices
                if (_owner._detectedItems.Where(d => d.DeviceSerialNumber == instrument.DeviceSerialNumber).Any())
                    return;

                // Gives each new section the owner's DiagnosticsCommand.
                SelectWindowViewModel.SelectWindowActions actions = new SelectWindowViewModel.SelectWindowActions()
                {
                    DiagnosticsCommand = _owner.DiagnosticsCommand
                };

                _owner._dispatcher.Invoke(new Action(() =>
                {
                    _owner._detectedItems.Add(instrument);
                    // need to sort detected items here as you can't sort while we are still enumerating over the list
                    _owner._detectedItems.Sort(delegate (InstrumentInfo l, InstrumentInfo r)
                    {
                        return string.CompareOrdinal(l.OrderByString, r.OrderByString);
                    });


                    if (instrument.IsSingleHeadInstrument)
                    {
                        // The section is rebuilt from every single-head instrument found so far,
                        // in sorted order, and passed the selection captured before the pass so
                        // earlier choices can be kept.
                        SelectWindowSection section = new SelectWindowSection("Single Channel Devices", from i in _owner._detectedItems where i.IsSingleHeadInstrument select i, this._selectedHeads, actions);

                        if (this._hasSingleChannelSection)
                        {
                            _owner.Sections[0] = section;
                        }
                        else
                        {
                            _owner.Sections.Insert(0, section);
                            this._hasSingleChannelSection = true;
                        }
                    }
                    else
                    {
                        _owner.Sections.Add(new SelectWindowSection(instrument, this._selectedHeads, actions));
                    }

                    // Instruments whose IdentifyingAddress is empty leave the pending list
                    // unchanged. Otherwise every pending entry with the same address is removed
                    // and the searching section is refreshed.
                    if (instrument.IdentifyingAddress != "")
                    {
                        _owner._headsToDetect.RemoveAll(item => item.IdentifyingAddress == instrument.IdentifyingAddress);
                        _owner.updateDevicesForDetect();
                    }

                }));
            }

            public void DeviceNotFound()
            {
                // nothing to do here
            }

            public void PairingRetry()
            {

            }
        }
        //---------------------------------------------------------

        public struct SelectWindowActions
        {
            public System.Windows.Input.ICommand DiagnosticsCommand;
        }

        //---------------------------------------------------------
        // public properties


        public bool EnableOpenInNewWindow
        {
            get
            {
                // Read-only view of the dialog data flag that decides whether the
                // open-in-new-window option is editable.
                return _selectWindowData.canChangeOpenHeadsInNewWindow;
            }
        }

        public bool OpenInNewWindow
        {
            get
            {
                return _selectWindowData.openHeadsInNewWindow;
            }
            set
            {
                // Writes straight into the shared SelectWindowData so the caller sees the choice
                // after the dialog closes.
                _selectWindowData.openHeadsInNewWindow = value;
                OnPropertyChanged("OpenInNewWindow");
            }
        }

        public ICommand RefreshCommand { get; private set; }

        public ICommand OpenSensorsCommand { get; private set; }

        public ICommand AbortCommand { get; private set; }

        public ICommand DiagnosticsCommand { get; private set; }

        public ICommand ConfigureWirelessCommand { get; private set; }

        public ICommand ConfigureEthernetCommand { get; private set; }

        public ICommand ConfigureRS232Command { get; private set; }
        

        public ObservableCollection<SelectWindowSection> Sections { get; private set; }

        public ObservableCollection<SelectWindowSection> DevicesToSearch { get; private set; }

        public ObservableCollection<SelectWindowSection> NotFoundDevices { get; private set; }

        public bool UseWirelessDevices
        {
            get
            {
                // Each getter reads the current general settings, so the value reflects any change
                // saved elsewhere.
                return Settings.GeneralSettings.Get().UseWirelessDevices;
            }

            set
            {
                // Read-modify-write of the whole settings object, then a new detect pass. That
                // pass returns at once if one is already running.
                Settings.GeneralSettings newSettings = Settings.GeneralSettings.Get();
                newSettings.UseWirelessDevices = value;

                Settings.GeneralSettings.Set(newSettings);

                OnPropertyChanged("UseWirelessDevices");

                detect();
            }
        }

        public bool UseEthernetDevices
        {
            get
            {
                return Settings.GeneralSettings.Get().UseEthernetDevices;
            }

            set
            {
                Settings.GeneralSettings newSettings = Settings.GeneralSettings.Get();
                newSettings.UseEthernetDevices = value;

                Settings.GeneralSettings.Set(newSettings);

                OnPropertyChanged("UseEthernetDevices");

                detect();
            }
        }

        public bool UseRS232Devices
        {
            get
            {
                return Settings.GeneralSettings.Get().UseRS232Devices;
            }

            set
            {
                Settings.GeneralSettings newSettings = Settings.GeneralSettings.Get();
                newSettings.UseRS232Devices = value;

                Settings.GeneralSettings.Set(newSettings);

                OnPropertyChanged("UseRS232Devices");

                detect();
            }
        }

        public bool IsDetecting
        {
            get
            {
                return _isDetecting;
            }
            set
            {
                 _isDetecting = value;
                 OnPropertyChanged("IsDetecting");
            }
            
        }

        public string UserNotificationMessage
        {
            get
            {
                return _userNotificationMessage;
            }
            // Private setter, but DetectCallback can assign it because nested types may use the
            // owner's private members.
            private set
            {
                _userNotificationMessage = value;
                OnPropertyChanged("UserNotificationMessage");
            }
        }




        /// <summary>
        /// Has no setter of its own, so every place that changes IsDetecting also raises a change
        /// notification for this name.
        /// </summary>
        public bool CanCloseDialog
        {
            get
            {
                return !IsDetecting;
            }
        }

        //---------------------------------------------------------
        // helpers
        private IList<HeadInfo.HeadPtr> selectedHeads()
        {
            // Flattens the selected heads of every section into one list. For example, two
            // sections with one and two selected heads give three entries.
            return Sections.SelectMany(s => s.SelectedHeads).ToList();
        }

        public bool IsNotFoundDevices
        {
            get
            {
                // Pending configured devices remain. updateDevicesForDetect raises the change
                // notification.
                return _headsToDetect.Count > 0;
            }
        }

        /// <summary>
        /// Starts one detect pass unless one is already running. The order matters: the native-side
        /// cleanup and the capture of the selection both read Sections, so they must run before
        /// Sections is cleared. The pending list is then rebuilt from the enabled connection types,
        /// and a worker is launched per comm system.
        /// </summary>
        private void detect()
        {
            if (_isDetecting)
                return;

            IsDetecting = true;
            OnPropertyChanged("CanCloseDialog");
            
            UiUtil.ShowWaitUi();

            // we need to remove these heads from the c++ objects or they will be disposed of during a subsequent detect
            AppMain.Instance.UpdateCommSystems(Sections.SelectMany(s => s.Heads));

            // Reads the heads of the current sections, like the call above, so it too must precede
            // Sections.Clear.
            AppMain.Instance.TidyInstruments(Sections.SelectMany(s => s.Heads));

            // before we dump these out, lets get a list of the selected items
            var selectedHeads = this.selectedHeads();

            Sections.Clear();
            _detectedItems.Clear();
            

            _headsToDetect.Clear();
            // find out what we are supposed to be looking for

            Settings.GeneralSettings settings = Settings.GeneralSettings.Get();
            if(settings.UseEthernetDevices)
            {
                foreach(Wrapper.WEthernetDeviceInfo element in settings.EthernetDevices)
                {
                    // Unnamed Ethernet devices are shown as "Ethernet " followed by their Address.
                    _headsToDetect.Add(new HeadToDetect(element.Name != "" ? element.Name : "Ethernet " + element.Address, element.IdentifyingAddress));
                }
            }

            if(settings.UseWirelessDevices)
            {
                foreach(Wrapper.WWirelessDeviceInfo element in settings.WirelessDevices)
                {
                    _headsToDetect.Add(new HeadToDetect(element.Name, element.IdentifyingAddress));
                }
            }

            if(settings.UseRS232Devices)
            {
                foreach (Wrapper.WRs232PortInfo element in settings.Rs232Ports)
                {
                    // The port number is appended to the label, so port 3 appears as "RS232 COM3".
                    _headsToDetect.Add(new HeadToDetect("RS232 COM" + element.portNumber, element.IdentifyingAddress));
                }
            }

            // Shows the freshly built pending list before any worker starts. If the list is empty,
            // the previous DevicesToSearch entry is left as it was.
            updateDevicesForDetect();
            
            // now call 'detect'
            List<WCommSystem> commSystems = AppMain.Instance.getWCommSystems();
            _commSystemCounter = 0;

            // One callback per pass, shared by all of its workers, so the single-channel section
            // flag covers results from every comm system.
            DetectCallback cb = new DetectCallback(this, selectedHeads);
       
            if (commSystems != null && commSystems.Count > 0)
            {
                foreach (WCommSystem commSystem in commSystems)
                {
                    BackgroundWorker bw = new BackgroundWorker();

                    bw.WorkerSupportsCancellation = true;
                    bw.DoWork += delegate(object sender, DoWorkEventArgs args)
                    {

                        // Runs the native detection for one comm system on the worker thread.
                        // Results arrive through the callback while this call is in progress.
                        AppMain.Instance.Detect(cb, commSystem);

                    };
                    // BackgroundWorker raises this through the synchronization context captured by
                    // RunWorkerAsync. When detect runs on the UI thread, the counter and the UI
                    // state are therefore updated there, one completion at a time.
                    bw.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args)
                    {
                        _commSystemCounter += 1;
                        // Only the last completion finishes the pass. With three comm systems, the
                        // third completion brings the counter to 3 and runs this block.
                        if (_commSystemCounter == commSystems.Count)
                        {
                            IsDetecting = false;
                            OnPropertyChanged("CanCloseDialog"); // might not be updated upon completion of process
                            CommandManager.InvalidateRequerySuggested(); //  So the commands will now get re-evaluated
                            if (Sections.Count > 0)
                                UserNotificationMessage = "Finished searching for devices";
                            else
                                UserNotificationMessage = "No devices found";

                            cb.SystemsDone();

                            // Auto-open runs before the not-found section is shown. If it closes
                            // the dialog, showNotFoundDevices still runs afterward.
                            handleAutoOpen();
                            showNotFoundDevices();
                        }

                    };
                    bw.RunWorkerAsync();
                    _commSystemsBW.Add(new Tuple<WCommSystem, BackgroundWorker>(commSystem, bw));
                }
            }
            else
            {
                // With no comm systems there is nothing to wait for, so the pass ends at once. The
                // commands are not explicitly re-queried on this path.
                IsDetecting = false;
                OnPropertyChanged("CanCloseDialog"); // might not be updated upon completion of process
                UserNotificationMessage = "No devices found"; 
            }
        }

        /// <summary>
        /// Refreshes the pending list shown in DevicesToSearch, keeping at most one entry there.
        /// </summary>
        private void updateDevicesForDetect()
        {
            OnPropertyChanged("IsNotFoundDevices");
            if (_headsToDetect.Count > 0)
            {
                SelectWindowSection section = new SelectWindowSection("Searching For Devices...", from h in _headsToDetect select h.Name);
            
                if (_searchForDevicesChannelSection)
                {
                    DevicesToSearch[0] = section;
                }
                else
                {
                    DevicesToSearch.Insert(0, section);
                    _searchForDevicesChannelSection = true;
                }
            }
        }

        /// <summary>
        /// Unlike updateDevicesForDetect, this always writes the section, even when the pending
        /// list is empty. It then carries the heading for devices that were never found.
        /// </summary>
        private void showNotFoundDevices()
        {
            SelectWindowSection section = new SelectWindowSection("Devices Not Found:", from h in _headsToDetect select h.Name);

            if (_searchForDevicesChannelSection)
            {
                DevicesToSearch[0] = section;
            }
            else
            {
                DevicesToSearch.Insert(0, section);
                _searchForDevicesChannelSection = true;
            }
        }

        private void openHeads()
        {
            // Stores the current selection as a single group. Closing the dialog is left to the
            // view.
            _selectWindowData.headsToOpen = new List<IEnumerable<HeadInfo.HeadPtr>>() { selectedHeads() };
        }

        /// <summary>
        /// For each still-busy worker, it flags the worker for cancellation and asks AppMain to
        /// stop the native detect on that comm system. The calling thread then pauses 200 ms per
        /// busy worker before updating the message. The pass itself still ends through the normal
        /// RunWorkerCompleted path.
        /// </summary>
        private void abort()
        {
			foreach (Tuple<WCommSystem, BackgroundWorker> commSystemPair in _commSystemsBW)
            {
                if(commSystemPair.Item2.IsBusy)
				{
                    commSystemPair.Item2.CancelAsync();
                    AppMain.Instance.CancelDetect(commSystemPair.Item1);
                    Thread.Sleep(200);
                    UserNotificationMessage = "Aborting Searching for devices...";
				}
			}
        }

        private bool canOpenHeads()
        {
            // Requires at least one selected head across all sections and no pass in progress.
            return selectedHeads().Count > 0 && !IsDetecting;
        }

        private bool canOpenDiagnostics()
        {
            return Sections.Count > 0 && !IsDetecting;
        }

        private void diagnostics()
        {
            DiagnosticsWindow dialog = new DiagnosticsWindow();
            dialog.Owner = _appWindow;
            // The diagnostics view model receives this instance's detected-items list itself, not
            // a snapshot of it.
            DiagnosticsWindowViewModel diagVM = new DiagnosticsWindowViewModel(_appWindow, _detectedItems);
            dialog.DataContext = diagVM;

            dialog.ShowDialog();
            // kick off a search after diagnostics to update the existing windows
            detect();
        }

        /// <summary>
        /// Applies the auto-open request in SelectWindowData after a pass. If neither branch closes
        /// the dialog, both requests are cleared so later passes do not auto-open.
        /// </summary>
        private void handleAutoOpen()
        {
            var allHeads = _detectedItems.SelectMany(d => d.Heads);

            if (_selectWindowData.openAll)
            {
                // Opens everything only when every head is openable or is a hub. Hubs are then
                // left out of the list. With no detected heads, All is true, so an empty list is
                // stored and CloseEvent is still raised.
                if (allHeads.All(h => h.CanBeOpened || h.Type == HeadType.HeadTypeHub))
                {
                    _selectWindowData.headsToOpen = new List<IEnumerable<HeadInfo.HeadPtr>>() {
                        allHeads.Where(h => h.Type != HeadType.HeadTypeHub).Select(h => h.Head).ToList()
                    };
                    CloseEvent(true);
                    return;
                }
            }
            else if (_selectWindowData.openTheseSerialNumbers != null)
            {
                // Each inner list of serial numbers becomes a list of valid heads. Serials with no
                // match are dropped. For example, [["A","B"],["C"]] with only A and C found gives
                // [[A],[C]].
                var heads = _selectWindowData.openTheseSerialNumbers.Select(
                    sns => sns.Select(
                        sn =>
                        allHeads.FirstOrDefault(h => h.SerialNumber == sn)
                    ).Where(h => h != null).Select(
                        h => h.Head
                    ).Where(h => h.IsValid).ToList()
                ).ToList();

                // Closes only if at least one requested head was found in any group.
                if (heads.SelectMany(headList => headList).Any())
                {
                    _selectWindowData.headsToOpen = heads;
                    CloseEvent(true);
                    return;
                }
            }

            _selectWindowData.openAll = false;
            _selectWindowData.openTheseSerialNumbers = null;
        }

        private void configureWireless()
        {
            // The view model works on a settings object read here. It is saved only when the
            // dialog returns true, and it is disposed when the using block ends.
            using (ConfigureWirelessWindowViewModel vm = new ConfigureWirelessWindowViewModel(Settings.GeneralSettings.Get()))
            {
                ConfigureWirelessWindow d = new ConfigureWirelessWindow();
                d.Owner = _appWindow;
                d.DataContext = vm;

                bool? result = d.ShowDialog();

                if (result == true)
                {
                    Settings.GeneralSettings.Set(vm.GeneralSettings);
                    // The setter saves settings and starts a pass. The detect call below then
                    // returns at once if that pass is still running, and runs a new pass
                    // otherwise. It also runs when the dialog was cancelled.
                    UseWirelessDevices = true;
                }
            }
            detect();
        }

        private void configureEthernet()
        {
            using (ConfigureEthernetWindowViewModel vm = new ConfigureEthernetWindowViewModel(Settings.GeneralSettings.Get()))
            {
                ConfigureEthernetWindow d = new ConfigureEthernetWindow();
                d.Owner = _appWindow;
                d.DataContext = vm;

                bool? result = d.ShowDialog();

                if (result == true)
                {
                    Settings.GeneralSettings.Set(vm.GeneralSettings);
                    // As in configureWireless: enabling Ethernet triggers a pass, so the detect
                    // call that follows matters only once no pass is running.
                    UseEthernetDevices = true;
                }
            }
            detect();
        }

        private void configureRS232()
        {
            using (ConfigureRS232WindowViewModel vm = new ConfigureRS232WindowViewModel(Settings.GeneralSettings.Get()))
            {
                ConfigureRS232Window d = new ConfigureRS232Window();
                d.Owner = _appWindow;
                d.DataContext = vm;

                bool? result = d.ShowDialog();

                if (result == true)
                {
                    Settings.GeneralSettings.Set(vm.GeneralSettings);
                    // As in configureWireless: enabling RS232 triggers a pass, so the detect call
                    // that follows matters only once no pass is running.
                    UseRS232Devices = true;
                }
            }
            detect();
        }
    }


    /// <summary>
    /// Pairs a type with a style. ContentProperty lets XAML give the Style as element content.
    /// </summary>
    [ContentProperty("Style")]
    public class TypeStyle
    {
        public Type Type { get; set; }

        public Style Style { get; set; }
    }

    /// <summary>
    /// ContentProperty makes TypeStyle child elements in XAML go into the Styles list created by
    /// the constructor.
    /// </summary>
    [ContentProperty("Styles")]
    public class TypeStyleSelector : StyleSelector
    {
        public TypeStyleSelector()
        {
            Styles = new List<TypeStyle>();
        }

        public List<TypeStyle> Styles { get; private set; }

        //---------------------------------------------------------
        // public methods
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Matches the item's exact runtime type, so derived types do not match a base-type
            // entry. The first matching entry wins, and no match gives null.
            return (
                        from s in Styles
                        where s.Type == item.GetType()
                        select s.Style
                    ).FirstOrDefault();
        }
    }
}
