using System.Windows.Input;

namespace Antelope
{
    /// <summary>
    /// The main window's commands that its pages offer too; the main window's view model fills
    /// them. openLogViewerCommand takes the log file's name.
    /// </summary>
    public class AppWindowCommands
    {
        public ICommand openLogViewerCommand;
        public ICommand selectDeviceCommand;
        public ICommand captureScreenCommand;
    }
}
