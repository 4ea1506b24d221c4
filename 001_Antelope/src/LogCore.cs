/*
 * Defines the contract for a logging view model and its three run states. It exposes start,
 * pause/unpause, stop, settings, note and file-location commands plus read-only status and file
 * strings. It extends INotifyPropertyChanged so those strings can be bound. GetConfiguration takes
 * a window section of the app configuration settings.
 */
using System.Windows;
using System.Windows.Controls;
using Wrapper;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;

namespace Antelope
{
    public interface ILoggingViewModel : INotifyPropertyChanged
    {
        void GetConfiguration(Settings.AppConfigurationSettings.Window configuration);
        LogState LogState { get;}
        string StatusString { get; }
        string SetupString { get; }
        string LogFilePrefix { get; }
        string LastLogFullPathFilename { get; }
        string LastLogFilename { get; }
        string Note { get; }
        ICommand StartCommand { get; }
        ICommand PauseUnpauseCommand { get; }
        ICommand StopCommand { get; }
        ICommand SettingsCommand { get; }
        ICommand EditNoteCommand { get; }
        ICommand LogFileLocationCommand { get; }
    }

    public enum LogState
    {
        logOn, logOff, logPaused
    }
}
