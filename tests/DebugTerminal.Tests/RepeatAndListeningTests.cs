/*
 * Checks the timed parts of frmMain: the repeat panel's reading label, resending a typed command
 * while its box is ticked, and listening mode, which shows replies without a script check.
 * Dialogs.Until pumps messages, so the form's timers fire while the test waits.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MivelinLMMeasurementLib;
using Xunit;

namespace DebugTerminal.Tests
{
    public class RepeatAndListeningTests
    {
        [Fact]
        public void RepeatPanelShowsTheReadingWithItsUnitPrefixAndUnit()
        {
            using (var t = new Terminal())
            {
                t.Send("@ENABLE_REPEAT_PANEL");
                var label = t.Get<Label>("lblMeasurement");
                t.Get<CheckBox>("cbRepeat").Checked = true;
                // The meter's reading of 0.0123 shows as 12.3mW; the label text serves as the
                // failure message.
                Assert.True(Dialogs.Until(() => label.Text == "12.3mW", 3000), label.Text);
                // A reading of 4.5E-8 must show as 45nW.
                CoLMMeasurement.Bus[0].Reading = 4.5E-8;
                try
                {
                    Assert.True(Dialogs.Until(() => label.Text == "45nW", 3000), label.Text);
                }
                finally
                {
                    // Bus[0] is shared by all tests, so the old reading is put back even on
                    // failure.
                    CoLMMeasurement.Bus[0].Reading = 0.0123;
                }
                t.Get<CheckBox>("cbRepeat").Checked = false;
            }
        }

        [Fact]
        public void SendRepeatedlyResendsTheTypedCommandUntilUnticked()
        {
            using (var t = new Terminal())
            {
                var repeat = t.Get<CheckBox>("cbRepeatTextCmd");
                repeat.Checked = true;
                var stop = new Timer { Interval = 500 };
                stop.Tick += (s, e) => { repeat.Checked = false; stop.Stop(); };
                stop.Start();
                t.Get<TextBox>("textCommand").Text = "VE";
                // Returns only after the timer has unticked the box, so the sending loop keeps the
                // message loop running meanwhile.
                t.Get<Button>("btnSend").PerformClick();
                Assert.False(repeat.Checked);
                // Within the 500 ms at least three replies must come back.
                Assert.True(Regex.Matches(t.Text, @"\*VE1\.23").Count >= 3);
            }
        }

        [Fact]
        public void ListeningModeShowsEachLineColouredByItsStart()
        {
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                t.Get<CheckBox>("cbListening").Checked = true;
                t.Send("VE");
                Assert.Empty(dialogs.Captions);
                // Exact text: the sent line with its $ and the reply, and no dialog opened.
                Assert.Equal("$VE\n*VE1.23\n", t.Text);
                var box = t.Get<RichTextBox>("richTxtTerminal");
                // "$VE" at 0 to 2 is green.
                box.Select(0, 3);
                Assert.Equal(Color.Green.ToArgb(), box.SelectionColor.ToArgb());
                // "*VE1.23" starts at 4, after the newline, and is blue.
                box.Select(4, 7);
                Assert.Equal(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
            }
        }
    }
}
