/*
 * Reports a graph that is never frozen and offers no commands, so views bound to
 * IFreezeGraphViewModel get false and null values and have nothing to execute.
 */
using System.Windows.Input;

namespace Antelope
{
    public class NullFreezeGraphViewModel : ViewModelBase, IFreezeGraphViewModel
    {
        public  bool     IsFreezedChannel { get { return false; } }

        public  ICommand  FreezeUnfreezeCommand { get { return null; } }

        public  ICommand  UpdateFreezeCommand { get { return null; } }
        public  ICommand  BackToLiveCommand     { get { return null; } }

        public  ICommand  OpenAsLogCommand           { get { return null; } }
    }
}
