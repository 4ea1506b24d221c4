using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MivelinLMMeasurementLib;
using Xunit;

namespace DebugTerminal.Tests
{
    public class UsbTerminalTests
    {
        [Fact]
        public void StartListsTheMeterAndTypedCommandsGetTheirReplies()
        {
            using (var t = new Terminal())
            {
                Assert.Equal("LM100001 LaserMeter", t.Get<ComboBox>("cbDevices").Text);
                t.Send("II");
                t.Get<TextBox>("textCommand").Text = "";
                t.Get<Button>("btnSend").PerformClick();
                t.Send("XX 1");
                Assert.Equal(2, Regex.Matches(t.Text, @"\$II\n\*LMT LM100001 LaserMeter\n").Count);
                Assert.Contains("$XX 1\n?", t.Text);
            }
        }

        [Fact]
        public void RefreshSelectsTheMeterModeWithoutChangingIt()
        {
            using (var bus = new OnBus(new Meter { Mode = 3, Modes = new List<int> { 2, 3, 4 } }))
            using (var t = new Terminal())
            {
                t.Call("buttonRefresh_Click", null, null);
                Assert.Equal("ENERGY 3", t.Get<ComboBox>("cbMeasurementModes").Text);
                Assert.Equal(3, bus.Meter.Mode);
            }
        }

        [Fact]
        public void EnterOnATerminalLineSendsItAgain()
        {
            using (var t = new Terminal())
            {
                var box = t.Get<RichTextBox>("richTxtTerminal");
                box.AppendText("VE\n");
                t.Call("richTxtTerminal_KeyPress", box, new KeyPressEventArgs('\r'));
                Assert.Contains("*VE1.23", t.Text);
            }
        }

        [Fact]
        public void HistoryBrowsesClearsAndIsKeptInTheIniFile()
        {
            using (var t = new Terminal())
            {
                t.Send("HI");
                t.Send("VE");
                var box = t.Get<TextBox>("textCommand");
                t.Call("textCommand_KeyDown", box, new KeyEventArgs(Keys.Up));
                Assert.Equal("VE", box.Text);
                t.Call("textCommand_KeyDown", box, new KeyEventArgs(Keys.Up));
                Assert.Equal("HI", box.Text);
                t.Call("textCommand_KeyDown", box, new KeyEventArgs(Keys.Escape));
                Assert.Equal("", box.Text);
            }
            using (var t = new Terminal())
            {
                var box = t.Get<TextBox>("textCommand");
                t.Call("textCommand_KeyDown", box, new KeyEventArgs(Keys.Up));
                Assert.Equal("VE", box.Text);
                t.Call("eraseCommandsHistoryToolStripMenuItem_Click", null, null);
                t.Call("textCommand_KeyDown", box, new KeyEventArgs(Keys.Up));
                Assert.Equal("", box.Text);
            }
        }

        [Fact]
        public void ClearEmptiesTheTerminal()
        {
            using (var t = new Terminal())
            {
                t.Send("II");
                var box = t.Get<RichTextBox>("richTxtTerminal");
                t.Call("TSM_Clear_Click", null, null);
                Assert.Equal("", box.Text);
            }
        }

        [Fact]
        public void SessionLogAndTimeStampsRecordEachLine()
        {
            string log = Application.StartupPath + "/Log.txt";
            using (var t = new Terminal())
            {
                MyFunctions.iniSave("TimeStamp", "Add", "1");
                t.Send("VE");
                MyFunctions.iniSave("TimeStamp", "Add", "0");
                Assert.Matches(@"\d\d:\d\d:\d\d:\d\d\d \*VE1.23", t.Text);
            }
            Assert.Contains("*VE1.23", File.ReadAllText(log));
        }

        [Fact]
        public void SettingsAndHelpOpenFromTheToolbarAndTheSettingsAreReadBack()
        {
            using (var t = new Terminal())
            {
                bool help = false;
                var user = new Timer { Interval = 100 };
                user.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                        if (f is frmSettings)
                        {
                            f.Controls.OfType<CheckBox>().First(c => c.Text.Contains("$")).Checked = false;
                            f.Controls.OfType<ComboBox>().First().SelectedItem = "LF";
                            ((Button)f.AcceptButton).PerformClick();
                        }
                        else if (f is frmHelp)
                        {
                            help = true;
                            f.Close();
                        }
                };
                user.Start();
                Assert.Equal("$", t.Get<string>("sAppendStart"));
                t.Call("toolStripbtnSettings_Click", null, null);
                MyFunctions.iniSave("StartWith", "Dollar", "1");
                MyFunctions.iniSave("Append", "End", "CRLF");
                Assert.Equal("", t.Get<string>("sAppendStart"));
                Assert.Equal("\n", t.Get<string>("sAppendEnd"));
                t.Call("toolStripButtonHelp_Click", null, null);
                user.Dispose();
                Assert.True(help);
            }
        }
    }
}
