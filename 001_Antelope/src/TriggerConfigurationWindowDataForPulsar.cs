/*
 * Carries one channel's trigger settings between the invoker and
 * TriggerConfigurationWindowViewModelForPulsar, which reads all three fields when constructed.
 */
namespace Antelope
{
    // *************************************************************************
    // *                                                                       *
    // * TriggerConfigurationWindowDataForPulsar                                       *
    // *                                                                       *
    // *************************************************************************
    public class TriggerConfigurationWindowDataForPulsar
    {
        public string                                   _channelInfo;
        public Wrapper.EnumInstrumentTriggerConfiguration _instrTriggerConfiguration;
        /// <summary>
        /// Save writes this field back from the window-time text, which validation clamps into
        /// 1..65535.
        /// </summary>
        public int                                      _extTriggerWindowTime;
    }
}
