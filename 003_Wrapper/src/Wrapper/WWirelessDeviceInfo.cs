namespace Wrapper
{
    /// <summary>
    /// Managed copy of a detected wireless device; the native record lives only for the callback.
    /// </summary>
    public class WWirelessDeviceInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// For the settings store, which fills the fields of the devices it reads back.
        /// </summary>
        public WWirelessDeviceInfo()
        {
        }

        internal unsafe WWirelessDeviceInfo(WirelessDeviceInfo* device)
        {
            Name = new string(device->name);
            Address = new string(device->address);
        }

        /// <summary>
        /// The address detection gives the instrument it reaches through this device.
        /// </summary>
        public string IdentifyingAddress
        {
            get { return Address; }
        }
    }
}
