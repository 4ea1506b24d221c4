using System;
using System.Windows.Forms;

namespace DebugTerminal
{
    /// <summary>
    /// Edits the terminal settings kept in the INI file: the "$" prefix, local echo, the line
    /// ending and the time stamp. OK saves them; frmMain reloads them after the dialog closes.
    /// </summary>
    public partial class frmSettings : Form
    {
        public frmSettings()
        {
            InitializeComponent();
            string s;
            MyFunctions.iniRead("StartWith", "Dollar", out s);
            cbDollar.Checked = s == "1";
            MyFunctions.iniRead("Local", "Echo", out s);
            cbEcho.Checked = s == "1";
            MyFunctions.iniRead("TimeStamp", "Add", out s);
            cbTimeStamp.Checked = s == "1";
            MyFunctions.iniRead("Append", "End", out s);
            cbEnd.SelectedItem = cbEnd.Items.Contains(s) ? s : "CRLF";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            MyFunctions.iniSave("StartWith", "Dollar", cbDollar.Checked ? "1" : "0");
            MyFunctions.iniSave("Local", "Echo", cbEcho.Checked ? "1" : "0");
            MyFunctions.iniSave("TimeStamp", "Add", cbTimeStamp.Checked ? "1" : "0");
            MyFunctions.iniSave("Append", "End", cbEnd.Text);
        }
    }
}
