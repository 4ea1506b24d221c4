/*
 * View model for one head setting shown as a drop-down. Its options list holds one entry per
 * setting value, then optional Add, Modify and Remove entries, each carrying the action to run
 * when chosen. Choosing an option runs that action instead of storing it; the displayed choice
 * always comes from the setting's current index.
 */
using System;
using System.Collections.Generic;
using Wrapper;

namespace Antelope
{
    public class HeadSettingsLine : ViewModelBase
    {
        public HeadSettingsLine(WHeadSetting setting, WHeadChannel channel, Action<string> doMessage, 
                Action<WHeadSetting> addValue, Action<WHeadSetting> modifyValue, Action<WHeadSetting> removeValue)
        {
            _setting = setting;
            _channel = channel;
            _doMessage = doMessage;
            Options = new List<Option>();
            var settings = _setting.Values;
            for (int i = 0; i != settings.Count; ++i)
            {
                // Copied so each closure keeps its own index rather than the loop variable.
                var index = i;
                Options.Add(new Option(settings[index], () => setValue(index)));
            }
            // Action entries follow the values, so their positions lie past the value count.
            if (_setting.CanAdd)
            {
                Options.Add(new Option("Add...", () =>
                    {
                        addValue(_setting);
                    }));
            }
            if (_setting.CanModify)
            {
                Options.Add(new Option("Modify...", () =>
                    {
                        modifyValue(_setting);
                    }));
            }
            if (_setting.CanRemove)
            {
                Options.Add(new Option("Remove...", () =>
                {
                    removeValue(_setting);
                }));
            }
        }

        public string Name { get { return _setting.Name; } }

        public struct Option
        {
            public Option(string caption, Action action)
                : this()
            {
                Caption = caption;
                Action = action;
            }

            public string Caption { get; private set; }

            public Action Action { get; private set; }

            public override string ToString()
            {
                return Caption;
            }
        }

        public Option CurrentOption
        {
            // Indexes Options by the setting's current index, so a value entry is shown.
            get { return Options[_setting.CurrentIndex]; }
            set
            {
                // The chosen option is not stored; only its action runs.
                value.Action();
                // defer property notification (because of web service weirdness triggering post-set handling on pre-set value):
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged("CurrentOption");
                }));
            }
        }

        public bool IsEnabled { get { return _setting.IsEnabled; } }

        public IList<Option> Options { get; private set; }

        /// <summary>
        /// Applies a value while the app is marked busy and the channel's measurement is paused,
        /// then saves the head settings. A returned message or a WException message goes to
        /// _doMessage when one was given; other exceptions are not caught here.
        /// </summary>
        private void setValue(int index)
        {
            using (new AppMain.Busy())
            {
                using (new MeasurementPauser(_channel))
                {
                    UiUtil.ShowWaitUi();
                    try
                    {
                        string message;
                        _setting.Set(index, out message);
                        _channel.SaveHeadSettings();
                        if (message != null && _doMessage != null)
                            _doMessage(message);
                    }
                    catch (WException e)
                    {
                        if (_doMessage != null)
                            _doMessage(e.Message);
                    }
                }
            }
        }

        private readonly WHeadSetting _setting;

        private readonly WHeadChannel _channel;

        private readonly Action<string> _doMessage;
    }
}
