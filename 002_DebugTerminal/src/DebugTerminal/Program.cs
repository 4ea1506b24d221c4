/*
 * Starts the program by running frmMain's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace DebugTerminal
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
