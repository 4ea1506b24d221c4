/*
 * Gives managed access to the optional functions of one channel. Each property reads one pointer
 * from the native operations block and, when it is not null, wraps it in a new wrapper; a null
 * pointer gives null, so callers must check before use. Nothing is cached, so two reads of a
 * property return two distinct wrapper objects over the same native data. WHeadChannel.Operations
 * builds this class over the operations block inside its native channel and passes itself along;
 * that channel is used only for the Response wrapper.
 */
using System;

namespace Wrapper
{
    public class WChannelOperations
    {
        /// <summary>
        /// Points into the channel's native memory; this class neither allocates nor frees it.
        /// </summary>
        unsafe private ChannelOperations* m_channelOperations;
        /// <summary>
        /// Kept only to hand to WResponse.
        /// </summary>
        private WHeadChannel m_wheadChannel;

        /// <summary>
        /// Both references are stored as given, without checks.
        /// </summary>
        public unsafe WChannelOperations(ChannelOperations* channelOperations, WHeadChannel wheadChannel)
        {
            m_channelOperations = channelOperations;
            m_wheadChannel = wheadChannel;
        }

        /// <summary>
        /// Each property below follows one pattern: read the native pointer once into a local, wrap
        /// it if it is not null, and return the wrapper or null.
        /// </summary>
        public unsafe CWZeroing Zeroing
        {
            get
            {
                // Reading into a local once makes the null test and the wrapper use the same
                // pointer.
                CZeroing* zeroing = m_channelOperations->Zeroing;
                CWZeroing wzeroing = null;
                if (zeroing != null)
                {
                        wzeroing = new CWZeroing(zeroing);
                }
                return wzeroing;
            }
        }

        public unsafe CWCalibration Calibration {
            get {
                CCalibration* calibration = m_channelOperations->Calibration;
                CWCalibration wcal = null;
                if (calibration != null) {
                        wcal = new CWCalibration(calibration);
                }
                return wcal;
            }
        }

        public unsafe WFlowRateSettings FlowRateSettings
        {
            get
            {
                CFlowRateSettings* frs = m_channelOperations->FlowRateSettings;
                WFlowRateSettings wfrs = null;
                if (frs != null)
                {
                    wfrs = new WFlowRateSettings(frs);
                }
                return wfrs;
            }
        }

        public unsafe WTemperatureSettings TemperatureSettings
        {
            get
            {
                CTemperatureSettings* tempSettings = m_channelOperations->TemperatureSettings;
                WTemperatureSettings wtempSettings = null;
                if (tempSettings != null)
                {
                    wtempSettings = new WTemperatureSettings(tempSettings);
                }
                return wtempSettings;
            }
        }

        public unsafe CWTriggerConfiguration Trigger
        {
            get
            {
                CTriggerConfiguration* triggerConf = m_channelOperations->Trigger;
                CWTriggerConfiguration wtriggerConf = null;
                if (triggerConf != null)
                {
                    wtriggerConf = new CWTriggerConfiguration(triggerConf);
                }
                return wtriggerConf;
            }
        }

        public unsafe WResponse Response
        {
            get
            {
                // Response is the only wrapper that also receives the head channel; it reads the
                // native ResponseSetup member.
                CResponseFactor* response = m_channelOperations->ResponseSetup;
                WResponse wresponse = null;
                if (response != null)
                {
                    wresponse = new WResponse(response, m_wheadChannel);
                }
                return wresponse;
            }
        }

        /// <summary>
        /// LineFrequency, TtlOutput, AnalogOutput, AnalogOutputType, TriggerMode and
        /// TriggerWindowTime all return CWAdvanceFunctionMultiOptionsSetting and differ only in the
        /// native member read; AnalogOutput reads AnalogOutputLevel.
        /// </summary>
        public unsafe CWAdvanceFunctionMultiOptionsSetting LineFrequency
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* lineFrequency = m_channelOperations->LineFrequency;
                CWAdvanceFunctionMultiOptionsSetting wlineFrequency = null;
                if (lineFrequency != null)
                {
                    wlineFrequency = new CWAdvanceFunctionMultiOptionsSetting(lineFrequency);
                }
                return wlineFrequency;
            }
        }

        public unsafe CWAdvanceFunctionMultiOptionsSetting TtlOutput
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* ttlOutput = m_channelOperations->TtlOutput;
                CWAdvanceFunctionMultiOptionsSetting wttlOutput = null;
                if (ttlOutput != null)
                {
                    wttlOutput = new CWAdvanceFunctionMultiOptionsSetting(ttlOutput);
                }
                return wttlOutput;
            }
        }

        public unsafe CWAdvanceFunctionMultiOptionsSetting AnalogOutput
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* analogOutput = m_channelOperations->AnalogOutputLevel;
                CWAdvanceFunctionMultiOptionsSetting wanalogOutput = null;
                if (analogOutput != null)
                {
                    wanalogOutput = new CWAdvanceFunctionMultiOptionsSetting(analogOutput);
                }
                return wanalogOutput;
            }
        }

        public unsafe CWAdvanceFunctionMultiOptionsSetting AnalogOutputType
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* analogOutputType = m_channelOperations->AnalogOutputType;
                CWAdvanceFunctionMultiOptionsSetting wanalogOutputType = null;
                if (analogOutputType != null)
                {
                    wanalogOutputType = new CWAdvanceFunctionMultiOptionsSetting(analogOutputType);
                }
                return wanalogOutputType;
            }
        }

        public unsafe CWLimitsSetting PassFailTtl
        {
            get
            {
                // The pass/fail TTL wrapper reads the native TtlSetting member.
                CLimitsSetting* limitsSetting = m_channelOperations->TtlSetting;
                CWLimitsSetting wLimitsSetting = null;
                if (limitsSetting != null)
                {
                    wLimitsSetting = new CWLimitsSetting(limitsSetting);
                }
                return wLimitsSetting;
            }
        }

        public unsafe CWAdvanceFunctionMultiOptionsSetting TriggerMode
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* triggerMode = m_channelOperations->TriggerMode;
                CWAdvanceFunctionMultiOptionsSetting wtriggerMode = null;
                if (triggerMode != null)
                {
                    wtriggerMode = new CWAdvanceFunctionMultiOptionsSetting(triggerMode);
                }
                return wtriggerMode;
            }
        }

        public unsafe CWAdvanceFunctionMultiOptionsSetting TriggerWindowTime
        {
            get
            {
                CAdvanceFunctionMultiOptionsSetting* triggerWindow = m_channelOperations->TriggerWindowTime;
                CWAdvanceFunctionMultiOptionsSetting wtriggerWindow = null;
                if (triggerWindow != null)
                {
                    wtriggerWindow = new CWAdvanceFunctionMultiOptionsSetting(triggerWindow);
                }
                return wtriggerWindow;
            }
        }

        public unsafe WTurbo Turbo
        {
            get
            {
                // Turbo and TurboFast both return WTurbo, over TurboSliderOptions and
                // TurboFastSliderOptions respectively.
                CTurbo* turbo = m_channelOperations->TurboSliderOptions;
                WTurbo wTurbo = null;
                if (turbo != null)
                {
                    wTurbo = new WTurbo(turbo);
                }

                return wTurbo;
            }
        }

        public unsafe WTurbo TurboFast
        {
            get
            {
                CTurbo* turbo = m_channelOperations->TurboFastSliderOptions;
                WTurbo wTurbo = null;
                if (turbo != null)
                {
                    wTurbo = new WTurbo(turbo);
                }

                return wTurbo;
            }
        }

    }

    public unsafe partial class WHeadChannel
    {
        /// <summary>
        /// What the head offers beyond measuring; the members for what it lacks are null.
        /// </summary>
        public override WChannelOperations Operations
        {
            get
            {
                // Takes the address of m_operations inside the native channel, so the wrapper
                // reaches live native data; a new wrapper is made on every get.
                WChannelOperations operations = new WChannelOperations(&GetNative()->m_operations, this);
                // Keeps this channel reachable until the address has been taken and the wrapper
                // built.
                GC.KeepAlive(this);
                return operations;
            }
        }
    }
}
