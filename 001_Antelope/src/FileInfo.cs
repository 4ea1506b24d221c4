/*
 * Plain data holder for one file entry (index, size, mode, head name, head serial number, time
 * step) with settable properties and an empty constructor.
 */
using System.Xml.Serialization;

using System;
using System.Windows;

using System.IO;
using System.Windows.Threading;


namespace Antelope
{
    public class FileInfo
    {
        public string Index { get; set; }

        public UInt32 Size { get; set; }

        public string Mode { get; set; }

        public string HeadName { get; set; }

        public string HeadSerialNumber { get; set; }

        public int TimeStep { get; set; }

        public FileInfo()
        {
        }
    }
}
