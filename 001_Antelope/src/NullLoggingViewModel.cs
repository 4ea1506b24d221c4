/*
 * Implements ILoggingViewModel with fixed values: logging is always off, every text property
 * returns an empty string and every command is null. GetConfiguration ignores the configuration it
 * is given, so nothing is read or stored. Views bound to it show an idle logger with no status,
 * file name or note. They get no command to start, pause, stop or configure logging.
 */
using System.Windows.Input;
using Settings;

namespace Antelope
{
    public class NullLoggingViewModel : ViewModelBase, ILoggingViewModel
    {
        public void GetConfiguration(AppConfigurationSettings.Window configuration)
        {
        }

        public LogState LogState
        {
            get { return LogState.logOff; }
        }

        public string StatusString
        {
            get { return ""; }
        }

        public string SetupString
        {
            get { return ""; }
        }

        public string LogFilePrefix
        {
            get { return ""; }
        }

        public string LastLogFullPathFilename
        {
            get { return ""; }
        }

        public string LastLogFilename
        {
            get { return "";    }
        }

        public string Note
        {
            get { return "";    }
        }

        public ICommand StartCommand
        {
            get { return null;  }
        }

        public ICommand PauseUnpauseCommand
        {
            get { return null;  }
        }

        public ICommand StopCommand
        {
            get { return null;  }
        }

        public ICommand SettingsCommand
        {
            get { return null;  }
        }

        public ICommand EditNoteCommand
        {
            get { return null;  }
        }

        public ICommand LogFileLocationCommand
        {
            get { return null;  }
        }
    }
}
