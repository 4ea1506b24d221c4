using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace DebugTerminal.Tests
{
    /// <summary>
    /// Answers the modal dialogs a job opens while it runs: a file dialog is accepted with the name
    /// the program put in it, a message box with OK or Yes. The caption of each is kept.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer m_timer = new Timer { Interval = 100 };
        private static readonly string[] Accept = { "Open", "Save", "OK", "Yes" };
        public readonly List<string> Captions = new List<string>();

        public Dialogs()
        {
            m_timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    Button b = Buttons(f).FirstOrDefault(x => Accept.Contains(x.Text.Replace("&", "")));
                    if (b == null)
                        continue;
                    Captions.Add(f.Text);
                    b.PerformClick();
                }
            };
            m_timer.Start();
        }

        private static IEnumerable<Button> Buttons(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => Buttons(x)).Concat(c.Controls.OfType<Button>().Where(x => x.Visible));

        /// <summary>Lets the program's timers and replies run until the condition holds or the time is up.</summary>
        public static bool Until(Func<bool> done, int ms)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        public void Dispose() { m_timer.Dispose(); }
    }
}
