namespace Wrapper
{
    /// <summary>
    /// An Ethernet device, as the detector found it or as the user typed its address; the general
    /// settings keep a list of them between runs.
    /// </summary>
    public class WEthernetDeviceInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }

        public WEthernetDeviceInfo(string name, string address)
        {
            Name = name;
            Address = address;
        }

        /// <summary>
        /// Copies the native record, which lives only for the detector's callback.
        /// </summary>
        internal unsafe WEthernetDeviceInfo(EthernetDeviceInfo* device)
            : this(new string(device->name), new string(device->address))
        {
        }

        /// <summary>
        /// The address detection gives the instrument it reaches through this entry, so a detected
        /// instrument can be matched to the entry it came from.
        /// </summary>
        public string IdentifyingAddress
        {
            get { return Address; }
        }
    }
}
