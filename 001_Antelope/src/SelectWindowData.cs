using System.Collections.Generic;
using System.Windows;
using Wrapper;
using System.Windows.Controls;

namespace Antelope
{
    // A dumb data class to hold what the window returns back to the caller
    public class SelectWindowData
    {
        public bool openAll;
        public IEnumerable<IEnumerable<string>> openTheseSerialNumbers;
        public bool canChangeOpenHeadsInNewWindow;
        public bool openHeadsInNewWindow;
        /// <summary>
        /// Each inner sequence groups the heads chosen under one section.
        /// </summary>
        public IEnumerable<IEnumerable<HeadInfo.HeadPtr>> headsToOpen;
    }
}
