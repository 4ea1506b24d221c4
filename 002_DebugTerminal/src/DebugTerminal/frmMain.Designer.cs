namespace DebugTerminal
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.TollStripMainManu = new System.Windows.Forms.ToolStrip();
            this.toolStripbtnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripbtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripOpenCommandFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripPastCommandFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSaveTerminalTxt = new System.Windows.Forms.ToolStripButton();
            this.toolStripCopyTerminalText = new System.Windows.Forms.ToolStripButton();
            this.toolStripClearTerminalText = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripReadSensorEEprom = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReadDeviceEEprom = new System.Windows.Forms.ToolStripButton();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripbtnUpgrade = new System.Windows.Forms.ToolStripButton();
            this.toolStripbtnUpgradeBoot = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonILX = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.pnlMeasurement = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.textCommand = new System.Windows.Forms.TextBox();
            this.CMS_CommandText = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pastToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.eraseCommandsHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbRepeatTextCmd = new System.Windows.Forms.CheckBox();
            this.pnlRepeat = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.cbChannel = new System.Windows.Forms.ComboBox();
            this.cbContinousSend = new System.Windows.Forms.CheckBox();
            this.cbRepeat = new System.Windows.Forms.CheckBox();
            this.txtMeasurementCommand = new System.Windows.Forms.TextBox();
            this.lblMeasurement = new System.Windows.Forms.Label();
            this.CMS_Terminal = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSM_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.pastToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSM_Past = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.TSM_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.TSM_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.txtWL = new System.Windows.Forms.TextBox();
            this.timerComPortReceived = new System.Windows.Forms.Timer(this.components);
            this.timerMeas = new System.Windows.Forms.Timer(this.components);
            this.timerDelay = new System.Windows.Forms.Timer(this.components);
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbMeasurementModes = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbWaveLength = new System.Windows.Forms.ComboBox();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.cbRanges = new System.Windows.Forms.ComboBox();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.lblDevice = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblSensor = new System.Windows.Forms.Label();
            this.txtLowLimit = new System.Windows.Forms.TextBox();
            this.txtHighLimit = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbRS232 = new System.Windows.Forms.RadioButton();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panelUSB = new System.Windows.Forms.Panel();
            this.cbDevices = new System.Windows.Forms.ComboBox();
            this.panelRS232 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.comboSpecialWords = new System.Windows.Forms.ComboBox();
            this.timerStreaming = new System.Windows.Forms.Timer(this.components);
            this.cbListening = new System.Windows.Forms.CheckBox();
            this.richTxtTerminal = new System.Windows.Forms.RichTextBox();
            this.TollStripMainManu.SuspendLayout();
            this.pnlMeasurement.SuspendLayout();
            this.CMS_CommandText.SuspendLayout();
            this.pnlRepeat.SuspendLayout();
            this.CMS_Terminal.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panelUSB.SuspendLayout();
            this.panelRS232.SuspendLayout();
            this.SuspendLayout();
            // 
            // TollStripMainManu
            // 
            this.TollStripMainManu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.TollStripMainManu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripbtnSettings,
            this.toolStripbtnRefresh,
            this.toolStripSeparator10,
            this.toolStripOpenCommandFile,
            this.toolStripPastCommandFile,
            this.toolStripSeparator3,
            this.toolStripSaveTerminalTxt,
            this.toolStripCopyTerminalText,
            this.toolStripClearTerminalText,
            this.toolStripSeparator1,
            this.toolStripReadSensorEEprom,
            this.toolStripButtonReadDeviceEEprom,
            this.toolStripProgressBar1,
            this.toolStripbtnUpgrade,
            this.toolStripbtnUpgradeBoot,
            this.toolStripButtonILX,
            this.toolStripButtonHelp});
            this.TollStripMainManu.Location = new System.Drawing.Point(0, 0);
            this.TollStripMainManu.Name = "TollStripMainManu";
            this.TollStripMainManu.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.TollStripMainManu.Size = new System.Drawing.Size(751, 39);
            this.TollStripMainManu.TabIndex = 73;
            this.TollStripMainManu.Text = "toolStrip1";
            this.TollStripMainManu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.TollStripMainManu_ItemClicked);
            // 
            // toolStripbtnSettings
            // 
            this.toolStripbtnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnSettings.Image")));
            this.toolStripbtnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnSettings.Name = "toolStripbtnSettings";
            this.toolStripbtnSettings.Size = new System.Drawing.Size(36, 36);
            this.toolStripbtnSettings.ToolTipText = "Open Settings Form";
            this.toolStripbtnSettings.Click += new System.EventHandler(this.toolStripbtnSettings_Click);
            // 
            // toolStripbtnRefresh
            // 
            this.toolStripbtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnRefresh.Image")));
            this.toolStripbtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnRefresh.Name = "toolStripbtnRefresh";
            this.toolStripbtnRefresh.Size = new System.Drawing.Size(36, 36);
            this.toolStripbtnRefresh.ToolTipText = "Refresh Port";
            this.toolStripbtnRefresh.Click += new System.EventHandler(this.toolStripbtnRefresh_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripOpenCommandFile
            // 
            this.toolStripOpenCommandFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripOpenCommandFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripOpenCommandFile.Image")));
            this.toolStripOpenCommandFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripOpenCommandFile.Name = "toolStripOpenCommandFile";
            this.toolStripOpenCommandFile.Size = new System.Drawing.Size(36, 36);
            this.toolStripOpenCommandFile.Text = "Open Commands File";
            this.toolStripOpenCommandFile.ToolTipText = "Open Commands file";
            this.toolStripOpenCommandFile.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripPastCommandFile
            // 
            this.toolStripPastCommandFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPastCommandFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPastCommandFile.Image")));
            this.toolStripPastCommandFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPastCommandFile.Name = "toolStripPastCommandFile";
            this.toolStripPastCommandFile.Size = new System.Drawing.Size(36, 36);
            this.toolStripPastCommandFile.Text = "Paste Commands Script";
            this.toolStripPastCommandFile.ToolTipText = "Paste Commands List";
            this.toolStripPastCommandFile.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripSaveTerminalTxt
            // 
            this.toolStripSaveTerminalTxt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSaveTerminalTxt.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSaveTerminalTxt.Image")));
            this.toolStripSaveTerminalTxt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSaveTerminalTxt.Name = "toolStripSaveTerminalTxt";
            this.toolStripSaveTerminalTxt.Size = new System.Drawing.Size(36, 36);
            this.toolStripSaveTerminalTxt.Text = "Save Terminal Text";
            this.toolStripSaveTerminalTxt.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripCopyTerminalText
            // 
            this.toolStripCopyTerminalText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCopyTerminalText.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCopyTerminalText.Image")));
            this.toolStripCopyTerminalText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCopyTerminalText.Name = "toolStripCopyTerminalText";
            this.toolStripCopyTerminalText.Size = new System.Drawing.Size(36, 36);
            this.toolStripCopyTerminalText.Text = "Copy Terminal Text";
            this.toolStripCopyTerminalText.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripClearTerminalText
            // 
            this.toolStripClearTerminalText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClearTerminalText.Image = ((System.Drawing.Image)(resources.GetObject("toolStripClearTerminalText.Image")));
            this.toolStripClearTerminalText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClearTerminalText.Name = "toolStripClearTerminalText";
            this.toolStripClearTerminalText.Size = new System.Drawing.Size(36, 36);
            this.toolStripClearTerminalText.Text = "Clear Terminal Text";
            this.toolStripClearTerminalText.Click += new System.EventHandler(this.toolStripClearTerminalText_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripReadSensorEEprom
            // 
            this.toolStripReadSensorEEprom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripReadSensorEEprom.Enabled = false;
            this.toolStripReadSensorEEprom.Image = ((System.Drawing.Image)(resources.GetObject("toolStripReadSensorEEprom.Image")));
            this.toolStripReadSensorEEprom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripReadSensorEEprom.Name = "toolStripReadSensorEEprom";
            this.toolStripReadSensorEEprom.Size = new System.Drawing.Size(36, 36);
            this.toolStripReadSensorEEprom.Text = "Save Sensor Image";
            this.toolStripReadSensorEEprom.Visible = false;
            this.toolStripReadSensorEEprom.Click += new System.EventHandler(this.toolStripReadSensorEEprom_Click);
            // 
            // toolStripButtonReadDeviceEEprom
            // 
            this.toolStripButtonReadDeviceEEprom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReadDeviceEEprom.Enabled = false;
            this.toolStripButtonReadDeviceEEprom.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReadDeviceEEprom.Image")));
            this.toolStripButtonReadDeviceEEprom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReadDeviceEEprom.Name = "toolStripButtonReadDeviceEEprom";
            this.toolStripButtonReadDeviceEEprom.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonReadDeviceEEprom.Text = "Save Device Image";
            this.toolStripButtonReadDeviceEEprom.Visible = false;
            this.toolStripButtonReadDeviceEEprom.Click += new System.EventHandler(this.toolStripButtonReadDeviceEEprom_Click);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 36);
            this.toolStripProgressBar1.Visible = false;
            // 
            // toolStripbtnUpgrade
            // 
            this.toolStripbtnUpgrade.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnUpgrade.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnUpgrade.Image")));
            this.toolStripbtnUpgrade.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnUpgrade.Name = "toolStripbtnUpgrade";
            this.toolStripbtnUpgrade.Size = new System.Drawing.Size(36, 36);
            this.toolStripbtnUpgrade.Text = "toolStripButton1";
            this.toolStripbtnUpgrade.ToolTipText = "Upgrade Application Sector";
            this.toolStripbtnUpgrade.Visible = false;
            this.toolStripbtnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // toolStripbtnUpgradeBoot
            // 
            this.toolStripbtnUpgradeBoot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnUpgradeBoot.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnUpgradeBoot.Image")));
            this.toolStripbtnUpgradeBoot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnUpgradeBoot.Name = "toolStripbtnUpgradeBoot";
            this.toolStripbtnUpgradeBoot.Size = new System.Drawing.Size(36, 36);
            this.toolStripbtnUpgradeBoot.Text = "toolStripButton1";
            this.toolStripbtnUpgradeBoot.ToolTipText = "Upgrade Boot Sector";
            this.toolStripbtnUpgradeBoot.Visible = false;
            this.toolStripbtnUpgradeBoot.Click += new System.EventHandler(this.toolStripbtnUpgradeBoot_Click);
            // 
            // toolStripButtonILX
            // 
            this.toolStripButtonILX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonILX.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonILX.Image")));
            this.toolStripButtonILX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonILX.Name = "toolStripButtonILX";
            this.toolStripButtonILX.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonILX.ToolTipText = "ILX Upgrading throuth x938-R";
            this.toolStripButtonILX.Visible = false;
            this.toolStripButtonILX.Click += new System.EventHandler(this.toolStripButtonILX_Click);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonHelp.Text = "toolStripButton1";
            this.toolStripButtonHelp.ToolTipText = "Help - A Short Description";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // pnlMeasurement
            // 
            this.pnlMeasurement.Controls.Add(this.panel8);
            this.pnlMeasurement.Controls.Add(this.btnSend);
            this.pnlMeasurement.Controls.Add(this.textCommand);
            this.pnlMeasurement.Controls.Add(this.cbRepeatTextCmd);
            this.pnlMeasurement.Controls.Add(this.pnlRepeat);
            this.pnlMeasurement.Location = new System.Drawing.Point(215, 68);
            this.pnlMeasurement.Name = "pnlMeasurement";
            this.pnlMeasurement.Size = new System.Drawing.Size(422, 259);
            this.pnlMeasurement.TabIndex = 74;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel8.Location = new System.Drawing.Point(6, 94);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(406, 10);
            this.panel8.TabIndex = 75;
            // 
            // btnSend
            // 
            this.btnSend.BackColor = System.Drawing.Color.RoyalBlue;
            this.btnSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSend.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSend.ForeColor = System.Drawing.Color.White;
            this.btnSend.Location = new System.Drawing.Point(7, 15);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(107, 73);
            this.btnSend.TabIndex = 74;
            this.btnSend.Text = "&SEND";
            this.toolTip1.SetToolTip(this.btnSend, "Send ");
            this.btnSend.UseVisualStyleBackColor = false;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // textCommand
            // 
            this.textCommand.AllowDrop = true;
            this.textCommand.ContextMenuStrip = this.CMS_CommandText;
            this.textCommand.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.textCommand.Location = new System.Drawing.Point(127, 39);
            this.textCommand.Name = "textCommand";
            this.textCommand.Size = new System.Drawing.Size(285, 26);
            this.textCommand.TabIndex = 73;
            this.toolTip1.SetToolTip(this.textCommand, "Write the device command here");
            this.textCommand.TextChanged += new System.EventHandler(this.textCommand_TextChanged);
            this.textCommand.DragDrop += new System.Windows.Forms.DragEventHandler(this.textCommand_DragDrop);
            this.textCommand.DragEnter += new System.Windows.Forms.DragEventHandler(this.textCommand_DragEnter);
            this.textCommand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textCommand_KeyDown);
            this.textCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textCommand_KeyPress);
            // 
            // CMS_CommandText
            // 
            this.CMS_CommandText.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.CMS_CommandText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pastToolStripMenuItem,
            this.pastToolStripMenuItem2,
            this.toolStripSeparator8,
            this.copyToolStripMenuItem,
            this.copyAllToolStripMenuItem,
            this.toolStripSeparator9,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator11,
            this.eraseCommandsHistoryToolStripMenuItem});
            this.CMS_CommandText.Name = "contextMenuStrip1";
            this.CMS_CommandText.Size = new System.Drawing.Size(208, 154);
            // 
            // pastToolStripMenuItem
            // 
            this.pastToolStripMenuItem.Name = "pastToolStripMenuItem";
            this.pastToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.pastToolStripMenuItem.Text = "Paste Commands List";
            this.pastToolStripMenuItem.Click += new System.EventHandler(this.pastToolStripMenuItem_Click);
            // 
            // pastToolStripMenuItem2
            // 
            this.pastToolStripMenuItem2.Name = "pastToolStripMenuItem2";
            this.pastToolStripMenuItem2.Size = new System.Drawing.Size(207, 22);
            this.pastToolStripMenuItem2.Text = "Paste";
            this.pastToolStripMenuItem2.Click += new System.EventHandler(this.pastToolStripMenuItem2_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(204, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // copyAllToolStripMenuItem
            // 
            this.copyAllToolStripMenuItem.Name = "copyAllToolStripMenuItem";
            this.copyAllToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.copyAllToolStripMenuItem.Text = "Copy All";
            this.copyAllToolStripMenuItem.Click += new System.EventHandler(this.copyAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(204, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(204, 6);
            // 
            // eraseCommandsHistoryToolStripMenuItem
            // 
            this.eraseCommandsHistoryToolStripMenuItem.Name = "eraseCommandsHistoryToolStripMenuItem";
            this.eraseCommandsHistoryToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.eraseCommandsHistoryToolStripMenuItem.Text = "Erase Commands History";
            this.eraseCommandsHistoryToolStripMenuItem.Click += new System.EventHandler(this.eraseCommandsHistoryToolStripMenuItem_Click);
            // 
            // cbRepeatTextCmd
            // 
            this.cbRepeatTextCmd.AutoSize = true;
            this.cbRepeatTextCmd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.cbRepeatTextCmd.Location = new System.Drawing.Point(127, 71);
            this.cbRepeatTextCmd.Name = "cbRepeatTextCmd";
            this.cbRepeatTextCmd.Size = new System.Drawing.Size(120, 19);
            this.cbRepeatTextCmd.TabIndex = 5;
            this.cbRepeatTextCmd.Text = "Send Repeatedly";
            this.cbRepeatTextCmd.UseVisualStyleBackColor = true;
            this.cbRepeatTextCmd.CheckedChanged += new System.EventHandler(this.cbRepeat_CheckedChanged);
            // 
            // pnlRepeat
            // 
            this.pnlRepeat.BackColor = System.Drawing.Color.White;
            this.pnlRepeat.Controls.Add(this.label13);
            this.pnlRepeat.Controls.Add(this.cbChannel);
            this.pnlRepeat.Controls.Add(this.cbContinousSend);
            this.pnlRepeat.Controls.Add(this.cbRepeat);
            this.pnlRepeat.Controls.Add(this.txtMeasurementCommand);
            this.pnlRepeat.Controls.Add(this.lblMeasurement);
            this.pnlRepeat.Location = new System.Drawing.Point(7, 110);
            this.pnlRepeat.Name = "pnlRepeat";
            this.pnlRepeat.Size = new System.Drawing.Size(406, 131);
            this.pnlRepeat.TabIndex = 72;
            this.pnlRepeat.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(338, -1);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Channel/s";
            this.label13.Visible = false;
            // 
            // cbChannel
            // 
            this.cbChannel.FormattingEnabled = true;
            this.cbChannel.Items.AddRange(new object[] {
            "1",
            "2",
            "Both"});
            this.cbChannel.Location = new System.Drawing.Point(340, 14);
            this.cbChannel.Margin = new System.Windows.Forms.Padding(2);
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.Size = new System.Drawing.Size(53, 21);
            this.cbChannel.TabIndex = 7;
            this.cbChannel.Visible = false;
            // 
            // cbContinousSend
            // 
            this.cbContinousSend.AutoSize = true;
            this.cbContinousSend.Location = new System.Drawing.Point(261, 10);
            this.cbContinousSend.Name = "cbContinousSend";
            this.cbContinousSend.Size = new System.Drawing.Size(73, 17);
            this.cbContinousSend.TabIndex = 6;
            this.cbContinousSend.Text = "Streaming";
            this.cbContinousSend.UseVisualStyleBackColor = true;
            this.cbContinousSend.Visible = false;
            this.cbContinousSend.CheckedChanged += new System.EventHandler(this.cbContinousSend_CheckedChanged);
            // 
            // cbRepeat
            // 
            this.cbRepeat.AutoSize = true;
            this.cbRepeat.Location = new System.Drawing.Point(60, 14);
            this.cbRepeat.Name = "cbRepeat";
            this.cbRepeat.Size = new System.Drawing.Size(108, 17);
            this.cbRepeat.TabIndex = 5;
            this.cbRepeat.Text = "Send Repeatedly";
            this.toolTip1.SetToolTip(this.cbRepeat, "Send the command repeatedly");
            this.cbRepeat.UseVisualStyleBackColor = true;
            this.cbRepeat.CheckedChanged += new System.EventHandler(this.cbRepeat_CheckedChanged);
            // 
            // txtMeasurementCommand
            // 
            this.txtMeasurementCommand.Location = new System.Drawing.Point(15, 10);
            this.txtMeasurementCommand.Name = "txtMeasurementCommand";
            this.txtMeasurementCommand.Size = new System.Drawing.Size(39, 20);
            this.txtMeasurementCommand.TabIndex = 3;
            this.txtMeasurementCommand.Text = "SP";
            this.toolTip1.SetToolTip(this.txtMeasurementCommand, "Streaming Command");
            // 
            // lblMeasurement
            // 
            this.lblMeasurement.AutoSize = true;
            this.lblMeasurement.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblMeasurement.Location = new System.Drawing.Point(55, 46);
            this.lblMeasurement.Name = "lblMeasurement";
            this.lblMeasurement.Size = new System.Drawing.Size(314, 73);
            this.lblMeasurement.TabIndex = 1;
            this.lblMeasurement.Text = "0.000mW";
            // 
            // CMS_Terminal
            // 
            this.CMS_Terminal.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.CMS_Terminal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectAll,
            this.toolStripSeparator2,
            this.toolStripMenuItem1,
            this.TSM_Copy,
            this.toolStripSeparator4,
            this.pastToolStripMenuItem1,
            this.TSM_Past,
            this.toolStripSeparator5,
            this.TSM_Clear,
            this.toolStripSeparator6,
            this.TSM_Save,
            this.toolStripSeparator7,
            this.fontToolStripMenuItem});
            this.CMS_Terminal.Name = "contextMenuStrip1";
            this.CMS_Terminal.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.CMS_Terminal.Size = new System.Drawing.Size(189, 254);
            this.CMS_Terminal.Text = "Teminal";
            // 
            // SelectAll
            // 
            this.SelectAll.Name = "SelectAll";
            this.SelectAll.Size = new System.Drawing.Size(188, 22);
            this.SelectAll.Text = "Select All";
            this.SelectAll.Click += new System.EventHandler(this.SelectAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(185, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.toolStripMenuItem1.Text = "Copy";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // TSM_Copy
            // 
            this.TSM_Copy.Name = "TSM_Copy";
            this.TSM_Copy.Size = new System.Drawing.Size(188, 22);
            this.TSM_Copy.Text = "Copy All";
            this.TSM_Copy.Click += new System.EventHandler(this.TSM_Copy_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(185, 6);
            // 
            // pastToolStripMenuItem1
            // 
            this.pastToolStripMenuItem1.Name = "pastToolStripMenuItem1";
            this.pastToolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.pastToolStripMenuItem1.Text = "Paste Commands List";
            this.pastToolStripMenuItem1.Click += new System.EventHandler(this.pastToolStripMenuItem1_Click);
            // 
            // TSM_Past
            // 
            this.TSM_Past.Name = "TSM_Past";
            this.TSM_Past.Size = new System.Drawing.Size(188, 22);
            this.TSM_Past.Text = "Paste";
            this.TSM_Past.Click += new System.EventHandler(this.TSM_Past_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(185, 6);
            // 
            // TSM_Clear
            // 
            this.TSM_Clear.Name = "TSM_Clear";
            this.TSM_Clear.Size = new System.Drawing.Size(188, 22);
            this.TSM_Clear.Text = "Clear";
            this.TSM_Clear.Click += new System.EventHandler(this.TSM_Clear_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(185, 6);
            // 
            // TSM_Save
            // 
            this.TSM_Save.Name = "TSM_Save";
            this.TSM_Save.Size = new System.Drawing.Size(188, 22);
            this.TSM_Save.Text = "Save ...";
            this.TSM_Save.Click += new System.EventHandler(this.TSM_Save_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(185, 6);
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.fontToolStripMenuItem.Text = "Font ..";
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.AutoEllipsis = true;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(129, 110);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(36, 32);
            this.buttonRefresh.TabIndex = 137;
            this.toolTip1.SetToolTip(this.buttonRefresh, "Refresh Data ");
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Visible = false;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // txtWL
            // 
            this.txtWL.Location = new System.Drawing.Point(54, 2);
            this.txtWL.Name = "txtWL";
            this.txtWL.Size = new System.Drawing.Size(81, 20);
            this.txtWL.TabIndex = 137;
            this.toolTip1.SetToolTip(this.txtWL, "Enter a new value in the range between the minimum and maximum listed below");
            this.txtWL.Visible = false;
            this.txtWL.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtWL_KeyPress);
            // 
            // timerComPortReceived
            // 
            this.timerComPortReceived.Tick += new System.EventHandler(this.timerComPortReceived_Tick);
            // 
            // timerMeas
            // 
            this.timerMeas.Interval = 500;
            this.timerMeas.Tick += new System.EventHandler(this.timerMeas_Tick);
            // 
            // timerDelay
            // 
            this.timerDelay.Tick += new System.EventHandler(this.timerDelay_Tick);
            // 
            // cbComPort
            // 
            this.cbComPort.FormattingEnabled = true;
            this.cbComPort.Location = new System.Drawing.Point(87, 7);
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.Size = new System.Drawing.Size(82, 21);
            this.cbComPort.TabIndex = 69;
            this.cbComPort.Text = "Com Port No";
            this.cbComPort.SelectedIndexChanged += new System.EventHandler(this.cbComPort_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Location = new System.Drawing.Point(12, 94);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(176, 10);
            this.panel2.TabIndex = 71;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Location = new System.Drawing.Point(12, 193);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(176, 10);
            this.panel4.TabIndex = 71;
            this.panel4.Visible = false;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel7.Location = new System.Drawing.Point(8, 405);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(176, 10);
            this.panel7.TabIndex = 71;
            this.panel7.Visible = false;
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.FormattingEnabled = true;
            this.comboBoxBaudRate.Items.AddRange(new object[] {
            "115200",
            "57600",
            "38400",
            "19200",
            "14400",
            "9600",
            "4800"});
            this.comboBoxBaudRate.Location = new System.Drawing.Point(87, 37);
            this.comboBoxBaudRate.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.Size = new System.Drawing.Size(82, 21);
            this.comboBoxBaudRate.TabIndex = 134;
            this.comboBoxBaudRate.Text = "BaudRate";
            this.comboBoxBaudRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxBaudRate_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 215);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 135;
            this.label1.Text = "Measuring";
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 26);
            this.label2.TabIndex = 135;
            this.label2.Text = "Wave\r\nLength";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 346);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(14, 13);
            this.label4.TabIndex = 135;
            this.label4.Text = "A";
            this.label4.Visible = false;
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(3, 36);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(24, 13);
            this.lblMin.TabIndex = 135;
            this.lblMin.Text = "Min";
            this.lblMin.Visible = false;
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(97, 36);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(27, 13);
            this.lblMax.TabIndex = 135;
            this.lblMax.Text = "Max";
            this.lblMax.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 246);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 135;
            this.label3.Text = "Range";
            this.label3.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 367);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(14, 13);
            this.label6.TabIndex = 135;
            this.label6.Text = "B";
            this.label6.Visible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(39, 375);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(14, 13);
            this.label7.TabIndex = 135;
            this.label7.Text = "C";
            this.label7.Visible = false;
            // 
            // cbMeasurementModes
            // 
            this.cbMeasurementModes.FormattingEnabled = true;
            this.cbMeasurementModes.Location = new System.Drawing.Point(59, 209);
            this.cbMeasurementModes.Name = "cbMeasurementModes";
            this.cbMeasurementModes.Size = new System.Drawing.Size(131, 21);
            this.cbMeasurementModes.TabIndex = 136;
            this.cbMeasurementModes.Visible = false;
            this.cbMeasurementModes.SelectedIndexChanged += new System.EventHandler(this.cbMeasurementModes_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(44, 389);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(15, 13);
            this.label8.TabIndex = 135;
            this.label8.Text = "D";
            this.label8.Visible = false;
            // 
            // cbWaveLength
            // 
            this.cbWaveLength.FormattingEnabled = true;
            this.cbWaveLength.Location = new System.Drawing.Point(54, 2);
            this.cbWaveLength.Name = "cbWaveLength";
            this.cbWaveLength.Size = new System.Drawing.Size(129, 21);
            this.cbWaveLength.TabIndex = 136;
            this.cbWaveLength.SelectedIndexChanged += new System.EventHandler(this.cbWaveLength_SelectedIndexChanged);
            this.cbWaveLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbWaveLength_KeyPress);
            // 
            // comboBox5
            // 
            this.comboBox5.FormattingEnabled = true;
            this.comboBox5.Location = new System.Drawing.Point(29, 343);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new System.Drawing.Size(125, 21);
            this.comboBox5.TabIndex = 136;
            this.comboBox5.Visible = false;
            // 
            // cbRanges
            // 
            this.cbRanges.FormattingEnabled = true;
            this.cbRanges.Location = new System.Drawing.Point(59, 243);
            this.cbRanges.Name = "cbRanges";
            this.cbRanges.Size = new System.Drawing.Size(129, 21);
            this.cbRanges.TabIndex = 136;
            this.cbRanges.Visible = false;
            this.cbRanges.SelectedIndexChanged += new System.EventHandler(this.cbRanges_SelectedIndexChanged);
            // 
            // comboBox6
            // 
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.Location = new System.Drawing.Point(40, 351);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(125, 21);
            this.comboBox6.TabIndex = 136;
            this.comboBox6.Visible = false;
            // 
            // comboBox7
            // 
            this.comboBox7.FormattingEnabled = true;
            this.comboBox7.Location = new System.Drawing.Point(59, 364);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new System.Drawing.Size(125, 21);
            this.comboBox7.TabIndex = 136;
            this.comboBox7.Visible = false;
            // 
            // comboBox8
            // 
            this.comboBox8.FormattingEnabled = true;
            this.comboBox8.Location = new System.Drawing.Point(74, 381);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(125, 21);
            this.comboBox8.TabIndex = 136;
            this.comboBox8.Visible = false;
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(13, 164);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(44, 13);
            this.lblDevice.TabIndex = 138;
            this.lblDevice.Text = "Device:";
            this.lblDevice.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 418);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 138;
            this.label5.Text = "Low Limit";
            this.label5.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(112, 418);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 13);
            this.label9.TabIndex = 138;
            this.label9.Text = "High Limit";
            this.label9.Visible = false;
            // 
            // lblSensor
            // 
            this.lblSensor.AutoSize = true;
            this.lblSensor.Location = new System.Drawing.Point(13, 143);
            this.lblSensor.Name = "lblSensor";
            this.lblSensor.Size = new System.Drawing.Size(40, 13);
            this.lblSensor.TabIndex = 139;
            this.lblSensor.Text = "Sensor";
            this.lblSensor.Visible = false;
            // 
            // txtLowLimit
            // 
            this.txtLowLimit.Location = new System.Drawing.Point(8, 434);
            this.txtLowLimit.Name = "txtLowLimit";
            this.txtLowLimit.Size = new System.Drawing.Size(82, 20);
            this.txtLowLimit.TabIndex = 140;
            this.txtLowLimit.Visible = false;
            // 
            // txtHighLimit
            // 
            this.txtHighLimit.Location = new System.Drawing.Point(102, 434);
            this.txtHighLimit.Name = "txtHighLimit";
            this.txtHighLimit.Size = new System.Drawing.Size(82, 20);
            this.txtHighLimit.TabIndex = 141;
            this.txtHighLimit.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.rbRS232);
            this.panel1.Controls.Add(this.rbUSB);
            this.panel1.Controls.Add(this.panel9);
            this.panel1.Controls.Add(this.panelUSB);
            this.panel1.Controls.Add(this.panelRS232);
            this.panel1.Controls.Add(this.txtHighLimit);
            this.panel1.Controls.Add(this.txtLowLimit);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.lblSensor);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.lblDevice);
            this.panel1.Controls.Add(this.buttonRefresh);
            this.panel1.Controls.Add(this.comboBox8);
            this.panel1.Controls.Add(this.comboBox7);
            this.panel1.Controls.Add(this.comboBox6);
            this.panel1.Controls.Add(this.cbRanges);
            this.panel1.Controls.Add(this.comboBox5);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.cbMeasurementModes);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(4, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(206, 113);
            this.panel1.TabIndex = 72;
            // 
            // rbRS232
            // 
            this.rbRS232.AutoSize = true;
            this.rbRS232.Location = new System.Drawing.Point(82, 74);
            this.rbRS232.Name = "rbRS232";
            this.rbRS232.Size = new System.Drawing.Size(58, 17);
            this.rbRS232.TabIndex = 150;
            this.rbRS232.Text = "RS232";
            this.rbRS232.UseVisualStyleBackColor = true;
            this.rbRS232.CheckedChanged += new System.EventHandler(this.rbRS232_CheckedChanged);
            // 
            // rbUSB
            // 
            this.rbUSB.AutoSize = true;
            this.rbUSB.Checked = true;
            this.rbUSB.Location = new System.Drawing.Point(17, 74);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(47, 17);
            this.rbUSB.TabIndex = 150;
            this.rbUSB.TabStop = true;
            this.rbUSB.Text = "USB";
            this.rbUSB.UseVisualStyleBackColor = true;
            this.rbUSB.CheckedChanged += new System.EventHandler(this.rbUSB_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel9.Controls.Add(this.txtWL);
            this.panel9.Controls.Add(this.cbWaveLength);
            this.panel9.Controls.Add(this.lblMax);
            this.panel9.Controls.Add(this.lblMin);
            this.panel9.Controls.Add(this.label2);
            this.panel9.Location = new System.Drawing.Point(3, 271);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(190, 93);
            this.panel9.TabIndex = 149;
            this.panel9.Visible = false;
            // 
            // panelUSB
            // 
            this.panelUSB.Controls.Add(this.cbDevices);
            this.panelUSB.Location = new System.Drawing.Point(6, 8);
            this.panelUSB.Name = "panelUSB";
            this.panelUSB.Size = new System.Drawing.Size(197, 44);
            this.panelUSB.TabIndex = 147;
            // 
            // cbDevices
            // 
            this.cbDevices.FormattingEnabled = true;
            this.cbDevices.Location = new System.Drawing.Point(11, 14);
            this.cbDevices.Name = "cbDevices";
            this.cbDevices.Size = new System.Drawing.Size(165, 21);
            this.cbDevices.TabIndex = 144;
            this.cbDevices.SelectedIndexChanged += new System.EventHandler(this.cbDevices_SelectedIndexChanged);
            // 
            // panelRS232
            // 
            this.panelRS232.Controls.Add(this.label10);
            this.panelRS232.Controls.Add(this.label11);
            this.panelRS232.Controls.Add(this.comboBoxBaudRate);
            this.panelRS232.Controls.Add(this.cbComPort);
            this.panelRS232.Location = new System.Drawing.Point(8, 5);
            this.panelRS232.Name = "panelRS232";
            this.panelRS232.Size = new System.Drawing.Size(175, 60);
            this.panelRS232.TabIndex = 146;
            this.panelRS232.Visible = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(4, 40);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(58, 13);
            this.label10.TabIndex = 143;
            this.label10.Text = "Baud Rate";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(4, 10);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(26, 13);
            this.label11.TabIndex = 142;
            this.label11.Text = "Port";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 126);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(105, 13);
            this.label12.TabIndex = 139;
            this.label12.Text = "Update Device Data";
            this.label12.Visible = false;
            // 
            // comboSpecialWords
            // 
            this.comboSpecialWords.FormattingEnabled = true;
            this.comboSpecialWords.Items.AddRange(new object[] {
            "@MSDELAY ",
            "@COMMANDS_MSDELAY ",
            "@REMARK",
            "@ENABLE_MEM_IMAGE",
            "@DISABLE_MEM_IMAGE",
            "@ENABLE_DEVICE_IMAGE",
            "@DISABLE_DEVICE_IMAGE",
            "@DISABLE_MEM_IMAGE",
            "@ENABLE_REPEAT_PANEL",
            "@DISABLE_REPEAT_PANEL",
            "@ENABLE_FLASH_PROGRAMMING",
            "@ENABLE_FLASH_PROGRAMMING_BOOT"});
            this.comboSpecialWords.Location = new System.Drawing.Point(342, 40);
            this.comboSpecialWords.Name = "comboSpecialWords";
            this.comboSpecialWords.Size = new System.Drawing.Size(285, 21);
            this.comboSpecialWords.TabIndex = 75;
            this.comboSpecialWords.Visible = false;
            this.comboSpecialWords.SelectedIndexChanged += new System.EventHandler(this.comboSpecialWords_SelectedIndexChanged);
            this.comboSpecialWords.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboSpecialWords_KeyPress);
            this.comboSpecialWords.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.comboSpecialWords_MouseDoubleClick);
            // 
            // timerStreaming
            // 
            this.timerStreaming.Interval = 1;
            this.timerStreaming.Tick += new System.EventHandler(this.timerStreaming_Tick);
            // 
            // cbListening
            // 
            this.cbListening.AutoSize = true;
            this.cbListening.Location = new System.Drawing.Point(4, 44);
            this.cbListening.Name = "cbListening";
            this.cbListening.Size = new System.Drawing.Size(98, 17);
            this.cbListening.TabIndex = 76;
            this.cbListening.Text = "Listening Mode";
            this.cbListening.UseVisualStyleBackColor = true;
            this.cbListening.Visible = false;
            // 
            // richTxtTerminal
            // 
            this.richTxtTerminal.BackColor = System.Drawing.Color.White;
            this.richTxtTerminal.ContextMenuStrip = this.CMS_Terminal;
            this.richTxtTerminal.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.richTxtTerminal.Location = new System.Drawing.Point(-3, 315);
            this.richTxtTerminal.MaxLength = 30000;
            this.richTxtTerminal.Name = "richTxtTerminal";
            this.richTxtTerminal.Size = new System.Drawing.Size(628, 207);
            this.richTxtTerminal.TabIndex = 77;
            this.richTxtTerminal.Text = "";
            this.richTxtTerminal.WordWrap = false;
            this.richTxtTerminal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTxtTerminal_KeyPress);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(751, 523);
            this.Controls.Add(this.richTxtTerminal);
            this.Controls.Add(this.cbListening);
            this.Controls.Add(this.comboSpecialWords);
            this.Controls.Add(this.pnlMeasurement);
            this.Controls.Add(this.TollStripMainManu);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "CYMENEX Debug Terminal";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseUp);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.TollStripMainManu.ResumeLayout(false);
            this.TollStripMainManu.PerformLayout();
            this.pnlMeasurement.ResumeLayout(false);
            this.pnlMeasurement.PerformLayout();
            this.CMS_CommandText.ResumeLayout(false);
            this.pnlRepeat.ResumeLayout(false);
            this.pnlRepeat.PerformLayout();
            this.CMS_Terminal.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panelUSB.ResumeLayout(false);
            this.panelRS232.ResumeLayout(false);
            this.panelRS232.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip TollStripMainManu;
        private System.Windows.Forms.Panel pnlMeasurement;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripOpenCommandFile;
        private System.Windows.Forms.ToolStripButton toolStripSaveTerminalTxt;
        private System.Windows.Forms.ToolStripButton toolStripCopyTerminalText;
        private System.Windows.Forms.ToolStripButton toolStripPastCommandFile;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.TextBox textCommand;
        private System.Windows.Forms.Panel pnlRepeat;
        private System.Windows.Forms.Label lblMeasurement;
        private System.Windows.Forms.Timer timerComPortReceived;
        private System.Windows.Forms.Timer timerMeas;
        private System.Windows.Forms.Timer timerDelay;
        private System.Windows.Forms.TextBox txtMeasurementCommand;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripReadSensorEEprom;
        private System.Windows.Forms.ToolStripButton toolStripClearTerminalText;
        private System.Windows.Forms.ContextMenuStrip CMS_CommandText;
        private System.Windows.Forms.ToolStripMenuItem pastToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip CMS_Terminal;
        private System.Windows.Forms.ToolStripMenuItem SelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem TSM_Copy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem TSM_Past;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem TSM_Clear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem TSM_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem fontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pastToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem pastToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem copyAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.ComboBox cbComPort;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.ComboBox comboBoxBaudRate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbMeasurementModes;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbWaveLength;
        private System.Windows.Forms.ComboBox comboBox5;
        private System.Windows.Forms.ComboBox cbRanges;
        private System.Windows.Forms.ComboBox comboBox6;
        private System.Windows.Forms.ComboBox comboBox7;
        private System.Windows.Forms.ComboBox comboBox8;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblSensor;
        private System.Windows.Forms.TextBox txtLowLimit;
        private System.Windows.Forms.TextBox txtHighLimit;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripButton toolStripbtnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ToolStripButton toolStripbtnSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem eraseCommandsHistoryToolStripMenuItem;
        private System.Windows.Forms.ComboBox cbDevices;
        private System.Windows.Forms.Panel panelUSB;
        private System.Windows.Forms.Panel panelRS232;
        private System.Windows.Forms.Label label12;
        protected internal System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.RadioButton rbRS232;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.CheckBox cbRepeat;
        private System.Windows.Forms.TextBox txtWL;
        private System.Windows.Forms.ToolStripButton toolStripbtnUpgrade;
        private System.Windows.Forms.ComboBox comboSpecialWords;
        private System.Windows.Forms.ToolStripButton toolStripbtnUpgradeBoot;
        private System.Windows.Forms.CheckBox cbContinousSend;
        private System.Windows.Forms.Timer timerStreaming;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbChannel;
        private System.Windows.Forms.CheckBox cbListening;
        private System.Windows.Forms.ToolStripButton toolStripButtonReadDeviceEEprom;
        private System.Windows.Forms.RichTextBox richTxtTerminal;
        private System.Windows.Forms.CheckBox cbRepeatTextCmd;
        private System.Windows.Forms.ToolStripButton toolStripButtonILX;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
    }
}
