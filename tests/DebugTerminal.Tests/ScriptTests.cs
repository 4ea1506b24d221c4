/*
 * Checks the script runner of frmMain: a line of commands split by semicolons, lists from the
 * clipboard, dropped command files, and runScriptCommand itself. A part after the first comma is
 * the expected reply text; a match prints PASSED in green and a mismatch a FAILED line in red,
 * while a command without one is just sent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace DebugTerminal.Tests
{
    public class ScriptTests
    {
        private static Color ColourOf(Terminal t, string text)
        {
            var box = t.Get<RichTextBox>("richTxtTerminal");
            // Colours are read at the first occurrence of the text.
            box.Select(box.Text.IndexOf(text), text.Length);
            return box.SelectionColor;
        }

        [Fact]
        public void InlineLineRunsEachCommandAndMarksPassedGreenAndFailedRed()
        {
            using (var t = new Terminal())
            {
                // II has no expected text; HI must answer with *TH and does; VE must answer with
                // XYZ and does not.
                t.Send("II; HI,*TH ;VE,XYZ");
                // Script commands echo without the $ that typed commands get.
                Assert.Matches(@"^II\n\*LMT[^\n]*\nHI\n\*TH 123456 T30\nPASSED\nVE\n\*VE1.23\n >>>>>> FAILED \(""XYZ"" Expected. <<<<<<\n$", t.Text);
                Assert.Equal(Color.Green.ToArgb(), ColourOf(t, "PASSED").ToArgb());
                Assert.Equal(Color.Red.ToArgb(), ColourOf(t, "FAILED").ToArgb());
            }
        }

        [Fact]
        public void PastedListRunsLineByLine()
        {
            using (var t = new Terminal())
            {
                // The blank line runs nothing; VE passes, HI fails on NOHEAD, and SI has no check.
                Clipboard.SetText("VE,1.23\r\n\r\nHI,NOHEAD\r\nSI\r\n");
                t.Call("toolStripButton4_Click", null, null);
                Assert.Single(Regex.Matches(t.Text, "PASSED"));
                Assert.Single(Regex.Matches(t.Text, "FAILED"));
                Assert.EndsWith("\nSI\n*W\n", t.Text);
            }
        }

        [Fact]
        public void DroppedCmsFilesRunAfterTheirHeaderAndOneWithoutItIsRefused()
        {
            string good = Path.GetTempFileName(), bad = Path.GetTempFileName();
            File.WriteAllText(good, "[cms-commands] check\r\nII,LMT\r\nVE,1.23\r\n");
            File.WriteAllText(bad, "HI,*\r\nVE\r\n");
            using (var t = new Terminal())
            {
                // The bad file comes first; it is refused and the good one still runs.
                var data = new DataObject(DataFormats.FileDrop, new[] { bad, good });
                t.Call("textCommand_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
                // The good file's lower-case header is accepted, so the header check ignores case.
                Assert.StartsWith("First Line has to  include the \"[CMS-COMMANDS]\" String", t.Text);
                Assert.DoesNotContain("*TH", t.Text);
                Assert.Contains("File \"" + good + "\" is started", t.Text);
                // Both checked lines of the good file pass.
                Assert.Equal(2, Regex.Matches(t.Text, "PASSED").Count);
            }
        }

        [Fact]
        public void OnlyTheFirstCommaSplitsAndTheExpectedTextIsTrimmed()
        {
            using (var t = new Terminal())
            {
                // The \r at the end and the spaces around the parts do not reach the meter: the
                // echo shows AR alone.
                t.Call("runScriptCommand", (object)new[] { "AR, 3W ,300mW\r", "WN 9,*" });
                Assert.Contains("AR\n*-1 AUTO 3W 300mW 30mW\nPASSED\n", t.Text);
                // The inner space of WN 9 is kept; the bad-command reply does not hold "*", so it
                // fails.
                Assert.Contains("WN 9\n?BAD COMMAND WN 9\n >>>>>> FAILED (\"*\" Expected.", t.Text);
            }
        }
    }
}
