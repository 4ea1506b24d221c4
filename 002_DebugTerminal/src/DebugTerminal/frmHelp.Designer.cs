namespace DebugTerminal
{
    partial class frmHelp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.richTxtHelp = new System.Windows.Forms.RichTextBox();
            // 
            // richTxtHelp
            // 
            this.richTxtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTxtHelp.Name = "richTxtHelp";
            this.richTxtHelp.ReadOnly = true;
            this.richTxtHelp.TabIndex = 0;
            this.richTxtHelp.Text = "Type a command (for example II) and press Enter or Send; the reply shows in the terminal.\n" +
                "An empty command sends the last one again; Up/Down browse the history, Esc clears the line.\n" +
                "Press Enter on a terminal line to send it again.\n\n" +
                "Scripts: commands separated by ';', or one per line in a pasted list or a .CMS file whose first line is [CMS-COMMANDS].\n" +
                "\"command,expected\" prints PASSED when the reply holds the expected text, FAILED otherwise.\n\n" +
                "Local words:\n" +
                "@MSDELAY n - wait n ms\n" +
                "@COMMANDS_MSDELAY n - wait n ms before each command\n" +
                "@REMARK text - a remark, nothing is sent\n\n" +
                "Settings: the $ prefix, local echo, line end and time stamp.";
            // 
            // frmHelp
            // 
            this.ClientSize = new System.Drawing.Size(520, 360);
            this.Controls.Add(this.richTxtHelp);
            this.Name = "frmHelp";
            this.Text = "Help";

        }

        private System.Windows.Forms.RichTextBox richTxtHelp;
    }
}
