/*
 * Checks the words starting with @, which frmMain handles itself: some show or hide toolbar
 * buttons, panels and boxes, others wait or do nothing. None of them is sent to the meter, so no
 * reply with * or ? appears.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace DebugTerminal.Tests
{
    public class SpecialWordsTests
    {
        [Fact]
        public void AtWordsShowAndHideToolsWithoutReachingTheMeter()
        {
            using (var t = new Terminal())
            {
                t.Send("@ENABLE_MEM_IMAGE");
                t.Send("@ENABLE_DEVICE_IMAGE");
                t.Send("@ENABLE_FLASH_PROGRAMMING_BOOT");
                Assert.True(t.Get<ToolStripButton>("toolStripReadSensorEEprom").Visible);
                Assert.True(t.Get<ToolStripButton>("toolStripButtonReadDeviceEEprom").Visible);
                Assert.True(t.Get<ToolStripButton>("toolStripbtnUpgradeBoot").Visible);
                // The boot word shows only the boot upgrade button, not the application one.
                Assert.False(t.Get<ToolStripButton>("toolStripbtnUpgrade").Visible);
                t.Send("@ENABLE_FLASH_PROGRAMMING");
                t.Send("@819WL");
                Assert.True(t.Get<ToolStripButton>("toolStripbtnUpgrade").Visible);
                Assert.True(t.Get<ToolStripButton>("toolStripButtonILX").Visible);

                // The first @ALLDEV shows the hidden controls; the second one below hides them
                // again, including buttons shown by earlier words.
                t.Send("@ALLDEV");
                var words = t.Get<ComboBox>("comboSpecialWords");
                Assert.True(words.Visible);
                Assert.True(t.Get<CheckBox>("cbListening").Visible);
                Assert.True(t.Get<Panel>("pnlRepeat").Visible);
                words.Text = "@DISABLE_REPEAT_PANEL";
                // Enter in the special-words box runs the word typed there.
                t.Call("comboSpecialWords_KeyPress", words, new KeyPressEventArgs('\r'));
                Assert.False(t.Get<Panel>("pnlRepeat").Visible);
                t.Send("@ALLDEV");
                Assert.False(words.Visible);
                Assert.False(t.Get<ToolStripButton>("toolStripReadSensorEEprom").Visible);
                Assert.DoesNotContain("*", t.Text);
            }
        }

        [Fact]
        public void DelayWordsWaitAndRemarksDoNothing()
        {
            using (var t = new Terminal())
            {
                var clock = Stopwatch.StartNew();
                t.Send("@MSDELAY 400");
                // The wait blocks the call; the upper bound leaves room for a slow machine.
                Assert.InRange(clock.ElapsedMilliseconds, 400, 3000);
                t.Send("@MSDELAY");
                // Without a number the word is refused with a message.
                Assert.Contains("@MSDELAY\nWrong parameters", t.Text);
                t.Send("@REM no meter here");
                t.Send("@COMMANDS_MSDELAY 300");
                clock.Restart();
                t.Send("VE;HI");
                // With 300 ms before each of the two commands, the run takes at least 600 ms.
                Assert.InRange(clock.ElapsedMilliseconds, 600, 5000);
                // Each delay message is written with no newline before the echo that follows it.
                Assert.Contains("300 mSec Delay Between Commands is defined300 mSec delayVE\n*VE1.23\n300 mSec delayHI\n", t.Text);
                Assert.DoesNotContain("?", t.Text);
            }
        }
    }
}
