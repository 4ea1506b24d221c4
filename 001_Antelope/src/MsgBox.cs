/*
 * Shows the modal message box: it builds the view model, finds the active WPF window through its
 * native handle to use as owner, blocks in ShowDialog, then returns the recorded result.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Antelope
{
    internal static class MsgBox
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        public static MsgBoxResult Show(string message, string title, MsgBoxButton button, MsgBoxImage image, MsgBoxResult? defaultButton = null)
        {
            var vm = new MessageBoxWindowViewModel(message, title, button, image, defaultButton);
            var box = new MessageBoxWindow();

            var active = GetActiveWindow();
            // Only windows of the current WPF application are searched; no match, or no active
            // window, leaves the owner null.
            var activeWindow = active != IntPtr.Zero
                ? Application.Current.Windows.OfType<Window>().SingleOrDefault(window => new WindowInteropHelper(window).Handle == active)
                : null;
            if (box != activeWindow)
            {
                box.Owner = activeWindow;
            }

            box.DataContext = vm;
            box.ShowDialog();
            return vm.Result;
        }

    }
}
