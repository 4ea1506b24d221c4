using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Antelope
{
    public static class UiUtil
    {
        /// <summary>
        /// Shows the wait cursor until the dispatcher has finished the work queued now, so a long
        /// call made right after this one shows as busy.
        /// </summary>
        public static void ShowWaitUi()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { Mouse.OverrideCursor = null; }), DispatcherPriority.ApplicationIdle);
        }
    }
}
