/*
 * Lets the user pick wireless devices for the settings, using two detectors that run side by side.
 * Both detectors feed one device handler, which queues each report onto the constructing thread's
 * dispatcher and merges it by address into AvailableDevices. As a result, a device reported by
 * either detector appears only once. MyDevices wraps GeneralSettings.WirelessDevices, so the add
 * and remove commands edit the settings list directly. Status from both detectors drives the same
 * IsSearching and CantSearch flags, and Dispose stops and detaches both detectors.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Concurrency = System.Windows.Threading;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Settings;
using Wrapper;

namespace Antelope {

    /** Finds and configures connected sensors.
     */
    internal class ConfigureWirelessWindowViewModel : ViewModelBase {
        /// <summary>
        /// Both detectors start searching as soon as the view model exists; unlike the Ethernet
        /// version, they take no network address.
        /// </summary>
        public ConfigureWirelessWindowViewModel(GeneralSettings generalSettings) {

            // Initialize view models

            GeneralSettings = generalSettings;

            AvailableDevices = new ObservableCollection<WWirelessDeviceInfo>();
            // Wraps the settings list without copying it, so adds and removes through MyDevices
            // change GeneralSettings.WirelessDevices itself.
            MyDevices = new ObservableListWrapper<WWirelessDeviceInfo>(GeneralSettings.WirelessDevices);

            _detector.DeviceDetected += onDeviceDetected;
            // The overload of onDetectStatusUpdate is chosen by the event's delegate type, so each
            // detector is bound to the handler for its own Status enum.
            _detector.StatusUpdate += onDetectStatusUpdate;
            _detector.Start();
            // The same device handler serves both detectors, so results from both merge into one
            // AvailableDevices list.
            _bgxdetector.DeviceDetected += onDeviceDetected;
            _bgxdetector.StatusUpdate += onDetectStatusUpdate;
            _bgxdetector.Start();

            // Initialize commands

            AddDeviceCommand = new RelayCommand(
                p => AddDevice(),
                p => CanAddDevice());

            RemoveDeviceCommand = new RelayCommand(
                p => RemoveDevice(),
                p => CanRemoveDevice());
        }

        /// <summary>
        /// Each detector is stopped, detached and disposed in turn before the base cleanup runs.
        /// </summary>
        public override void Dispose() {
            
            _detector.Stop();

            _detector.DeviceDetected -= onDeviceDetected;
            _detector.StatusUpdate -= onDetectStatusUpdate;
            _detector.Dispose();
            _bgxdetector.Stop();

            _bgxdetector.DeviceDetected -= onDeviceDetected;
            _bgxdetector.StatusUpdate -= onDetectStatusUpdate;
            _bgxdetector.Dispose();


            base.Dispose();
        }

        public GeneralSettings GeneralSettings { get; private set; }
        public ObservableCollection<WWirelessDeviceInfo> AvailableDevices { get; private set; }
        public ObservableListWrapper<WWirelessDeviceInfo> MyDevices { get; private set; }

        /// <summary>
        /// -1 means nothing is selected. Other values index AvailableDevices without a range check.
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

        public ICommand AddDeviceCommand { get; private set; }
        public ICommand RemoveDeviceCommand { get; private set; }
        
        public bool IsSearching {
            get { return _isSearching; }
            set {
                _isSearching = value;

                OnPropertyChanged("IsSearching");
            }
        }

        public bool CantSearch {
            get { return _cantSearch; }
            set {
                _cantSearch = value;

                OnPropertyChanged("CantSearch");
            }
        }

        /// <summary>
        /// Duplicates are judged by Address alone. A device already in MyDevices cannot be added
        /// again, even when the entry found now came from the other detector.
        /// </summary>
        private bool CanAddDevice() {

            return
                SelectedAvailableDeviceIndex != -1 &&
                !MyDevices.Any(d => d.Address == AvailableDevices[SelectedAvailableDeviceIndex].Address);
        }

        private bool CanRemoveDevice() {

            return SelectedMyDeviceIndex != -1;
        }

        /// <summary>
        /// Repeats the check because the command can run without CanExecute being consulted first.
        /// </summary>
        private void AddDevice() {

            if (CanAddDevice()) {
                MyDevices.Add(AvailableDevices[SelectedAvailableDeviceIndex]);
            }
        }

        /// <summary>
        /// Removes by position in MyDevices, which writes straight through to the settings list.
        /// </summary>
        private void RemoveDevice() {

            if (CanRemoveDevice()) {
                MyDevices.RemoveAt(SelectedMyDeviceIndex);
            }
        }
        #region Wirelss device detector

        /// <summary>
        /// Captured at construction, so queued callbacks run on the thread that created this view
        /// model.
        /// </summary>
        Concurrency.Dispatcher _dispatcher = Concurrency.Dispatcher.CurrentDispatcher;
        WirelessDeviceDetector _detector = new WirelessDeviceDetector();
        BgxDeviceDetector _bgxdetector = new BgxDeviceDetector();

        

        /// <summary>
        /// Runs for both detectors. Work is queued to _dispatcher because detector events may
        /// arrive on another thread. A known address replaces its entry in place and keeps its
        /// selection; a new address is appended.
        /// </summary>
        private void onDeviceDetected(WWirelessDeviceInfo device) {

            _dispatcher.BeginInvoke(new Action(() => {

                for (int i = 0; i != AvailableDevices.Count; ++i) {
                    if (AvailableDevices[i].Address == device.Address) {
                        // Replacing the item can clear a bound selection, so the index is set
                        // again to raise PropertyChanged.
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
        private void onDetectStatusUpdate(WirelessDeviceDetector.Status status) {

            _dispatcher.BeginInvoke(new Action(() => {

                IsSearching = status == WirelessDeviceDetector.Status.Ongoing;
                CantSearch = status == WirelessDeviceDetector.Status.CantSearch;
            }));
        }

        /// <summary>
        /// Writes the same two flags as the wireless status handler, so whichever detector's status
        /// is processed last decides what the view shows. For example, Ongoing from one detector
        /// followed by a different status from the other clears IsSearching.
        /// </summary>
        private void onDetectStatusUpdate(BgxDeviceDetector.Status status) {

            _dispatcher.BeginInvoke(new Action(() => {

                IsSearching = status == BgxDeviceDetector.Status.Ongoing;
                CantSearch = status == BgxDeviceDetector.Status.CantSearch;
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
                // The count after adding is the new item's index: on a list of 3, the Add event
                // reports index 3.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _list.Count - 1));
            }

            public void Clear() {
                _list.Clear();
                // A Reset event makes listeners reread the whole list.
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
            /// Uses RemoveAt so one Remove event with the former index is raised. An item that is
            /// not found leaves the list and listeners untouched.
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

        private bool _isSearching;
        private bool _cantSearch;
        /// <summary>
        /// Starting both selections at -1 keeps both commands disabled until the view selects
        /// something.
        /// </summary>
        private int _selectedAvailableDeviceIndex = -1;
        private int _selectedMyDeviceIndex = -1;
        #endregion
    }
}
