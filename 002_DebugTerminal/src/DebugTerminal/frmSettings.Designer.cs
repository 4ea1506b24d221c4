namespace DebugTerminal
{
    partial class frmSettings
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
            this.cbDollar = new System.Windows.Forms.CheckBox();
            this.cbEcho = new System.Windows.Forms.CheckBox();
            this.cbTimeStamp = new System.Windows.Forms.CheckBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.cbEnd = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbDollar
            // 
            this.cbDollar.Location = new System.Drawing.Point(12, 12);
            this.cbDollar.Name = "cbDollar";
            this.cbDollar.Size = new System.Drawing.Size(260, 24);
            this.cbDollar.TabIndex = 0;
            this.cbDollar.Text = "Start commands with $";
            // 
            // cbEcho
            // 
            this.cbEcho.Location = new System.Drawing.Point(12, 40);
            this.cbEcho.Name = "cbEcho";
            this.cbEcho.Size = new System.Drawing.Size(260, 24);
            this.cbEcho.TabIndex = 1;
            this.cbEcho.Text = "Local echo";
            // 
            // cbTimeStamp
            // 
            this.cbTimeStamp.Location = new System.Drawing.Point(12, 68);
            this.cbTimeStamp.Name = "cbTimeStamp";
            this.cbTimeStamp.Size = new System.Drawing.Size(260, 24);
            this.cbTimeStamp.TabIndex = 2;
            this.cbTimeStamp.Text = "Add time stamp";
            // 
            // lblEnd
            // 
            this.lblEnd.Location = new System.Drawing.Point(12, 99);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(70, 23);
            this.lblEnd.TabIndex = 3;
            this.lblEnd.Text = "Line end:";
            // 
            // cbEnd
            // 
            this.cbEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEnd.Items.AddRange(new object[] {
            "CRLF",
            "CR",
            "LF",
            "None"});
            this.cbEnd.Location = new System.Drawing.Point(90, 96);
            this.cbEnd.Name = "cbEnd";
            this.cbEnd.Size = new System.Drawing.Size(100, 21);
            this.cbEnd.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 136);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // frmSettings
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 171);
            this.Controls.Add(this.cbDollar);
            this.Controls.Add(this.cbEcho);
            this.Controls.Add(this.cbTimeStamp);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.cbEnd);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.Text = "Settings";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.CheckBox cbDollar;
        private System.Windows.Forms.CheckBox cbEcho;
        private System.Windows.Forms.CheckBox cbTimeStamp;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.ComboBox cbEnd;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
