namespace Wrapper;
using System.Net.NetworkInformation;

/// <summary>
/// Has no members beyond the default constructor.
/// </summary>
public class NetworkInterfacesDetector
{
    public NetworkInterfacesDetector()
    {
    }
}
