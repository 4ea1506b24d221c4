/*
 * Holds an interface description, its address as text and its address as a uint, and builds a
 * display string from the first two.
 */
namespace Wrapper;
using System;

public class WNetworkInfo
{
    private string m_description;
    private string m_ip;
    private uint m_address;

    public WNetworkInfo(string desc, string ip, uint addr)
    {
        m_description = desc;
        m_ip = ip;
        m_address = addr;
    }

    public string FullDescription
    {
        get
        {
            string str = m_description;
            // An empty IP leaves the description alone; otherwise a description A and an IP B give
            // "A  (B)".
            if (m_ip != "")
            {
                string text = ")";
                str = str + ("  (" + m_ip + text);
            }
            GC.KeepAlive(this);
            return str;
        }
    }

    public string Description => m_description;

    public string IP => m_ip;

    public uint Address => m_address;
}
