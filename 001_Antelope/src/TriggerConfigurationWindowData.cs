/*
 * Carries channel info, the instrument trigger configuration and the external trigger window time
 * as public fields.
 */
namespace Antelope
{
    public class TriggerConfigurationWindowData 
    {
        public string _channelInfo;
        public Wrapper.EnumInstrumentTriggerConfiguration _instrTriggerConfiguration;
        public int _extTriggerWindowTime;
    }
}
