using System.Windows.Forms;

namespace DebugTerminal
{
    /// <summary>
    /// A short description of the terminal: sending commands, scripts and the local '@' words.
    /// </summary>
    public class frmHelp : Form
    {
        public frmHelp()
        {
            Text = "Help";
            ClientSize = new System.Drawing.Size(520, 360);
            Controls.Add(new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                Text = "Type a command (for example II) and press Enter or Send; the reply shows in the terminal.\n" +
                    "An empty command sends the last one again; Up/Down browse the history, Esc clears the line.\n" +
                    "Press Enter on a terminal line to send it again.\n\n" +
                    "Scripts: commands separated by ';', or one per line in a pasted list or a .CMS file whose first line is [CMS-COMMANDS].\n" +
                    "\"command,expected\" prints PASSED when the reply holds the expected text, FAILED otherwise.\n\n" +
                    "Local words:\n" +
                    "@MSDELAY n - wait n ms\n" +
                    "@COMMANDS_MSDELAY n - wait n ms before each command\n" +
                    "@REMARK text - a remark, nothing is sent\n\n" +
                    "Settings: the $ prefix, local echo, line end and time stamp."
            });
        }
    }
}
