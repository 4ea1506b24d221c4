/*
 * Builds the list of exposure stop modes offered for selection, each entry pairing a mode value
 * with its display text.
 */
using System.Collections.ObjectModel;

namespace Antelope
{
    /// <summary>
    /// The public fields back the properties, so a value can be read or written through either.
    /// </summary>
    public class StopModeE
    {
        public Wrapper.ExposureStopMode eStopMode_;
        public string StopModeDesc_;
                
        public StopModeE(Wrapper.ExposureStopMode eStopMode, string StopModeDesc)
        {
            this.eStopMode = eStopMode;
            this.StopModeDesc = StopModeDesc;
        }

        public Wrapper.ExposureStopMode eStopMode
        {
            get { return eStopMode_; }
            set { eStopMode_ = value; }
        }

        public string StopModeDesc
        {
            get { return StopModeDesc_; }
            set { StopModeDesc_ = value; }
        }
    }

    public class StopModeCollection : ObservableCollection<StopModeE>
    {
        /// <summary>
        /// The order is After Timeout, then Pulse Count when withCount is true, then Manual; with
        /// withCount false the list holds two entries.
        /// </summary>
        public StopModeCollection(bool withCount)
        {
            this.Add(new StopModeE(Wrapper.ExposureStopMode.Announcement,"After Timeout"));

            if (withCount)
            {
                this.Add(new StopModeE(Wrapper.ExposureStopMode.PulseCount,"Pulse Count"));
            }

            this.Add(new StopModeE(Wrapper.ExposureStopMode.ResetTimer,"Manual"));
        }
    }

}
