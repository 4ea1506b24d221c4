using System;
using System.Windows.Forms;

namespace DebugTerminal
{
    /// <summary>
    /// Edits the terminal settings kept in the INI file: the "$" prefix, local echo, the line
    /// ending and the time stamp. OK saves them; frmMain reloads them after the dialog closes.
    /// </summary>
    public class frmSettings : Form
    {
        private CheckBox cbDollar = new CheckBox { Text = "Start commands with $", Left = 12, Top = 12, Width = 260 };
        private CheckBox cbEcho = new CheckBox { Text = "Local echo", Left = 12, Top = 40, Width = 260 };
        private CheckBox cbTimeStamp = new CheckBox { Text = "Add time stamp", Left = 12, Top = 68, Width = 260 };
        private Label lblEnd = new Label { Text = "Line end:", Left = 12, Top = 99, Width = 70 };
        private ComboBox cbEnd = new ComboBox { Left = 90, Top = 96, Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
        private Button btnOK = new Button { Text = "OK", Left = 116, Top = 136, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Text = "Cancel", Left = 197, Top = 136, DialogResult = DialogResult.Cancel };

        public frmSettings()
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(284, 171);
            cbEnd.Items.AddRange(new object[] { "CRLF", "CR", "LF", "None" });
            Controls.AddRange(new Control[] { cbDollar, cbEcho, cbTimeStamp, lblEnd, cbEnd, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            string s;
            MyFunctions.iniRead("StartWith", "Dollar", out s);
            cbDollar.Checked = s == "1";
            MyFunctions.iniRead("Local", "Echo", out s);
            cbEcho.Checked = s == "1";
            MyFunctions.iniRead("TimeStamp", "Add", out s);
            cbTimeStamp.Checked = s == "1";
            MyFunctions.iniRead("Append", "End", out s);
            cbEnd.SelectedItem = cbEnd.Items.Contains(s) ? s : "CRLF";
            btnOK.Click += btnOK_Click;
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
