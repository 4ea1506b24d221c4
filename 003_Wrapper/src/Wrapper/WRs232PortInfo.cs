namespace Wrapper
{
    /// <summary>
    /// A serial port the user chose for detection; the general settings keep a list of them
    /// between runs.
    /// </summary>
    public class WRs232PortInfo
    {
        /// <summary>
        /// The number of the port's name, 3 for "COM3".
        /// </summary>
        public int portNumber;

        /// <summary>
        /// 0 leaves the rate for detection to find.
        /// </summary>
        public int baudrate;

        public WRs232PortInfo(int portNumber, int baudrate)
        {
            this.portNumber = portNumber;
            this.baudrate = baudrate;
        }

        /// <summary>
        /// The port's name, which detection gives the instrument it finds on this port.
        /// </summary>
        public string IdentifyingAddress
        {
            get { return "COM" + portNumber; }
        }
    }
}
