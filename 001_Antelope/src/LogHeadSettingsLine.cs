/*
 * A read-only row view model that returns one log setting's Name and Value from the wrapped
 * setting on each read.
 */
using Wrapper;

namespace Antelope
{
    public class LogHeadSettingsLine : ViewModelBase
    {
        private readonly WLogSetting _setting;

        public LogHeadSettingsLine(WLogSetting setting)
        {
            _setting = setting;
        }

        public string Name { get { return _setting.Name; } }

        public string Value { get { return _setting.Value; } }
    }
}
