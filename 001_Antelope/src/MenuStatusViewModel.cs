/*
 * Declares a max/min power pair, one head's turbo object bundled with its caption, name, header
 * and serial strings, and three response modes.
 */
using Wrapper;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Threading;


namespace Antelope
{
    public struct RespGraphSettings
    {
        public double maxPower;
        public double minPower;
    }
    public struct SingleHeadTurboData
    {
        public WTurbo turbo;
        public string captionHeadInfo;
        public string name;
        public string header;
        public string headSerialNumber;
    }

    public enum ResponseMode
    {
        sample,
        scale,
        display
    }
}
