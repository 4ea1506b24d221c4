/*
 * Lists the machine's serial ports for selection and writes the chosen ones back to the general
 * settings. The window view model builds one port view model for each port name that SerialPort
 * reports. Ports already stored in the settings start selected; the rest get a default of 9600
 * baud. Each port view model exposes its baud rate as an index into a fixed list of rate strings,
 * ready for a combo box. When the add command runs, the selected ports become a new list that
 * replaces GeneralSettings.Rs232Ports.
 */
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Threading;
using Wrapper;
using Settings;

namespace Antelope
{
    internal class Rs232PortViewModel: ViewModelBase
    {

        public bool _isSelected = false;

        private WRs232PortInfo _rs232Port;

        /// <summary>
        /// Entry 0, "Auto", represents a stored baud rate of 0; every other entry is the rate
        /// written as text.
        /// </summary>
        public ObservableCollection<string> _baudRateList = new ObservableCollection<string>() {"Auto", "115200", "57600", "38400", "14400", "19200", "9600"};

        public Rs232PortViewModel(WRs232PortInfo rs232Port, bool isSelected = false)
        {
            _rs232Port = rs232Port;
            IsSelected = isSelected;
        }

        public int BaudRate { 
            get
            {
                // Maps the stored rate to its list position: 0 gives index 0 ("Auto"), 9600 gives
                // index 6, and a rate missing from the list gives -1 from IndexOf.
                return BaudRateList.IndexOf((_rs232Port.baudrate == 0)?"Auto":_rs232Port.baudrate.ToString());
            }
            set
            {
                // Reverses the mapping: index 0 stores 0, and index 2 parses "57600" into 57600.
                // An index outside the list makes ElementAt throw.
                _rs232Port.baudrate = (value==0)?0:int.Parse(BaudRateList.ElementAt(value));
                OnPropertyChanged("BaudRate");
            }
        }
        public string ComPort
        {
            get
            {
                // Builds the display name from the stored number, so port number 3 shows as
                // "COM3".
                return "COM" + _rs232Port.portNumber.ToString();
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public ObservableCollection<string> BaudRateList
        {
            get
            {
                return _baudRateList;
            }
        }

        public WRs232PortInfo GetPortInfo()
        {
            return _rs232Port;
        }
    }

    internal class ConfigureRS232WindowViewModel : ViewModelBase
    {
        private bool _isSearching = false;

        private bool _cantSearch = false;

        public ConfigureRS232WindowViewModel(GeneralSettings generalSettings)
        {
            GeneralSettings = generalSettings;

            // The row list follows the ports present now, so a port stored in the settings but not
            // currently reported gets no row.
            string[] Rs232PortNames = SerialPort.GetPortNames();

            List<Rs232PortViewModel> portViewModels = new List<Rs232PortViewModel>();

            foreach (string port in Rs232PortNames)
            {
                Rs232PortViewModel portModel;
                WRs232PortInfo portInfo;

                // A name such as "COM3" is reduced to 3 by stripping "COM" and parsing; a name
                // that does not parse makes int.Parse throw out of the constructor. When the
                // settings already hold that port number, its stored info, including its baud
                // rate, is used and the row starts selected. If several stored entries share the
                // number, First takes the earliest.
                if (generalSettings.Rs232Ports.Where(c => c.portNumber == int.Parse(port.Replace("COM", ""))).Any())
                {
                    portInfo = generalSettings.Rs232Ports.Where(c => c.portNumber == int.Parse(port.Replace("COM", ""))).First();
                    portModel = new Rs232PortViewModel(portInfo, true);
                }
                else
                {
                    // Ports not found in the settings get 9600 baud and start unselected.
                    portInfo = new WRs232PortInfo(int.Parse(port.Replace("COM","")), 9600);
                    portModel = new Rs232PortViewModel(portInfo);
                }
                portViewModels.Add(portModel);
            }

            AvailableDevices = new ObservableCollection<Rs232PortViewModel>(portViewModels);
            MyDevices = new List<WRs232PortInfo>();

            AddSelectedDevicesCommand = new RelayCommand(p => this.AddSelectedDevices());
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private bool CanRemoveSelectedDevice()
        {
            return (SelectedMyDeviceIndex == -1) ? false : true;
        }

        private void AddSelectedDevices() {
            // The list is rebuilt from scratch on each run, so a port that was unselected drops
            // out of the settings, and with nothing selected the settings receive an empty list.
            MyDevices = new List<WRs232PortInfo>();
            foreach (Rs232PortViewModel port in AvailableDevices)
            {
                if (port.IsSelected)
                {
                    MyDevices.Add(port.GetPortInfo());
                }
            }
            GeneralSettings.Rs232Ports = MyDevices;
        }
        private void RemoveSelectedDevice()
        {
            if (CanRemoveSelectedDevice())
            {
                MyDevices.RemoveAt(SelectedMyDeviceIndex);
            }
        }

        public GeneralSettings GeneralSettings
        {
            get; private set;
        }

        public ObservableCollection<Rs232PortViewModel> AvailableDevices 
        { 
            get; private set; 
        }

        public List<WRs232PortInfo> MyDevices 
        { 
            get; private set; 
        }


        private int _selectedAvailableDeviceIndex = -1;
        public int SelectedAvailableDeviceIndex
        {
            get { return _selectedAvailableDeviceIndex; }
            set { 
                _selectedAvailableDeviceIndex = value;
                OnPropertyChanged("SelectedAvailableDeviceIndex");
            }
        }

        private int _selectedMyDeviceIndex = -1;
        public int SelectedMyDeviceIndex
        {
            get { return _selectedMyDeviceIndex; }
            set { 
                _selectedMyDeviceIndex = value;
                OnPropertyChanged("SelectedMyDeviceIndex");
            }
        }

        public System.Windows.Input.ICommand AddSelectedDevicesCommand
        {
            get;
            private set;
        }

        public string DeviceAddressToAdd
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand AddDeviceByAddressCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Captures the dispatcher of the thread that constructs this view model.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public bool IsSearching
        {
            get { return _isSearching; }
            set 
            {
                _isSearching = value;
                OnPropertyChanged("IsSearching");
            }
        }

        public bool CantSearch
        {
            get { return _cantSearch; }
            set
            {
                _cantSearch = value;
                OnPropertyChanged("CantSearch");
            }
        }
    }
}
