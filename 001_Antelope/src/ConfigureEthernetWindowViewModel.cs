/*
 * Lets the user pick Ethernet devices for the settings. A detector searches the selected network
 * and reports devices and status. Each report is queued onto the dispatcher of the constructing
 * thread and merged by address into AvailableDevices. MyDevices wraps
 * GeneralSettings.EthernetDevices, so the add and remove commands change the settings list
 * directly while raising collection events for the view. Setting SelectedNetworkIndex restarts the
 * search on that network, and Dispose stops the detector and detaches its handlers.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Concurrency = System.Windows.Threading;
using Settings;
using Wrapper;

namespace Antelope
{
    /** Finds and configures connected sensors.
     */
    internal class ConfigureEthernetWindowViewModel : ViewModelBase {
        /// <summary>
        /// The search starts here on network index 0, which is the entry added first below.
        /// </summary>
        public ConfigureEthernetWindowViewModel(GeneralSettings generalSettings) {

            // Initialize view models

            GeneralSettings = generalSettings;

            AvailableDevices = new ObservableCollection<WEthernetDeviceInfo>();
            // The settings list is wrapped, not copied: changes made through MyDevices land in
            // GeneralSettings.EthernetDevices, but changes made to that list elsewhere raise no
            // events here.
            MyDevices = new ObservableListWrapper<WEthernetDeviceInfo>(GeneralSettings.EthernetDevices);

            // The added "Default" entry guarantees that index 0 exists even when no network is
            // detected. Detected networks follow from index 1, so two detected interfaces give
            // three entries, and index 2 means the second one.
            var nl = new List<WNetworkInfo>();
            nl.Add(new WNetworkInfo("Default", "", 0));
            nl.AddRange(_networkDetecter.Networks);
            AvailableNetworks = nl;

            _detector.DeviceDetected += onDeviceDetected;
            _detector.StatusUpdate += onDetectStatusUpdate;
            _detector.Start(AvailableNetworks[_selectedNetworkIndex].Address);

            // Initialize commands

            AddSelectedDeviceCommand = new RelayCommand(
                p => AddSelectedDevice(),
                p => CanAddSelectedDevice());

            RemoveSelectedDeviceCommand = new RelayCommand(
                p => RemoveSelectedDevice(),
                p => CanRemoveSelectedDevice());

            AddDeviceByAddressCommand = new RelayCommand(
                p => AddDeviceByAddress(),
                p => CanAddDeviceByAddress());
        }

        /// <summary>
        /// Stops the search, detaches both handlers so the detector no longer calls into this
        /// object, and disposes the detector before the base cleanup.
        /// </summary>
        public override void Dispose() {
            
            _detector.Stop();

            _detector.DeviceDetected -= onDeviceDetected;
            _detector.StatusUpdate -= onDetectStatusUpdate;
            _detector.Dispose();

            base.Dispose();
        }

        public GeneralSettings GeneralSettings { get; private set; }
        public ObservableCollection<WEthernetDeviceInfo> AvailableDevices { get; private set; }
        public IList<WNetworkInfo> AvailableNetworks { get; private set;  }
        public ObservableListWrapper<WEthernetDeviceInfo> MyDevices { get; private set; }

        /// <summary>
        /// -1 means nothing is selected. Any other value is used as an AvailableDevices index
        /// without a range check.
        /// </summary>
        public int SelectedAvailableDeviceIndex {
            get { return _selectedAvailableDeviceIndex; }
            set {
                _selectedAvailableDeviceIndex = value;

                OnPropertyChanged("SelectedAvailableDeviceIndex");
            }
        }

        public int SelectedMyDeviceIndex {
            get { return _selectedMyDeviceIndex; }
            set {
                _selectedMyDeviceIndex = value;

                OnPropertyChanged("SelectedMyDeviceIndex");
            }
        }

        /// <summary>
        /// Every set, even to the same value, restarts the search. The value must be a valid
        /// AvailableNetworks index, because SearchNetworkDevices indexes the list directly.
        /// </summary>
        public int SelectedNetworkIndex {
            get { return _selectedNetworkIndex; }
            set {
                _selectedNetworkIndex = value;

                SearchNetworkDevices();

                OnPropertyChanged("SelectedNetworkIndex");
            }
        }

        /// <summary>
        /// The old search is stopped before the list is cleared, and only then does the search
        /// start on the new network's address.
        /// </summary>
        private void SearchNetworkDevices() {
            
            _detector.Stop();
            AvailableDevices.Clear();
            _detector.Start(AvailableNetworks[_selectedNetworkIndex].Address);
        }

        public ICommand AddSelectedDeviceCommand { get; private set; }
        public ICommand RemoveSelectedDeviceCommand { get; private set; }
        
        /// <summary>
        /// Raises no PropertyChanged. CanAddDeviceByAddress reads the current value whenever the
        /// command is checked.
        /// </summary>
        public string DeviceAddressToAdd { get; set; }
        public ICommand AddDeviceByAddressCommand { get; private set; }

        public bool IsSearching {
            get { return _isSearching; }
            set {
                _isSearching = value;

                OnPropertyChanged("IsSearching");
            }
        }

        /// <summary>
        /// Becomes true only when the detector's last status was CantSearch; onDetectStatusUpdate
        /// sets it together with IsSearching.
        /// </summary>
        public bool CantSearch {
            get { return _cantSearch; }
            set {
                _cantSearch = value;

                OnPropertyChanged("CantSearch");
            }
        }

        private bool CanAddSelectedDevice() {

            return
                SelectedAvailableDeviceIndex != -1 &&
                !MyDevices.Any(d => d.Address == AvailableDevices[SelectedAvailableDeviceIndex].Address);
        }

        private bool CanRemoveSelectedDevice() {

            return SelectedMyDeviceIndex != -1;
        }

        /// <summary>
        /// Repeats the check because the command can be executed without CanExecute being consulted
        /// first.
        /// </summary>
        private void AddSelectedDevice() {

            if (CanAddSelectedDevice()) {
                MyDevices.Add(AvailableDevices[SelectedAvailableDeviceIndex]);
            }
        }

        private void RemoveSelectedDevice() {

            if (CanRemoveSelectedDevice()) {
                MyDevices.RemoveAt(SelectedMyDeviceIndex);
            }
        }

        /// <summary>
        /// The device is built with an empty first argument, and DeviceAddressToAdd is stored
        /// exactly as typed.
        /// </summary>
        private void AddDeviceByAddress() {

            if (CanAddDeviceByAddress()) {
                MyDevices.Add(new WEthernetDeviceInfo("", DeviceAddressToAdd));
            }
        }

        private bool CanAddDeviceByAddress() {

            return
                !String.IsNullOrWhiteSpace(DeviceAddressToAdd) &&
                !MyDevices.Any(d => d.Address == DeviceAddressToAdd);
        }
        #region Ethernet device detector

        /// <summary>
        /// Captured when the object is created, so every queued callback runs on the thread that
        /// built this view model.
        /// </summary>
        Concurrency.Dispatcher _dispatcher = Concurrency.Dispatcher.CurrentDispatcher;
        EthernetDeviceDetector _detector = new EthernetDeviceDetector();
        NetworkInterfacesDetector _networkDetecter = new NetworkInterfacesDetector();

        /// <summary>
        /// The detector event may arrive on another thread, so all list work is queued to
        /// _dispatcher. A device whose address is already listed replaces that entry in place;
        /// otherwise it is appended. This keeps at most one entry per address.
        /// </summary>
        private void onDeviceDetected(WEthernetDeviceInfo device) {

            _dispatcher.BeginInvoke(new Action(() => {

                for (int i = 0; i != AvailableDevices.Count; ++i) {
                    if (AvailableDevices[i].Address == device.Address) {
                        // Replacing an item can make a bound list lose its selection. Setting the
                        // index again raises PropertyChanged so the view selects the entry again.
                        var wasSelected = SelectedAvailableDeviceIndex == i;
                        AvailableDevices[i] = device;
                        if (wasSelected)
                            SelectedAvailableDeviceIndex = i;
                        return;
                    }
                }

                AvailableDevices.Add(device);
            }));
        }

        /// <summary>
        /// Only Ongoing sets IsSearching and only CantSearch sets CantSearch; any other status
        /// clears both flags.
        /// </summary>
        private void onDetectStatusUpdate(EthernetDeviceDetector.Status status) {

            _dispatcher.BeginInvoke(new Action(() => {

                IsSearching = status == EthernetDeviceDetector.Status.Ongoing;
                CantSearch = status == EthernetDeviceDetector.Status.CantSearch;
            }));
        }

        /// <summary>
        /// Forwards every IList operation to the wrapped list and raises CollectionChanged only for
        /// changes made through this wrapper.
        /// </summary>
        public class ObservableListWrapper<T> : INotifyCollectionChanged, IList<T> {

            private IList<T> _list;

            public ObservableListWrapper(IList<T> wrappedList) {
                _list = wrappedList;
            }

            private void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
                if (CollectionChanged != null)
                    CollectionChanged(this, e);
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public int IndexOf(T item) {
                return _list.IndexOf(item);
            }

            public void Insert(int index, T item) {
                _list.Insert(index, item);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }

            public void RemoveAt(int index) {
                var oldItem = _list[index];
                _list.RemoveAt(index);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, index));
            }
            
            public T this[int index] {
                get { return _list[index]; }
                set {
                    var oldItem = _list[index];
                    _list[index] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
                }
            }

            public void Add(T item) {
                _list.Add(item);
                // The new item is at the end, so its index is the count after adding: on a list of
                // 2, the Add event reports index 2.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _list.Count - 1));
            }

            public void Clear() {
                _list.Clear();
                // A Reset event tells listeners to reread the whole list instead of applying item
                // changes.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            public bool Contains(T item) {
                return _list.Contains(item);
            }

            public void CopyTo(T[] array, int arrayIndex) {
                _list.CopyTo(array, arrayIndex);
            }

            public int Count { get { return _list.Count; } }

            public bool IsReadOnly { get { return _list.IsReadOnly; } }

            /// <summary>
            /// Goes through RemoveAt so a successful removal raises exactly one Remove event
            /// carrying the item's former index. An item that is not found changes nothing and
            /// raises nothing.
            /// </summary>
            public bool Remove(T item) {
                var index = _list.IndexOf(item);
                if (index == -1)
                    return false;

                RemoveAt(index);
                return true;
            }

            public IEnumerator<T> GetEnumerator() {
                return _list.GetEnumerator();
            }

            System.Collections.IEnumerator IEnumerable.GetEnumerator() {
                return _list.GetEnumerator();
            }
        }

        /// <summary>
        /// Defaults to 0, matching the network the constructor searches first.
        /// </summary>
        private int          _selectedNetworkIndex;
        private bool         _isSearching;
        private bool         _cantSearch;
        /// <summary>
        /// Both selections start at -1, so no command that needs a selection is enabled until the
        /// view sets one.
        /// </summary>
        private int          _selectedAvailableDeviceIndex = -1;
        private int          _selectedMyDeviceIndex        = -1;
        #endregion
    }
}
