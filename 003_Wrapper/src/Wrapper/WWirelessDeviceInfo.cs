namespace Wrapper
{
    /// <summary>
    /// Managed copy of a detected wireless device; the native record lives only for the callback.
    /// </summary>
    public class WWirelessDeviceInfo
    {
        public string Name;
        public string Address;

        internal unsafe WWirelessDeviceInfo(WirelessDeviceInfo* device)
        {
            Name = new string(device->name);
            Address = new string(device->address);
        }
    }
}
