namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// Lists the local networks an Ethernet device search can run on.
/// </summary>
public class NetworkInterfacesDetector
{
    public NetworkInterfacesDetector()
    {
    }

    /// <summary>
    /// One entry per IPv4 address of each interface that is up, loopback left out. Address holds
    /// the four bytes in network order, as a socket address does.
    /// </summary>
    public IEnumerable<WNetworkInfo> Networks
    {
        get
        {
            List<WNetworkInfo> networks = new List<WNetworkInfo>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                foreach (UnicastIPAddressInformation ip in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        networks.Add(new WNetworkInfo(adapter.Description, ip.Address.ToString(), BitConverter.ToUInt32(ip.Address.GetAddressBytes(), 0)));
                }
            }
            return networks;
        }
    }
}
