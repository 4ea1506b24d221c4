using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace DebugTerminal
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Last handle that get_handle resolved; the fallback for USB sends and streaming.
        /// </summary>
        private int streamingHandle = NO_HANDEL;
        public MivelinCom MyUSBCom;
        private const int NO_HANDEL = -1;
        private const int spacefromend = 5;
        private bool bLcalEcho = false;
        private string last_command = "";
        public SerialPort ComPort = new SerialPort();
        public string sAppendEnd = "\r\n";
        public string sAppendStart = "$";
        /// <summary>
        /// RS232 receive buffer filled by timerComPortReceived; reset before each send and read by
        /// the wait loops.
        /// </summary>
        private string sReceving = "";
        private string sUnits = "";
        private bool stopTerminalLog = false;
        string strMouseDown = "";
        private CommandHistory cmdHis = new CommandHistory("OpTerCmd", 60);
        string LogFilePath = Application.StartupPath + "/Log.txt";

        cMivelinWaveLength WaveLength;
        /// <summary>
        /// Indexed by measurement mode code minus 2, so codes 2 to 20 are covered.
        /// </summary>
        string[] MEASUREMENTS_STRING = new[] { "POWER", "ENERGY", "EXPOSURE", "BEAM_TRACK", "BEAM_TRACK_ENERGY", "LUX", "FOOTCANDLES", "IRRADIANCE", "DOSAGE", "BC20_HOLD", "BC20_CONT", "LUMENS", "POWER_FROM_PULSE", "FAST_POWER", "LOW_FREQ_POWERC", "PEAK_POWER", "AMPS", "VOLTS", "ULTRA_FAST_POWER" };
        byte[] BYTE_MEMORY;
        private int mSecDelayBetweenCommands = 0;
        private ushort[] REAL_MEM = new ushort[1024];
        string lastSendCmd = "";
        private bool mouseDownIsActive;
        private bool bIsILX_Sensor = false;
        /// <summary>
        /// When set, terminal drawing stops but the log file still records every line.
        /// </summary>
        private bool bSaveTerminalInside = false;
        /// <summary>
        /// Rotates Log.txt to Log_Old.txt when an old one existed, then starts a fresh log. Any
        /// exception here, including from creating the USB layer, switches to RS232 and disables
        /// the USB choice.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
            try
            {
                MyUSBCom = new MivelinCom(RefreshUSBDevices);
                if (System.IO.File.Exists(LogFilePath))
                {
                    string directory = System.IO.Path.GetDirectoryName(LogFilePath);
                    string originalExtension = System.IO.Path.GetExtension(LogFilePath);
                    string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(LogFilePath);
                    string newFileName = System.IO.Path.Combine(directory, fileNameWithoutExtension + "_Old" + originalExtension);
                    // File.Delete does not throw when Log_Old.txt is absent, so the copy can
                    // follow unconditionally.
                    System.IO.File.Delete(newFileName);
                    System.IO.File.Copy(LogFilePath, newFileName);
                    System.IO.File.Delete(LogFilePath);
                }
                writer = new StreamWriter(LogFilePath,true);
            }
            catch
            {
                rbRS232.Checked = true;
                rbUSB.Enabled = false;
                COMMSelect();
            }

        }
        public void RefreshUSBDevices()
        {
            cbRepeat.Checked = false;
            if (rbUSB.Enabled && rbUSB.Checked)
            {
                cbDevices.BackColor = MyUSBCom.RefreshDevices(ref cbDevices) ? Color.White : Color.Red;
            }

        }
        /// <summary>
        /// Defaults are written when ComPort/PortName is missing. PortName is not among them, so
        /// this repeats on each start until openComPort saves a port.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            if (ConfigFileIsEmpty())
            {
                MyFunctions.iniSave("StartWith", "Dollar", "1");
                MyFunctions.iniSave("ComPort", "BaudRate", "0");
                MyFunctions.iniSave("Local", "Echo", "1");
                MyFunctions.iniSave("Append", "End", "CRLF");
            }
            RefreshDevices();
            RefreshUSBDevices();
            this.Text = Application.ProductName + " Version:" + Application.ProductVersion;
            resize();
            this.ActiveControl = this.textCommand;
        }
        private bool ConfigFileIsEmpty()
        {
            string sTest = "";
            MyFunctions.iniRead("ComPort", "PortName", out sTest);
            return string.IsNullOrEmpty(sTest);
        }
        public static string[] File_To_String(string FileName)
        {
            RichTextBox rtbHelp = new RichTextBox();
            rtbHelp.LoadFile(FileName, RichTextBoxStreamType.PlainText);
            return rtbHelp.Text.Split('\n');
        }
        /// <summary>
        /// Loads the ini settings into the port, combo boxes and command framing. Missing or
        /// unknown values are reset to "$" prefix, local echo on and CRLF.
        /// </summary>
        private void readConfiguration()
        {
            string sTest = "";
            MyFunctions.iniRead("ComPort", "PortName", out sTest);
            if ((sTest != null) && (sTest.Length > 0))
            {
                // The port is closed before PortName changes; SerialPort throws when the name is
                // set on an open port.
                if (ComPort.IsOpen)
                {
                    ComPort.Close();
                }
                ComPort.PortName = sTest;
            }
            // BaudRate holds the combo index, not the rate (0 = 115200). Setting SelectedIndex
            // fires comboBoxBaudRate_SelectedIndexChanged, which sets the rate and opens the port.
            MyFunctions.iniRead("ComPort", "BaudRate", out sTest);
            if (!string.IsNullOrEmpty(sTest))
            {
                int BR = 0;
                if (MyFunctions.StringToNum(sTest, ref BR, false))
                {
                    if (BR < comboBoxBaudRate.Items.Count)
                    {
                        comboBoxBaudRate.SelectedIndex = BR;
                    }
                }
            }
            else
            {
                MyFunctions.iniSave("ComPort", "BaudRate", "0");
                comboBoxBaudRate.SelectedIndex = 0;
            }
            MyFunctions.iniRead("STREAMING", "COMMAND", out sTest);
            if ((sTest != null) && (sTest.Length >= 2))
            {
                txtMeasurementCommand.Text = sTest;
            }
            MyFunctions.iniRead("StartWith", "Dollar", out sTest);
            if (string.IsNullOrEmpty(sTest))
            {
                sAppendStart = "$";
                MyFunctions.iniSave("StartWith", "Dollar", "1");
            }
            else
            {
                if (sTest == "1")
                {
                    sAppendStart = "$";
                }
                else
                {
                    sAppendStart = "";
                }
            }
            MyFunctions.iniRead("Local", "Echo", out sTest);
            if (string.IsNullOrEmpty(sTest))
            {
                bLcalEcho = true;
                MyFunctions.iniSave("Local", "Echo", "1");
            }
            else
            {
                if (sTest == "1")
                {
                    bLcalEcho = true;
                }
                else
                {
                    bLcalEcho = false;
                }
            }
            MyFunctions.iniRead("Append", "End", out sTest);
            if (string.IsNullOrEmpty(sTest))
            {
                sAppendEnd = "\r\n";
                MyFunctions.iniSave("Append", "End", "CRLF");
            }
            else
            {
                switch (sTest)
                {
                    case "CRLF":
                        sAppendEnd = "\r\n";
                        break;
                    case "CR":
                        sAppendEnd = "\r";
                        break;
                    case "LF":
                        sAppendEnd = "\n";
                        break;
                    case "None":
                        sAppendEnd = "";
                        break;
                    // An unknown ending is replaced by CRLF both in memory and in the ini file.
                    default:
                        sAppendEnd = "\r\n";
                        MyFunctions.iniSave("Append", "End", "CRLF");
                        break;

                }
            }
        }
        public void RefreshDevices()
        {
            readConfiguration();
            updatePortNameCombo();
        }
        /// <summary>
        /// Lists the serial ports and, on RS232, selects the stored port. Selecting fires
        /// cbComPort_SelectedIndexChanged, which opens it. If the stored port is absent, the first
        /// listed port is chosen.
        /// </summary>
        private void updatePortNameCombo()
        {
            string[] portlist = null;
            int i = -1;
            int portNameIndex = 0;
            string strLoop = null;
            if (ComPort.IsOpen)
            {
                ComPort.Close();
            }
            cbComPort.Items.Clear();
            portlist = SerialPort.GetPortNames();
            if (portlist.Length == 0)
            {
                return;
            }
            do
            {
                i++;

                cbComPort.Items.Add(portlist[i]);
                if (portlist[i] == ComPort.PortName)
                {
                    portNameIndex = i;
                }
            } while (!((portlist[i] == strLoop) || (i == portlist.GetUpperBound(0))));
            if (rbRS232.Checked)
            {
                cbComPort.SelectedIndex = portNameIndex;
            }

        }
  
        StreamWriter writer = null;
        static bool delayEnd = false;
        /// <summary>
        /// Format "HH:MM:SS:mmm ", e.g. 09:05:03.007 gives "09:05:03:007 ".
        /// </summary>
        private string CurrentTimeStamp()
        {
            DateTime currentTime = DateTime.Now;
            return currentTime.Hour.ToString("00") + ":" + currentTime.Minute.ToString("00") + ":" + currentTime.Second.ToString("00") +
                ":" + currentTime.Millisecond.ToString("000") + " ";
        }
        /// <summary>
        /// The log file gets each line first, before any suppression, so it also records what
        /// stopTerminalLog and bSaveTerminalInside hide. A lone "\n" is not logged.
        /// </summary>
        private void COMM_Terminal_Add(string str, ADD_TO_MON_TYPE type)
        {
            if (writer != null)
            {
                if (str != "\n")
                {
                    writer.WriteLine(str);
                    writer.Flush();
                }
            }
            if (bSaveTerminalInside)
            {
                return;
            }
            if (stopTerminalLog)
            {
                return;
            }
            if (str.Length == 0)
            {
                return;
            }
            // Listening mode splits the text into lines and colours lines starting with '$' as
            // channel 1 streaming, others as received.
            if (cbListening.Checked)
            {
                string[] strs = str.Split('\n');
                for (int i = 0; i < strs.Length; i++)
                {
                    if (strs[i].Length == 0)
                    {
                        continue;
                    }
                    if (strs[i][0] == '$')
                    {
                        type = ADD_TO_MON_TYPE.STREAMING_CH1;
                    }
                    else
                    {
                        type = ADD_TO_MON_TYPE.RECEIVE;
                    }
                    str = str.TrimEnd('\n') + "\n";
                    TerminalShow(strs[i].TrimEnd('\n') + '\n', type);
                }
            }
            else 
            {
                if (type != ADD_TO_MON_TYPE.GUIDE)
                {
                    str = str.TrimEnd('\n') + "\n";
                }
                TerminalShow(str, type);
            }
        }

        /// <summary>
        /// Appends one coloured entry and scrolls to the end. Every entry except GUIDE is forced to
        /// end in exactly one '\n'. The time stamp setting is read from the ini file on each call.
        /// </summary>
        private void TerminalShow(string str, ADD_TO_MON_TYPE type)
        {
            Color MONITORING_TERMINAL_COLOR_TRANSMIT = Color.BlueViolet;
            Color MONITORING_TERMINAL_COLOR_RECEIVE = Color.Blue;
            Color MONITORING_TERMINAL_COLOR_GUIDE = Color.Black;
            Color MONITORING_TERMINAL_COLOR_PASSED = Color.Green;
            Color MONITORING_TERMINAL_COLOR_STREAMING_CH2 = Color.DarkBlue;
            Color MONITORING_TERMINAL_COLOR_STREAMING_CH1 = Color.Green;
            Color MONITORING_TERMINAL_COLOR_FAILED = Color.Red;

            if (type != ADD_TO_MON_TYPE.GUIDE)
            {
                str = str.TrimEnd('\n') + "\n";
            }
            string time_Stamp = "";
            MyFunctions.iniRead("TimeStamp", "Add", out time_Stamp);
            if (time_Stamp == "1")
            {
                str = CurrentTimeStamp() + str;
            }
            if (mouseDownIsActive)
            {
                strMouseDown += str;
            }
            else
            {
                richTxtTerminal.AppendText(str);
            // Selects just the appended text so the colour set below applies only to it.
            richTxtTerminal.SelectionStart = ((richTxtTerminal.Text.Length - str.Length) > 1) ? richTxtTerminal.Text.Length - str.Length : 0;
                richTxtTerminal.SelectionLength = str.Length;
            }
            switch (type)
            {
                case ADD_TO_MON_TYPE.STREAMING_CH1:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_STREAMING_CH1;
                    break;
                case ADD_TO_MON_TYPE.STREAMING_CH2:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_STREAMING_CH2;
                    break;
                case ADD_TO_MON_TYPE.RECEIVE:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_RECEIVE;
                    break;
                case ADD_TO_MON_TYPE.GUIDE:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_GUIDE;
                    break;
                case ADD_TO_MON_TYPE.TRANSMIT:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_TRANSMIT;
                    break;
                case ADD_TO_MON_TYPE.PASSED:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_PASSED;
                    break;
                case ADD_TO_MON_TYPE.FAILED:
                    richTxtTerminal.SelectionColor = MONITORING_TERMINAL_COLOR_FAILED;
                    break;
                default:
                    break;
            }
            if (!mouseDownIsActive)
            {
                richTxtTerminal.SelectionStart = richTxtTerminal.Text.Length - 1;
                richTxtTerminal.SelectionLength = 0;
                richTxtTerminal.ScrollToCaret();
            }
            // Lets the box repaint during long loops; timers and clicks may run here too.
            Application.DoEvents();
        }
        /// <summary>
        /// Sends one command and returns the reply. '@' words are handled locally and give "". On
        /// USB it returns "No Handle" when no device resolves. On RS232 it polls sReceving, which
        /// timerComPortReceived fills while msDelay pumps messages. It waits up to 400 polls of at
        /// least 10 ms each for text with '\n' and more than 2 characters, then 20 ms more for the
        /// tail. Timeout and exceptions return "".
        /// </summary>
        private string SendAndWaitCommand(string strTOsend)
        {
            try
            {
                if ((rbRS232.Checked) && (!checkPort()))
                {
                    return "";
                }
                bool bDone = false;
                int counterDelayTimer = 0;
                // Cleared before sending so a previous reply cannot satisfy the wait.
                sReceving = "";
                string strReceived = "";
                if (rbRS232.Checked)
                {
                    timerComPortReceived.Enabled = true;
                }
                // The configured gap is skipped for '@' words. An empty command throws here and
                // the catch returns "".
                if ((mSecDelayBetweenCommands > 0) && (strTOsend[0] != '@'))
                {
                    COMM_Terminal_Add(mSecDelayBetweenCommands.ToString() + " mSec delay", ADD_TO_MON_TYPE.GUIDE);
                    msDelay(mSecDelayBetweenCommands);
                }
               
                if (CheckSpecialCommand(strTOsend))
                {
                    return "";
                }
                if (rbUSB.Checked)
                {
                    int hUSB = get_handle();
                    if (hUSB == NO_HANDEL)
                    {
                        return "No Handle";
                    }
                    COMM_Terminal_Add(strTOsend, ADD_TO_MON_TYPE.TRANSMIT);
                    string strOut = MyUSBCom.SendAndWait(hUSB, strTOsend);
                    COMM_Terminal_Add(strOut, ADD_TO_MON_TYPE.RECEIVE);
                    return strOut;
                }
                else
                {
                    if (rbRS232.Checked)
                    {
                        SendCommand(strTOsend);
                        while (!bDone)
                        {
                            strReceived = sReceving;

                            // The length test keeps a bare "\r\n" from counting as a reply.
                            if ((strReceived.Contains('\n')) && (strReceived.Length > 2))
                            {
                                Application.DoEvents();
                                msDelay(20);
                                Application.DoEvents();
                                return sReceving;
                            }
                            Application.DoEvents();
                            msDelay(10);
                            Application.DoEvents();
                            counterDelayTimer++;
                            if (counterDelayTimer >= 400)
                            {
                            bDone = true;
                            }
                        }
                    }
                }

                Application.DoEvents();
                msDelay(100);
                Application.DoEvents();
                return "";
            }
            catch
            {
                return "";
            }
        }
        private void InternalCommandDelay(string[] word)
        {
            try
            {
                if (word.Length != 2)
                {
                    COMM_Terminal_Add("Wrong parameters", ADD_TO_MON_TYPE.GUIDE);
                }
                int val = Convert.ToInt32(word[1]);
                msDelay(val);
            }
            catch
            {
                COMM_Terminal_Add("Wrong parameters", ADD_TO_MON_TYPE.GUIDE);
            }
        }
        private void InternalDelayBetweenCommands(string[] word)
        {
            try
            {
                if (word.Length != 2)
                {
                    COMM_Terminal_Add("Wrong parameters", ADD_TO_MON_TYPE.GUIDE);
                }
                int val = Convert.ToInt32(word[1]);
                mSecDelayBetweenCommands = val;
                COMM_Terminal_Add(val.ToString()+ " mSec Delay Between Commands is defined", ADD_TO_MON_TYPE.GUIDE);
            }
            catch
            {
                COMM_Terminal_Add("Wrong parameters", ADD_TO_MON_TYPE.GUIDE);
            }
        }

        private bool CheckSpecialCommand(string cmd)
        {
            bool bRet = true;
            if (cmd[0] == '@')
            {
                COMM_Terminal_Add(cmd, ADD_TO_MON_TYPE.TRANSMIT);
                if (cmd.ToUpper().Contains("@MSDELAY"))
                {
                    InternalCommandDelay(cmd.Split(' '));
                }
                else if (cmd.ToUpper().Contains("@COMMANDS_MSDELAY"))
                {
                    InternalDelayBetweenCommands(cmd.Split(' '));
                }
                else if (cmd.ToUpper().Contains("@REMARK")||(cmd.ToUpper().Contains("@REM")))
                {
                    msDelay(0);
                }
                else if (cmd.ToUpper().Contains("@ENABLE_MEM_IMAGE"))
                {
                    toolStripReadSensorEEprom.Enabled = true;
                    toolStripReadSensorEEprom.Visible = true;
                }
                else if (cmd.ToUpper().Contains("@DISABLE_MEM_IMAGE"))
                {
                    toolStripReadSensorEEprom.Enabled = false;
                    toolStripReadSensorEEprom.Visible = false;
                }
                else if (cmd.ToUpper().Contains("@ENABLE_DEVICE_IMAGE"))
                {
                    toolStripButtonReadDeviceEEprom.Enabled = true;
                    toolStripButtonReadDeviceEEprom.Visible = true;
                }
                else if (cmd.ToUpper().Contains("@DISABLE_DEVICE_IMAGE"))
                {
                    toolStripButtonReadDeviceEEprom.Enabled = false;
                    toolStripButtonReadDeviceEEprom.Visible = false;
                }
                else if (cmd.ToUpper().Contains("@ENABLE_REPEAT_PANEL"))
                {
                    pnlRepeat.Visible = true;
                    resize();
                }
                else if (cmd.ToUpper().Contains("@DISABLE_REPEAT_PANEL"))
                {
                    pnlRepeat.Visible = false;
                    resize();
                }
                else if (cmd.ToUpper().Contains("@ENABLE_FLASH_PROGRAMMING_BOOT"))
                {
                    toolStripbtnUpgradeBoot.Visible = true;
                }
                else if (cmd.ToUpper().Contains("@DISABLE_FLASH_PROGRAMMING_BOOT"))
                {
                    toolStripbtnUpgradeBoot.Visible = false;
                }
                else if (cmd.ToUpper().Contains("@ENABLE_FLASH_PROGRAMMING"))
                {
                    toolStripbtnUpgrade.Visible = true;
                }
                else if (cmd.ToUpper().Contains("@DISABLE_FLASH_PROGRAMMING"))
                {
                    toolStripbtnUpgrade.Visible = false;
                }
                else if (cmd.ToUpper().Contains("@819WL"))
                {
                    toolStripButtonILX.Visible = true;
                }
                else if ((cmd.ToUpper().Contains("@ALLDEV")) || (cmd.ToUpper().Contains("@DEVALL")) || (cmd.ToUpper().Contains("@IXREREX")))
                {
                    comboSpecialWords.Visible = !comboSpecialWords.Visible;
                    toolStripReadSensorEEprom.Enabled = comboSpecialWords.Visible;
                    toolStripReadSensorEEprom.Visible = comboSpecialWords.Visible;
                    toolStripButtonReadDeviceEEprom.Enabled = comboSpecialWords.Visible;
                    toolStripButtonReadDeviceEEprom.Visible = comboSpecialWords.Visible;
                    pnlRepeat.Visible = comboSpecialWords.Visible;
                    resize();
                    toolStripbtnUpgradeBoot.Visible = comboSpecialWords.Visible;
                    toolStripbtnUpgrade.Visible = comboSpecialWords.Visible;
                    cbListening.Visible = comboSpecialWords.Visible;
                }
                else
                {
                    bRet = false;
                }
            }
            else
            {
                bRet = false;
            }
            return bRet;

        }
        /// <summary>
        /// RS232 writes prefix + command + line ending and returns "" at once; the reply arrives
        /// through the timer. USB sends the bare command, waits, shows and returns the reply.
        /// bAddXZ prepends "XZ$". Null or 1-character commands are dropped, and every command sent
        /// is added to the history.
        /// </summary>
        private string SendCommand(string strTOsend, bool bAddXZ = false)
        {
            sReceving = "";
            if (strTOsend == null)
            {
                return "";
            }
            strTOsend = bAddXZ ? "XZ$" + strTOsend : strTOsend;
            if ((rbRS232.Checked) && (!checkPort()))
            {
                return "";
            }
            if (strTOsend.Length <= 1)
            {
                return "";
            }

            try
            {
                if (CheckSpecialCommand(strTOsend))
                {
                    return "";
                }
                cmdHis.Add(strTOsend);
                if (bLcalEcho)
                {
                    COMM_Terminal_Add(sAppendStart + strTOsend, ADD_TO_MON_TYPE.TRANSMIT);
                }
                if (rbRS232.Checked)
                {
                    ComPort.Write(sAppendStart + strTOsend + sAppendEnd);
                }
                else
                {
                    int hUSB = get_handle();
                    // Falls back to the last handle that resolved when the current selection does
                    // not.
                    if ((hUSB == NO_HANDEL) && (streamingHandle != NO_HANDEL))
                    {
                        hUSB = streamingHandle;
                    }
                    else if (hUSB == NO_HANDEL)
                    {
                        return "NO_HANDEL";
                    }

                    string strOut = MyUSBCom.SendAndWait(hUSB, strTOsend);
                    COMM_Terminal_Add(strOut + '\n', ADD_TO_MON_TYPE.RECEIVE);
                    return strOut;
                }


            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "SendCommand Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }

        private void CloseComPort()
        {
            try
            {
                if (ComPort.IsOpen)
                {
                    string portNAme = ComPort.PortName;
                    ComPort.Close();
                    COMM_Terminal_Add(portNAme + " Closed.", ADD_TO_MON_TYPE.GUIDE);
                    Application.DoEvents();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The port name is taken from cbComPort.Text. Open throws when the port is busy, and
        /// cbComPort_SelectedIndexChanged turns that into "Occupied". The name is saved to the ini
        /// file only after Open returns.
        /// </summary>
        private void openComPort(string sComPort)
        {
            if (cbComPort.SelectedIndex < 0)
            {
                return ;
            }
            if ((ComPort.PortName == cbComPort.Text) && (ComPort.IsOpen))
            {
                return ;
            }
            if (ComPort.IsOpen)
            {
                string portNAme = ComPort.PortName;
                ComPort.Close();
                COMM_Terminal_Add(portNAme + " Closed.", ADD_TO_MON_TYPE.GUIDE);
            }
            ComPort.PortName = cbComPort.Text;
            ComPort.Open();
            if (ComPort.IsOpen)
            {
                COMM_Terminal_Add(ComPort.PortName + "Opened.", ADD_TO_MON_TYPE.GUIDE);
            }
            timerComPortReceived.Enabled = true;
            MyFunctions.iniSave("ComPort", "PortName", ComPort.PortName);
        }
        private void cbComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                openComPort(cbComPort.Text);
            }
            catch (Exception )
            {
                COMM_Terminal_Add(ComPort.PortName + " Occupied.", ADD_TO_MON_TYPE.GUIDE);
            }
        }
        /// <summary>
        /// RS232 replies are shown on the terminal here, as they arrive, rather than by the send
        /// methods.
        /// </summary>
        private void getRS232Receiving()
        {
            try
            {
                if ((rbRS232.Checked) && (ComPort.IsOpen))
                {
                    // Mono's ReadExisting waits for data when none has arrived; .NET's returns "".
                    string strReceived = (ComPort.BytesToRead > 0) ? ComPort.ReadExisting() : "";
                    if (strReceived.Length == 0)
                    {
                        return;
                    }
                    sReceving += strReceived;
                    COMM_Terminal_Add(strReceived, ADD_TO_MON_TYPE.RECEIVE);
                }
            }
            catch
            {
            }
        }

        private void timerComPortReceived_Tick(object sender, EventArgs e)
        {
            getRS232Receiving();
        }
        /// <summary>
        /// An empty box resends the last command. Text with ';' runs as a script, e.g. "II;HI,*"
        /// sends II, then HI checked for '*'.
        /// </summary>
        private void SendTextCommand()
        {

            string strToSend = "";
            if ((rbRS232.Checked) && (!checkPort()))
            {
                return;
            }
            StarSoptMeasuring(false);
            if (textCommand.Text == "")
            {
                strToSend = last_command;
            }
            else
            {
                strToSend = textCommand.Text;
                last_command = textCommand.Text;
            }
            if (strToSend.Contains(';'))
            {
                string[] sCmds = strToSend.Split(';');
                for (int mm = 0; mm < sCmds.Length; mm++)
                {
                    sCmds[mm] = sCmds[mm].TrimStart(' ').TrimEnd(' ')+'\n';
                    }
                runScriptCommand(sCmds);
                return;
            }

            SendCommand(strToSend);
        }
        /// <summary>
        /// Keeps sending while cbRepeatTextCmd is ticked; the DoEvents call lets the user untick
        /// it.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            SendTextCommand();
            while (cbRepeatTextCmd.Checked)
            {
                if (rbRS232.Checked)
                {
                    SendAndWaitCommand(this.textCommand.Text);
                }
                else
                {
                    SendTextCommand();
                }
                Application.DoEvents();
            }
        }

        private void textCommand_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                cbRepeatTextCmd.Checked = false;
                SendTextCommand();
                this.textCommand.Text = "";
                e.Handled = true;
            }
        }
        /// <summary>
        /// Must accept every entry of comboBoxBaudRate.
        /// </summary>
        private bool ISValidBaudRate(int br)
        {
            switch (br)
            {
                case 115200:
                case 57600:
                case 38400:
                case 19200:
                case 14400:
                case 9600:
                case 4800:
                    return true;
                default:
                    return false;
            }
        }
        private void comboBoxBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int BR = Convert.ToInt32(comboBoxBaudRate.Text);
                if (ISValidBaudRate(BR))
                {
                    ComPort.BaudRate = Convert.ToInt32(comboBoxBaudRate.Text);
                    MyFunctions.iniSave("ComPort", "BaudRate", comboBoxBaudRate.SelectedIndex.ToString());
                    openComPort(cbComPort.Text);
                }

            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString(), " function error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        void clearComboBox(ref ComboBox comboX)
        {
            comboX.Items.Clear();
            comboX.Refresh();
            comboX.ResetText();
            comboX.SelectedIndex = -1;
        }
        /// <summary>
        /// Parses the AR reply: first field is the current index, the rest are range names. AUTO
        /// becomes -1, DBM -2, and the others are numbered from 0 in order. For example, fields 2
        /// AUTO DBM 3W 300mW 30mW give items "AUTO -1", "DBM -2", "3W 0", "300mW 1", "30mW 2".
        /// Index 2 then selects the fifth item, which assumes AUTO and DBM come first in the reply.
        /// </summary>
        private void updateRanges()
        {
            try
            {
                bool bFound = false;
                int index = 0;
                // Setting SelectedIndex fires cbRanges_SelectedIndexChanged, which sends "WN <n>"
                // back, so filling the list re-sends the current range.
                clearComboBox(ref cbRanges);
                string strAR = SendAndWaitCommand("AR");
                if (strAR.Contains('?'))
                {
                    return;
                }
                if ((strAR.Length > 0) && (strAR.Contains('*')))
                {
                    strAR = MyFunctions.CommandAnswerClearing(strAR, ref bFound);
                    string[] spliteStr = strAR.Trim().Split(' ');

                    for (int i = 1; i < spliteStr.Length; i++)
                    {
                        if (spliteStr[i].ToUpper() == "AUTO")
                        {
                            cbRanges.Items.Add(spliteStr[i] + " -1");
                        }
                        else if (spliteStr[i].ToUpper() == "DBM")
                        {
                            cbRanges.Items.Add(spliteStr[i] + " -2");
                        }
                        else
                        {
                            cbRanges.Items.Add(spliteStr[i] + " " + (index).ToString());
                            index++;
                        }
                    }
                    index = Convert.ToInt32(spliteStr[0]);
                    if (index == -2)
                    {
                        cbRanges.SelectedIndex = 0;
                    }
                    else if ((index == -1) && (strAR.ToUpper().Contains("DBM")))
                    {
                        cbRanges.SelectedIndex = 1;
                    }
                    else if ((index == -1) && (!strAR.ToUpper().Contains("DBM")))
                    {
                        cbRanges.SelectedIndex = 0;
                    }
                    else if ((index >= 0) && (strAR.ToUpper().Contains("AUTO")) && (strAR.ToUpper().Contains("DBM")))
                    {
                        cbRanges.SelectedIndex = (int)index + 2;
                    }
                    else if ((index >= 0) && (strAR.ToUpper().Contains("AUTO")) && (!strAR.ToUpper().Contains("DBM")))
                    {
                        cbRanges.SelectedIndex = (int)index + 1;
                    }
                    else if ((index >= 0) && (!strAR.ToUpper().Contains("AUTO")))
                    {
                        cbRanges.SelectedIndex = (int)index;
                    }
                    else
                    {
                        cbRanges.SelectedIndex = -1;
                    }

                }

            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString(), " updateMeasurement function error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Mode code n is shown as MEASUREMENTS_STRING[n - 2] followed by n, e.g. 3 gives "ENERGY
        /// 3". A single field is the only mode. In the list form the first field is the current
        /// code and only codes above 2 are added. Selecting an item sends "MM &lt;n&gt;".
        /// </summary>
        void updateMeasurement()
        {
            try
            {
                bool bFound = false;
                clearComboBox(ref cbMeasurementModes);
                // The AZ$ form is tried first; a '?' answer falls back to plain MM.
                string strAR = SendAndWaitCommand("AZ$MM");

                if (strAR.Contains('?'))
                {
                    strAR = SendAndWaitCommand("MM");

                }

                if (strAR.Length > 0)
                {
                    strAR = MyFunctions.CommandAnswerClearing(strAR, ref bFound);
                    if (bFound)
                    {
                        string[] spliteStr = strAR.Trim().Split(' ');
                        if (spliteStr.Length == 1)
                        {
                            cbMeasurementModes.Items.Add(MEASUREMENTS_STRING[Convert.ToInt32(spliteStr[0]) - 2] + " " + spliteStr[0]);
                        }
                        else
                        {
                            for (int i = 1; i < spliteStr.Length; i++)
                            {
                                if (Convert.ToInt32(spliteStr[i]) > 2)
                                {
                                    cbMeasurementModes.Items.Add(MEASUREMENTS_STRING[Convert.ToInt32(spliteStr[i]) - 2] + " " + spliteStr[i]);
                                }
                            }
                        }
                        if ((spliteStr.Length == 1) && (cbMeasurementModes.Items.Count > 0))
                        {
                            cbMeasurementModes.SelectedIndex = 0;
                        }
                        else if ((cbMeasurementModes.Items.Count > 0))
                        {
                            for (int i = 1; i < spliteStr.Length; i++)
                            {
                                if (spliteStr[0] == spliteStr[i])
                                {
                                    cbMeasurementModes.SelectedIndex = cbMeasurementModes.Items.IndexOf(MEASUREMENTS_STRING[Convert.ToInt32(spliteStr[i]) - 2] + " " + spliteStr[i]);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString(), " updateMeasurement function error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private string getLast(string strLine, char split)
        {
            string[] spliteStr = strLine.Split(split);
            return spliteStr[spliteStr.Length - 1];
        }
        /// <summary>
        /// paramNo is 1-based; returns "" when the line has fewer fields.
        /// </summary>
        private string getpart(string strLine, int paramNo, char split)
        {
            string[] spliteStr = strLine.Split(split);
            if (spliteStr.Length < paramNo)
            {
                return "";
            }
            return spliteStr[paramNo - 1];
        }
        /// <summary>
        /// Label shows the last field of the II reply as the model and the second field as the
        /// serial number.
        /// </summary>
        void updateDevice()
        {
            bool bFound = false;
            string strII = SendAndWaitCommand("II");
            if (strII.Length > 0)
            {
                strII = MyFunctions.CommandAnswerClearing(strII, ref bFound);
                if (bFound)
                {
                    lblDevice.Text = "Device: " + getLast(strII, ' ') + "   s/n " + getpart(strII, 2, ' ');
                }
            }

        }
        /// <summary>
        /// Label shows the third field of the HI reply as the model and the second field as the
        /// serial number.
        /// </summary>
        void updateSensor()
        {
            bool bFound = false;
            string strHI = SendAndWaitCommand("HI");
            if (strHI.Length > 0)
            {
                strHI = MyFunctions.CommandAnswerClearing(strHI, ref bFound);
                if (bFound)
                {
                    lblSensor.Text = "Sensor: " + getpart(strHI, 3, ' ') + "   s/n " + getpart(strHI, 2, ' ');
                }
            }

        }
        private void clearSensorData()
        {
            clearComboBox(ref cbMeasurementModes);
            clearComboBox(ref cbRanges);
            clearComboBox(ref cbWaveLength);
            lblSensor.Text = "Sensor";
            lblDevice.Text = "Device";
            lblMin.Text = "Min";
            lblMax.Text = "Max";
        }
        /// <summary>
        /// Runs only when HI answers with '*'. The 300 ms pauses separate the MM, AR and AW
        /// queries.
        /// </summary>
        private void updateData()
        {
            StarSoptMeasuring(false);
            cbRepeat.Checked = false;
            msDelay(500);
            timerMeas.Enabled = false;
            if (SendAndWaitCommand("HI").Contains('*'))
            {
                clearSensorData();
                updateDevice();
                updateSensor();
                updateMeasurement();
                msDelay(300);
                updateRanges();
                msDelay(300);
                FillWaveLength();
            }
            cbRepeat.Checked = false;
        }
        private bool checkPort()
        {
            if (!ComPort.IsOpen)
            {
                COMM_Terminal_Add("ComPort Is Closed ! or Occupied by other", ADD_TO_MON_TYPE.GUIDE);
                return false;
            }
            return true;
        }
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            if ((rbRS232.Checked) && (!checkPort()))
            {
                return;
            }
            updateData();
            cbRepeat.Checked = false;
        }
        /// <summary>
        /// Collapses runs of spaces and trims, e.g. "A   B " becomes "A B"; null is returned as is.
        /// </summary>
        public static string SetOneSpacebetweenParam(string str)
        {
            if (str == null)
            {
                return str;
            }
            int oldLength;
            do
            {
                oldLength = str.Length;
                str = str.Replace("  ", " ");
            } while (oldLength != str.Length);
            str = str.Trim();
            return str;
        }
        private void cbMeasurementModes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbMeasurementModes.Text.Length == 0)
            {
                return;
            }
            string[] str = cbMeasurementModes.Text.Split(' ');
            COMM_Terminal_Add(">>" + str[str.Length - 1], ADD_TO_MON_TYPE.GUIDE);
            SendAndWaitCommand("MM " + str[str.Length - 1]);
        }
        private void cbRanges_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbRanges.Text.Length == 0)
            {
                return;
            }
            string[] str = cbRanges.Text.Split(' ');

            SendAndWaitCommand("WN " + str[str.Length - 1]);
        }
        /// <summary>
        /// The timer is stopped around the blocking query so a tick from inside its DoEvents loop
        /// cannot start a second query. A command shorter than 2 characters ends repeating.
        /// </summary>
        private void timerMeas_Tick(object sender, EventArgs e)
        {
            bool bFound = false;

            if ((rbRS232.Checked) && (!ComPort.IsOpen))
            {
                return;
            }
            if (txtMeasurementCommand.Text.Length > 1)
            {
                timerMeas.Enabled = false;
                string str = MyFunctions.CommandAnswerClearing(SendAndWaitCommand(txtMeasurementCommand.Text), ref bFound);
                if (str.Length > 0)
                {
                    lblMeasurement.Text = MyFunctions.ConvertToMeasurementValue(str, sUnits);
                    Application.DoEvents();

                }
                timerMeas.Enabled = true;
            }
            else
            {
                cbRepeat.Checked = false;
            }
        }
        /// <summary>
        /// Waits by spinning Application.DoEvents until timerDelay ticks. Timers and clicks run
        /// inside the wait, so any handler can re-enter the code that is waiting. delayEnd is
        /// static and shared, so a nested msDelay ending also ends the outer wait.
        /// </summary>
        public void msDelay(int msDelayTime)
        {
            // Zero or negative returns at once; "@REMARK" relies on msDelay(0) doing nothing.
            if (msDelayTime <= 0)
            {
                return;
            }
            delayEnd = false;
            timerDelay.Interval = msDelayTime;
            timerDelay.Enabled = true;
            timerDelay.Start();
            while (!delayEnd)
            {
                Application.DoEvents();
            }
            timerDelay.Stop();
        }
        private void timerDelay_Tick(object sender, EventArgs e)
        {
            delayEnd = true;
            timerDelay.Enabled = false;
        }
        /// <summary>
        /// While measuring, terminal output is suppressed so readings appear only in lblMeasurement
        /// and in the log file.
        /// </summary>
        private void StarSoptMeasuring(bool bStart)
        {
            if (bStart)
            {
                stopTerminalLog = true;
                timerMeas.Enabled = true;
                cbRepeat.Checked = true;
            }
            else
            {
                stopTerminalLog = false;
                timerMeas.Enabled = false;
                cbRepeat.Checked = false;
            }
        }
        /// <summary>
        /// The cleared SI reply becomes the unit string passed to the value formatter.
        /// </summary>
        private void updateUnits()
        {
            string strReceive = SendAndWaitCommand("SI");
            bool bFound = false;
            strReceive = MyFunctions.CommandAnswerClearing(strReceive, ref bFound);
            if (bFound)
            {
                sUnits = strReceive;
            }
        }
        /// <summary>
        /// Lays out the form with a 400 x 400 minimum. pnlMeasurement grows when pnlRepeat is
        /// visible and the terminal sits below it, so every visibility change of pnlRepeat needs a
        /// call here.
        /// </summary>
        private void resize()
        {

            if (this.Width < 400)
            {
                this.Width = 400;
            }
            if (this.Height < 400)
            {
                this.Height = 400;
            }
            pnlMeasurement.Width = this.Width - 30 - panel1.Width;
            panel8.Left = 5;
            richTxtTerminal.Left = 5;
            panel1.Left = 5;
            btnSend.Left = 5;
            textCommand.Left = btnSend.Left + btnSend.Width + 5;
            pnlRepeat.Left = 5;
            cbRepeatTextCmd.Left = textCommand.Left;
            textCommand.Width = pnlMeasurement.Width - textCommand.Left - 5;
            pnlRepeat.Width = pnlMeasurement.Width - 10;
            panel8.Width = pnlRepeat.Width;
            richTxtTerminal.Width = panel1.Width + pnlMeasurement.Width;
            comboSpecialWords.Left = pnlMeasurement.Left + textCommand.Left;
            comboSpecialWords.Width = textCommand.Width;
            if (pnlRepeat.Visible)
            {
                pnlMeasurement.Height = panel1.Height + 5 + pnlRepeat.Height;
            }
            else
            {
                pnlMeasurement.Height = panel1.Height;
            }

            richTxtTerminal.Top = pnlMeasurement.Top + pnlMeasurement.Height + 5;
            richTxtTerminal.Height = this.Height - richTxtTerminal.Top - 45;
        }
        private void frmMain_Resize(object sender, EventArgs e)
        {
            resize();

        }
        /// <summary>
        /// WaveLength indices are 1-based and the combo is 0-based. Setting SelectedIndex fires
        /// cbWaveLength_SelectedIndexChanged, which sends "WI &lt;n&gt;". On an invalid AW reply,
        /// WaveLength becomes null and the combo shows "Error".
        /// </summary>
        private void FillWaveLength()
        {
            cbWaveLength.Items.Clear();
            WaveLength = new cMivelinWaveLength();
            string strAW = SendAndWaitCommand("AW");
            if (strAW.Contains('?'))
            {
                return;
            }
            WaveLength.UpdateParam(strAW);
            if (WaveLength.Valid)
            {
                if (WaveLength.Type == "DISCRETE")
                {
                    lblMin.Visible = false;
                }
                else
                {
                    lblMin.Visible = true;
                    lblMin.Text = "CONTINUOUS  WL\nMin: " + WaveLength.MinWL.ToString() + "\nMax: " + WaveLength.MaxWL.ToString();
                    Application.DoEvents();
                }
            }
            else
            {
                WaveLength = null;
                cbWaveLength.Text = "Error";
                return;
            }

            for (UInt16 i = 1; i <= WaveLength.MaxIndex; i++)
            {
                cbWaveLength.Items.Add(WaveLength.ParamByIndex(i));
            }
            cbWaveLength.SelectedIndex = WaveLength.Index - 1;
        }
        /// <summary>
        /// The "NONE" item opens txtWL over the combo to define a value for that slot; any other
        /// item selects it on the device.
        /// </summary>
        private void cbWaveLength_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWaveLength.Text.ToUpper() == "NONE")
            {
                txtWL.Width = cbWaveLength.Width;
                txtWL.Text = "";
                txtWL.Visible = true;
                txtWL.Focus();
            }
            else
            {
                WaveLength.Index = (Int16)(cbWaveLength.SelectedIndex + 1);
                SendAndWaitCommand("WI " + WaveLength.Index.ToString());
            }
        }
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            richTxtTerminal.SelectAll();
            richTxtTerminal.Copy();
            richTxtTerminal.ScrollToCaret();
        }
        private void saveTerminalLog()
        {
            try
            {
                SaveFileDialog save = new SaveFileDialog();
                save.Title = "Save Terminal Into File";
                save.Filter = "RTF (Colored) File (*.RTF)|*.rtf|Text File(*.txt)|*.txt ";
                save.FilterIndex = 1;
                ProfileWindow winP = new ProfileWindow("TERMINAL_LOG");
                save.FileName = winP.LastPath;
                save.RestoreDirectory = true;
                if (save.ShowDialog() == DialogResult.OK)
                {
                    string path = save.FileName;
                    if (path == "")
                    { return; }
                    try
                    {
                        winP.LastPath = save.FileName;

                        if (save.FilterIndex == 1)
                        {
                            richTxtTerminal.SaveFile(path, RichTextBoxStreamType.RichText);
                        }
                        else
                        {
                            richTxtTerminal.SaveFile(path, RichTextBoxStreamType.PlainText);
                        }

                        MessageBox.Show("File \"" + path + "\" has been saved");
                    }
                    catch (Exception)
                    {

                    }

                }

            }
            catch (Exception)
            {

            }
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            saveTerminalLog();

        }
        /// <summary>
        /// Each line is either "command" or "command,expected". Only the first comma splits; the
        /// reply must contain the trimmed expected text to print PASSED. For example, "II,*" passes
        /// on any reply with '*'. '\r' is removed so CRLF text works, and empty lines are skipped.
        /// </summary>
        private void runScriptCommand(string[] sCmd)
        {
            if (sCmd.Length == 0)
            {
                COMM_Terminal_Add("Problem with text", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            StarSoptMeasuring(false);
            for (int j = 0; j < sCmd.Length; j++)
            {
                string sExpected = "";
                string sCommand = "";
                string str = sCmd[j];
                str = str.Replace("\r", null);
                if (str.Length > 0)
                {
                    string[] arrStr = str.Split(',');
                    if (arrStr.Length > 1)
                    {
                        sCommand = arrStr[0];
                        sExpected = arrStr[1];
                        if (SendAndWaitCommand(sCommand).Contains(sExpected.Trim()))
                        {
                            COMM_Terminal_Add("PASSED", ADD_TO_MON_TYPE.PASSED);
                        }
                        else
                        {
                            COMM_Terminal_Add(" >>>>>> FAILED (\"" + sExpected.Trim() + "\" Expected. <<<<<<", ADD_TO_MON_TYPE.FAILED);
                        }
                    }
                    else
                    {
                        SendAndWaitCommand(str);

                    }
                }

            }

        }

        private void PastCommandsList()
        {
            string a = Clipboard.GetText();
            if (a.Length == 0)
            {
                COMM_Terminal_Add("Empty text", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            string[] B = a.Split('\n');
            runScriptCommand(B);
            return;

        }
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            PastCommandsList();

        }

        /// <summary>
        /// The first line must contain "[CMS-COMMANDS]" in any case and is not run; the rest goes
        /// to runScriptCommand.
        /// </summary>
        private void OpenAndRunCommandsFile(string fileName)
        {
            try
            {
                RichTextBox objectRTF = new RichTextBox();
                objectRTF.LoadFile(fileName, RichTextBoxStreamType.PlainText);

                string a = objectRTF.Text;
                if (a.Length == 0)
                {
                    COMM_Terminal_Add("Empty text", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                string[] fileLines = a.Split('\n');
                if (fileLines.Length == 0)
                {
                    COMM_Terminal_Add(fileName + " is empty", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                if (!fileLines[0].ToUpper().Contains("[CMS-COMMANDS]"))
                {
                    COMM_Terminal_Add("First Line has to  include the \"[CMS-COMMANDS]\" String", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                string[] sCmd = new string[fileLines.Length - 1];
                Array.Copy(fileLines, 1, sCmd, 0, fileLines.Length - 1);
                COMM_Terminal_Add(" ============   File \"" + fileName + "\" is started ============", ADD_TO_MON_TYPE.GUIDE);
                runScriptCommand(sCmd);
                COMM_Terminal_Add(" ============   File \"" + fileName + "\" is ended ============", ADD_TO_MON_TYPE.GUIDE);
            }
            catch
            {
                COMM_Terminal_Add("The file " + fileName + "  is not suitable for the software", ADD_TO_MON_TYPE.GUIDE);
            }
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openDlg = new OpenFileDialog();
                openDlg.Title = "Open Commands Button Into File";
                openDlg.Filter = "Commands File (*.CMS)|*.CMS|All File Type(*.*)|*.*";
                ProfileWindow winP = new ProfileWindow("COMMANDS_FILE");
                cFileDetails cFD = new cFileDetails(winP.LastPath);
                openDlg.FileName = winP.LastPath;

                openDlg.InitialDirectory = cFD.PathOnly;
                openDlg.RestoreDirectory = true;
                if (openDlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        OpenAndRunCommandsFile(openDlg.FileName);
                        winP.LastPath = openDlg.FileName;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("buttonOpen_Click error: " + exc.ToString());
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void clr_real_mem()
        {
            try
            {
                for (UInt32 i = 0; i < 1024; i++)
                {
                    REAL_MEM[i] = 0;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Reads Size words of sensor memory with "RB &lt;address in hex&gt; &lt;size in
        /// decimal&gt;", e.g. address 16, size 8 gives "RB 10 8". The reply split on spaces must
        /// have exactly Size + 2 fields. Words are taken from the third field on, each as hex.
        /// Returns Size on success and 0 otherwise. A reply with '?' goes to the catch.
        /// </summary>
        private UInt32 Read_Real_Memory(UInt32 Addr, UInt32 Size, out ushort[] mem)
        {

            // mem refers to the shared REAL_MEM array, not a copy, so the caller must use it
            // before the next read overwrites it.
            mem = REAL_MEM;
            try
            {
                // Cleared first so a failed or short read leaves zeros rather than the previous
                // chunk.
                clr_real_mem();
                string str_answer = SendAndWaitCommand("RB " + Addr.ToString("X") + " " + Size.ToString()).Replace("\r", null);

                if (str_answer.Contains('?'))
                {
                    throw new ArgumentNullException();
                }
                string[] strArr = str_answer.Split(' ');
                if (strArr.Length != (Size + 2))
                {
                    return 0;
                }
                for (UInt32 i = 0; i < Size; i++)
                {
                    REAL_MEM[i] = Convert.ToUInt16(strArr[i + 2].Trim(), 16);
                }
                return Size;
            }
            catch
            {
                COMM_Terminal_Add("\"Read_Real_Memory\" catch", ADD_TO_MON_TYPE.GUIDE);
                return 0;
            }

        }
        /// <summary>
        /// Same framing as Read_Real_Memory, but it uses RA to read device memory instead of sensor
        /// memory.
        /// </summary>
        private UInt32 Read_Real_DeviceMemory(UInt32 Addr, UInt32 Size, out ushort[] mem)
        {
            mem = REAL_MEM;
            try
            {
                clr_real_mem();
                string str_answer = SendAndWaitCommand("RA " + Addr.ToString("X") + " " + Size.ToString()).Replace("\r", null);
                if (str_answer.Contains('?'))
                {
                    throw new ArgumentNullException();
                }
                string[] strArr = str_answer.Split(' ');
                if (strArr.Length != (Size + 2))
                {
                    return 0;
                }
                for (UInt32 i = 0; i < Size; i++)
                {
                    REAL_MEM[i] = Convert.ToUInt16(strArr[i + 2].Trim(), 16);
                }
                return Size;
            }
            catch
            {
                COMM_Terminal_Add("\"Read_Real_Memory\" catch", ADD_TO_MON_TYPE.GUIDE);
                return 0;
            }

        }
        /// <summary>
        /// Fills BYTE_MEMORY with WordSize words read 8 at a time, low byte first. For example,
        /// word 0x1234 at address 5 lands in bytes 10 = 0x34 and 11 = 0x12. Callers pass 256 or
        /// 1024, both multiples of READ_SIZE, so each chunk fits. Any short chunk stops the read
        /// and returns false, leaving BYTE_MEMORY partly filled.
        /// </summary>
        private bool Read_memory(UInt32 WordSize)
        {
            const UInt16 READ_SIZE = 8;
            ushort[] mem;
            try
            {

                BYTE_MEMORY = null;
                BYTE_MEMORY = new byte[WordSize * 2];
                toolStripProgressBar1.Minimum = 0;
                toolStripProgressBar1.Maximum = (int)WordSize;
                toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
                toolStripProgressBar1.Visible = true;
                // The address is a word index, and the progress bar counts words.
                for (UInt32 address = 0; address < WordSize;)
                {
                    UInt32 Size = Read_Real_Memory(address, READ_SIZE, out mem);
                    if (Size != READ_SIZE)
                    {
                        COMM_Terminal_Add("size != READ_SIZE size=" + Size.ToString(), ADD_TO_MON_TYPE.GUIDE);
                        return false;
                    }
                    for (UInt32 i = 0; i < Size; i++)
                    {
                        BYTE_MEMORY[(address + i) * 2 + 1] = (byte)((mem[i] >> 8) & 0xff);
                        BYTE_MEMORY[(address + i) * 2] = (byte)((mem[i] >> 0) & 0xff);
                    }
                    if (address <= toolStripProgressBar1.Maximum)
                    {
                        toolStripProgressBar1.Value = (int)address;
                    }
                    Application.DoEvents();
                    address += READ_SIZE;
                }
                toolStripProgressBar1.Visible = false;
                Application.DoEvents();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in Read_memory function\n" + e.ToString(), "Write_memory Function", MessageBoxButtons.OK, MessageBoxIcon.Error);
                toolStripProgressBar1.Visible = false;
                return false;
            }
        }
        /// <summary>
        /// Device-memory twin of Read_memory; same layout, chunking and failure rules.
        /// </summary>
        private bool Read_DeviceMemory(UInt32 WordSize)
        {
            const UInt16 READ_SIZE = 8;
            ushort[] mem;
            try
            {

                BYTE_MEMORY = null;
                BYTE_MEMORY = new byte[WordSize * 2];
                toolStripProgressBar1.Minimum = 0;
                toolStripProgressBar1.Maximum = (int)WordSize;
                toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
                toolStripProgressBar1.Visible = true;
                for (UInt32 address = 0; address < WordSize;)
                {
                    UInt32 Size = Read_Real_DeviceMemory(address, READ_SIZE, out mem);
                    if (Size != READ_SIZE)
                    {
                        COMM_Terminal_Add("size != READ_SIZE size=" + Size.ToString(), ADD_TO_MON_TYPE.GUIDE);
                        return false;
                    }
                    for (UInt32 i = 0; i < Size; i++)
                    {
                        BYTE_MEMORY[(address + i) * 2 + 1] = (byte)((mem[i] >> 8) & 0xff);
                        BYTE_MEMORY[(address + i) * 2] = (byte)((mem[i] >> 0) & 0xff);
                    }
                    if (address <= toolStripProgressBar1.Maximum)
                    {
                        toolStripProgressBar1.Value = (int)address;
                    }
                    Application.DoEvents();
                    address += READ_SIZE;
                }
                toolStripProgressBar1.Visible = false;
                Application.DoEvents();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in Read_memory function\n" + e.ToString(), "Write_memory Function", MessageBoxButtons.OK, MessageBoxIcon.Error);
                toolStripProgressBar1.Visible = false;
                return false;
            }
        }
        private void toolStripClearTerminalText_Click(object sender, EventArgs e)
        {
            richTxtTerminal.SelectAll();
            richTxtTerminal.SelectedText = "";
        }

        private void toolStripReadSensorEEprom_Click(object sender, EventArgs e)
        {
            // The memory dump is allowed only with the "$" prefix and a non-empty line ending
            // configured.
            if ((sAppendStart != "$") || (sAppendEnd.Length == 0))
            {
                MessageBox.Show("For this function it is required that the \"Append \"$\" before command\" checked box is selected and Append has to be \"CR LF\" in the setting form", "Wrong settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            StarSoptMeasuring(false);
            // Hides the many RB replies from the terminal; Log.txt still receives them.
            stopTerminalLog = true;
            if (SendAndWaitCommand("HI").ToUpper().Contains("NOHEAD"))
            {
                stopTerminalLog = false;
                COMM_Terminal_Add("No Sensor", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            UInt32 WordSize;
            // Size probe: "RB 100 8" reads at 0x100 = 256, the first word past a 256-word memory.
            // A '*' answer means 1024 words are present.
            WordSize = 256;
            if (SendAndWaitCommand("RB 100 8").Contains('*'))
            {
                WordSize = 1024;
            }
            if (Read_memory(WordSize))
            {
                saveFile();
            }
            stopTerminalLog = false;
        }

        /// <summary>
        /// Writes BYTE_MEMORY raw, 2 bytes per word (2048 bytes for 1024 words). FileMode.Create
        /// replaces an existing file.
        /// </summary>
        private void saveFile()
        {
            try
            {
                if (BYTE_MEMORY == null)
                {
                    MessageBox.Show("Empty Memory", "saveFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SaveFileDialog betasave = new SaveFileDialog();
                ProfileWindow winP = new ProfileWindow("Memory");
                cFileDetails cFD = new cFileDetails(winP.LastPath);
                betasave.InitialDirectory = cFD.PathOnly;
                betasave.FileName = winP.LastPath;
                betasave.Filter = "Bin Files (*.bin)|*.bin|All Files (*.*)|*.*";
                if (betasave.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string FileName = betasave.FileName;
                    winP.LastPath = betasave.FileName;
                    System.IO.FileStream fs = new System.IO.FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Write);
                    fs.Write(BYTE_MEMORY, 0, (int)BYTE_MEMORY.Length);
                    fs.Close();
                    MessageBox.Show("Saved", "saveFile", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch
            {
            }
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            richTxtTerminal.SelectAll();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            richTxtTerminal.Copy();
        }

        private void TSM_Copy_Click(object sender, EventArgs e)
        {
            richTxtTerminal.SelectAll();
            richTxtTerminal.Copy();
            richTxtTerminal.ScrollToCaret();
        }

        private void TSM_Past_Click(object sender, EventArgs e)
        {
            richTxtTerminal.Paste();
        }

        private void TSM_Clear_Click(object sender, EventArgs e)
        {
            richTxtTerminal.SelectAll();
            richTxtTerminal.SelectedText = "";
        }

        private void TSM_Save_Click(object sender, EventArgs e)
        {
            saveTerminalLog();
        }

        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FontDialog FD = new FontDialog();
            FD.Font = richTxtTerminal.Font;
            if (FD.ShowDialog() == DialogResult.OK)
            {
                richTxtTerminal.Font = FD.Font;
            }
        }

        private void pastToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            PastCommandsList();
        }

        private void pastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PastCommandsList();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            textCommand.Text = "";
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.textCommand.SelectedText);
        }

        /// <summary>
        /// Each SelectedIndex assignment fires the change handler, which sends "WI &lt;n&gt;", so
        /// the search itself switches the device. Returns currentIndex when no other slot has a
        /// value.
        /// </summary>
        private int selectOtherWLIndex(int currentIndex)
        {
            for (int i = 0; i < cbWaveLength.Items.Count; i++)
            {
                if (i != currentIndex)
                {
                    cbWaveLength.SelectedIndex = i;
                    if ((cbWaveLength.Text.Length > 0) && (cbWaveLength.Text != "NONE"))
                    {
                        return i;
                    }
                }
            }
            return currentIndex;

        }
        /// <summary>
        /// Enter on a continuous-wavelength device: empty text asks to clear the current slot.
        /// Before WE clears it, the device is moved to another valid slot, and the last valid slot
        /// cannot be cleared. A number in MinWL to MaxWL is sent with WL.
        /// </summary>
        private void cbWaveLength_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                if ((WaveLength == null) || (WaveLength.Type != "CONTINUOUS"))
                {
                    return;
                }
                if (cbWaveLength.Text.Length == 0)
                {
                    if (MessageBox.Show("Are You sure you want to change this index to \"NONE\"", "Delete Index", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        int curInd = WaveLength.Index - 1;
                        int otherInd = selectOtherWLIndex(curInd);
                        if (curInd == otherInd)
                        {
                            //Cant delete the last valid wavelength
                            MessageBox.Show("You can't delete the last valid waveLength");
                            FillWaveLength();
                            return;
                        }
                        else
                        {
                            SendCommand("WI " + (otherInd + 1).ToString());
                            SendCommand("WE " + (curInd + 1).ToString());
                            FillWaveLength();
                        }

                    }
                }
                UInt64 tempWL = MyFunctions.getNumber(cbWaveLength.Text);
                if (tempWL == 0)
                {
                    return;
                }
                if ((tempWL >= WaveLength.MinWL) && (tempWL <= WaveLength.MaxWL))
                {
                    SendCommand("WL " + tempWL.ToString());
                    FillWaveLength();
                }
                else
                {
                    MessageBox.Show("Please select wavelength value within the allowed range");
                }
                this.textCommand.Text = "";
                e.Handled = true;
            }

        }
        private void copyAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.textCommand.Text);

        }

        private void pastToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.textCommand.Text = Clipboard.GetText();

        }
        private void textCommand_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effect = DragDropEffects.Copy;
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                    for (int i = 0; i < files.Length; i++)
                    {
                        OpenAndRunCommandsFile(files[i]);
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch
            {
            }
        }
        private void textCommand_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseComPort();
        }

        private void TollStripMainManu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void toolStripbtnRefresh_Click(object sender, EventArgs e)
        {
            if (rbRS232.Checked)
            {
                RefreshDevices();
            }
            else
            {
                RefreshUSBDevices();
            }
        }

        /// <summary>
        /// Settings are reloaded from the ini file after the dialog closes.
        /// </summary>
        private void toolStripbtnSettings_Click(object sender, EventArgs e)
        {
            frmSettings frm = new frmSettings();

            frm.ShowDialog(this);
            frm.Close();
            RefreshDevices();
        }

     


        private void textCommand_KeyDown(object sender, KeyEventArgs e)
        {
           
            if (e.KeyCode == Keys.Up)
            {
                this.textCommand.Text = cmdHis.GetUp;
                e.Handled = true;
                
            }
            else if (e.KeyCode == Keys.Down)
            {
                this.textCommand.Text = cmdHis.GetDown;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.textCommand.Text = "";
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        private void textCommand_TextChanged(object sender, EventArgs e)
        {

        }

        private void eraseCommandsHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmdHis.Clean();
        }

        private void btn_Refresh_Click(object sender, EventArgs e)
        {
            RefreshUSBDevices();
        }
        /// <summary>
        /// The handle comes from the first space-separated field of the selected device. A null
        /// selection lands in the catch and gives NO_HANDEL. The last handle that resolved is kept
        /// in streamingHandle and reused when lookup fails.
        /// </summary>
        private int get_handle()
        {
            try
            {
                string text = cbDevices.SelectedItem.ToString();
                if (text == null)
                {
                    return NO_HANDEL;
                }
                string[] split = text.Split(' ');
                if (split.Length == 0)
                {
                    return NO_HANDEL;
                }
                int handle = MyUSBCom.getHandle(split[0]);
                if ((handle == NO_HANDEL) && (streamingHandle != NO_HANDEL))
                {
                    handle = streamingHandle;
                }
                if (handle == NO_HANDEL)
                {
                    return NO_HANDEL;
                }
                streamingHandle = handle;
                return handle;
            }
            catch
            {
                return NO_HANDEL;
            }

        }
        private void cbUSB_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbUSB.Checked)
                {
                    panelRS232.Visible = false;
                    if (ComPort.IsOpen)
                    {
                        ComPort.Close();
                    }
                    timerComPortReceived.Enabled = false;
                    panelUSB.Visible = true;
                }
                else
                {
                    panelRS232.Visible = true;
                    if (!ComPort.IsOpen)
                        ComPort.Open();
                    if (ComPort.IsOpen)
                    {
                        timerComPortReceived.Enabled = true;
                    }
                    panelUSB.Visible = false;
                }

            }
            catch
            {

            }

        }
        private void COMMSelect()
        {
            cbRepeat.Checked = false;

            if (rbUSB.Checked)
            {
                RefreshUSBDevices();
                panelRS232.Visible = false;
                panelRS232.Visible = false;

                panelUSB.Visible = true;
                panelUSB.Visible = true;
            }
            else
            {
                panelRS232.Visible = true;
                panelRS232.Visible = true;
                panelUSB.Visible = false;
                panelUSB.Visible = false;
            }

        }
        private void rbUSB_CheckedChanged(object sender, EventArgs e)
        {
            COMMSelect();
        }

        /// <summary>
        /// Streaming exists only on USB, so it is switched off and locked on RS232.
        /// </summary>
        private void rbRS232_CheckedChanged(object sender, EventArgs e)
        {
            COMMSelect();
            if (rbRS232.Checked)
            {
                RefreshDevices();
                cbContinousSend.Checked = false;
                cbContinousSend.Enabled = false;
            }
            else
            {
                cbContinousSend.Enabled = true;
            }
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            frmHelp frm = new frmHelp();

            frm.ShowDialog(this);
            frm.Close();
            RefreshDevices();
        }

        /// <summary>
        /// Both cbRepeat and cbRepeatTextCmd are wired here, so ticking either starts the timerMeas
        /// loop and ticks cbRepeat. The streaming command is saved only when it has at least 2
        /// characters.
        /// </summary>
        private void cbRepeat_CheckedChanged(object sender, EventArgs e)
        {
            if ((rbRS232.Checked) && (!ComPort.IsOpen))
            {
                return;
            }
            if (cbRepeat.Checked)
            {
                updateUnits();

                if (txtMeasurementCommand.Text.Length >= 2)
                {
                    MyFunctions.iniSave("STREAMING", "COMMAND", txtMeasurementCommand.Text);
                }
                StarSoptMeasuring(true);
            }
            else
            {
                StarSoptMeasuring(false);
            }
        }

        /// <summary>
        /// Esc drops the edit and reloads the list. Enter stores an in-range value in the selected
        /// slot with WD, then selects that slot with WI.
        /// </summary>
        private void txtWL_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27) // Esc
            {
                txtWL.Visible = false;
                FillWaveLength();
            }
            if (e.KeyChar == 13) // Enter
            {
                if (WaveLength.Type == "CONTINUOUS")
                {
                    UInt64 tempWL = MyFunctions.getNumber(txtWL.Text);
                    if ((tempWL >= WaveLength.MinWL) && (tempWL <= WaveLength.MaxWL))
                    {
                        SendCommand("WD " + (cbWaveLength.SelectedIndex + 1).ToString() + " " + tempWL.ToString());
                        SendCommand("WI " + (cbWaveLength.SelectedIndex + 1).ToString());
                        FillWaveLength();
                    }
                    else
                    {
                        MessageBox.Show("Please select wavelength value within the allowed range");
                        FillWaveLength();
                    }
                }

                txtWL.Visible = false;
                e.Handled = true;
            }
        }

        private string OpenUpgradeFile()
        {
            string newFullFileName = null;
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Title = "Open Upgrade File";
            openDlg.Filter = "Upgrade File (*.Bin)|*.bin|All File Type(*.*)|*.*";
            ProfileWindow winP = new ProfileWindow("UPGRADE_FILE");
            cFileDetails cFD = new cFileDetails(winP.LastPath);

            openDlg.FileName = winP.LastPath;

            openDlg.InitialDirectory = cFD.PathOnly;
            openDlg.RestoreDirectory = true;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    newFullFileName = openDlg.FileName;
                    winP.LastPath = openDlg.FileName;
                    return newFullFileName;
                }
                catch (Exception exc)
                {
                    MessageBox.Show("buttonOpen_Click error: " + exc.ToString());
                    return newFullFileName;

                }
            }
            else
            {
                return newFullFileName;
            }
        }
        private string receive()
        {
            if (rbRS232.Checked)
            {
                return RS232Receive();
            }
            int handle = get_handle();
            if (handle == NO_HANDEL)
            {
                return "No Handle";
            }
            return  MyUSBCom.OnlyReceiveCmd(handle);
        }
        /// <summary>
        /// Polls every 10 ms, mSecDelay / 10 times (1000 gives 100 polls; UInt16 caps the wait near
        /// 65 s). RS232 succeeds on waitStr with '\n' or '\r', or on '?' with '\n'. USB needs
        /// waitStr and '\n', with no '?' shortcut.
        /// </summary>
        private string WaitReceiveTo(string waitStr, UInt16 mSecDelay)
        {
            string tempStr = "";
            for (int i = 0; i < (mSecDelay / 10); i++)
            {
                if (rbRS232.Checked)
                {
                    // sReceving is not cleared here, so each pass appends the whole buffer again.
                    // Callers only test the result with Contains.
                    tempStr += sReceving;
                    if ((tempStr.Contains(waitStr) && tempStr.Contains('\n')) || (tempStr.Contains(waitStr) && tempStr.Contains('\r')) || (tempStr.Contains('?') && tempStr.Contains('\n')))
                    {
                        msDelay(10);
                        return tempStr;
                    }

                }
                else
                {
                    int handle = get_handle();
                    if (handle == NO_HANDEL)
                    {
                        return "No Handle";
                    }
                    tempStr += MyUSBCom.OnlyReceiveCmd(handle);
                    if (tempStr.Contains(waitStr) && tempStr.Contains('\n'))
                    {
                        return tempStr;
                    }
                }
                msDelay(10);
            }
            return tempStr;
          }
        /// <summary>
        /// With the default false the loop body runs once, since bDone is set at its end. Only
        /// bWithoutDelay = true polls up to 80 times without sleeping. sReceving is cleared only on
        /// success.
        /// </summary>
        private string RS232Receive(bool bWithoutDelay = false)
        {
            string tempStr = "";
            bool bDone = false;
            int counterDelayTimer = 0;

            while (!bDone)
            {
                tempStr += sReceving;
                
                if ((tempStr.Contains('\n')) && (tempStr.Length > 2))
                {
                    Application.DoEvents();
                    msDelay(20);
                    Application.DoEvents();
                    sReceving = "";
                    return tempStr;
                }
                Application.DoEvents();
                if (!bWithoutDelay)
                {
                    msDelay(10);
                }
                Application.DoEvents();
                counterDelayTimer++;
                if (counterDelayTimer >= 80)
                {
                    bDone = true;
                }
                if (!bWithoutDelay)
                {
                    bDone = true;
                }
            }
            return tempStr;

        }
    
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            btnUpgradeApplications(true);
        }

        /// <summary>
        /// Flashes a .bin image into the instrument. When bProgramApplication is true it writes the
        /// application window, otherwise the boot window. The steps are: ping with HP, read II,
        /// pick the address window and block size from the MCU tag in that reply, require the file
        /// length to equal the window, switch the device over (DL 777 or JA), ping again, check
        /// with BC and erase if needed, set the start address with FA, send the blocks, then DL 777
        /// (boot only) and RS 8. Every failed step writes a GUIDE line and returns. Nothing already
        /// written is undone.
        /// </summary>
        private void btnUpgradeApplications(bool bProgramApplication)
        {
            UInt32 L_468_MDN_Application_Address_Low;
            UInt32 L_468_MDN_Application_Address_High;
            UInt32 WriteBufferSize;
            UInt32 PageSize;
            string strMCU = "";
            string P_reg;
            byte[] b;
            string newFullFileName = OpenUpgradeFile();
            string answer = ".";
            bool bAddressUpdate = false;
            sReceving = "";
            if (newFullFileName == null)
            {
                MessageBox.Show("Error Open File");
                return;
            }
            if (!File.Exists(newFullFileName))
            {
                MessageBox.Show("File Not Exist");
                return;
            }
            // HP is sent twice and only the second answer counts. On RS232, SendCommand returns ""
            // right after writing, so the real answer is collected by WaitReceiveTo below.
            answer = SendCommand("HP");
            answer = SendCommand("HP");
            if (rbRS232.Checked)
            {
                // An empty wait string is contained in any text, so this returns as soon as any
                // line ending (or '?' plus newline) has arrived.
                answer = WaitReceiveTo("", 1000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$HP Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            answer = SendCommand("II");
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("", 1000);
            }
            // ILX route: the II reply of the connected device must contain "938-R". The II of the
            // attached unit is then asked with the XZ$ prefix, and that second reply is what
            // selects the MCU branch below.
            if (bIsILX_Sensor)
            {
                if (!answer.Contains("938-R"))
                {
                    COMM_Terminal_Add("This type of sensor is only loaded through the x938-R device:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                answer = SendCommand("XZ$" + "II");
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("", 1000);
                }
            }
            string PROGRAM_COMMAND;
            // The MCU is chosen by the first tag found in the II reply, so the order of these
            // tests decides the match when a reply could contain more than one tag.
            if (answer.Contains("JNRS"))
            {
                strMCU = "JNRS";
                if (bProgramApplication)
                {
                    // A block is WriteBufferSize * PageSize bytes. Here that is 32 * 4 = 128.
                    // IPMC, IPMR and ILX application blocks are 64 * 2 = 128, and the ILX boot
                    // block is 8 * 2 = 16.
                    L_468_MDN_Application_Address_Low = 0xa000;
                    L_468_MDN_Application_Address_High = 0x40000;
                    WriteBufferSize = 32;
                    PageSize = 4;
                    PROGRAM_COMMAND = "$WX ";
                }
                else
                {
                    L_468_MDN_Application_Address_Low = 0x800;
                    L_468_MDN_Application_Address_High = 0xa000;
                    WriteBufferSize = 32;
                    PageSize = 4;
                    PROGRAM_COMMAND = "$WX ";
                }

            }
            else if (answer.Contains("IPMC"))
            {
                strMCU = "IPMC";
                if (bProgramApplication)
                {
                    L_468_MDN_Application_Address_Low = 0xa000;
                    L_468_MDN_Application_Address_High = 0x40000;
                    WriteBufferSize = 64;
                    PageSize = 2;
                    PROGRAM_COMMAND = "$WX ";
                }
                else
                {
                    L_468_MDN_Application_Address_Low = 0x0;
                    L_468_MDN_Application_Address_High = 0xa000;
                    WriteBufferSize = 32;
                    PageSize = 4;
                    PROGRAM_COMMAND = "$WX ";
                }
            }
            else if (answer.Contains("IPMR"))
            {
                strMCU = "IPMR";
                if (bProgramApplication)
                {
                    L_468_MDN_Application_Address_Low = 0xa000;
                    L_468_MDN_Application_Address_High = 0x40000;
                    WriteBufferSize = 64;
                    PageSize = 2;
                    PROGRAM_COMMAND = "$WX ";
                }
                else
                {
                    L_468_MDN_Application_Address_Low = 0x0;
                    L_468_MDN_Application_Address_High = 0xa000;
                    WriteBufferSize = 32;
                    PageSize = 4;
                    PROGRAM_COMMAND = "$WX ";
                }
            }
            else if (answer.Contains("ILX"))
            {
                strMCU = "ILX";
                if (bProgramApplication)
                {
                    L_468_MDN_Application_Address_Low = 0xa000;
                    L_468_MDN_Application_Address_High = 0x40000;
                    WriteBufferSize = 64;
                    PageSize = 2;
                    PROGRAM_COMMAND = "$WF ";
                }
                else
                {
                    L_468_MDN_Application_Address_Low = 0x800;
                    L_468_MDN_Application_Address_High = 0xa000;
                    WriteBufferSize = 8;
                    PageSize = 2;
                    PROGRAM_COMMAND = "$WF ";
                }
            }
            else
            {
                COMM_Terminal_Add("Device not supported", ADD_TO_MON_TYPE.GUIDE);
                return;
            }

            FileStream fs = new FileStream(newFullFileName, FileMode.Open, FileAccess.Read);
            // The image must exactly fill the window. Application: 0x40000 - 0xA000 = 0x36000 =
            // 221184 bytes. Boot from 0x800: 0xA000 - 0x800 = 0x9800 = 38912 bytes. Boot from 0:
            // 40960 bytes.
            if (fs.Length != L_468_MDN_Application_Address_High - L_468_MDN_Application_Address_Low)
            {
                COMM_Terminal_Add("File size does not match specification: " + (L_468_MDN_Application_Address_High - L_468_MDN_Application_Address_Low).ToString(), ADD_TO_MON_TYPE.GUIDE);
                MessageBox.Show("File size does not match specification", "Wrong file size", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            b = new byte[(UInt32)fs.Length];
            fs.Read(b, 0, (int)fs.Length);
            // For the ILX route, FS 3 and DP 1 go out with the AZ$ prefix, and each must answer
            // with '*' before anything is erased.
            if (bIsILX_Sensor)
            {
                answer = SendCommand("AZ$" + "FS 3");
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 1000);
                }
                if (!answer.Contains('*'))
                {
                    COMM_Terminal_Add("FS 3 Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                answer = SendCommand("AZ$" + "DP 1");
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 1000);
                }
                if (!answer.Contains('*'))
                {
                    COMM_Terminal_Add("AZ$DP 1  Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }

            }

            msDelay(500);
            // The application path sends DL 777 and does not test its answer. The boot path sends
            // JA (with XZ$ on the ILX route) and must get '*' back.
            if (bProgramApplication)
            {
                if (!bIsILX_Sensor)
                {
                    SendCommand("DL 777");
                }
                else
                {
                    answer = SendCommand("XZ$DL 777");
                }
            }
            else
            {
                answer = SendCommand("JA", bIsILX_Sensor);
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 1000);
                }
                if (!answer.Contains('*'))
                {
                    COMM_Terminal_Add("Move to  Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
            }
            COMM_Terminal_Add("msDelay(2000)", ADD_TO_MON_TYPE.GUIDE);
            // A fixed 2 s pause after the switch-over, before the HP checks below.
            msDelay(2000);

            // Three HP pings: the first and third must answer '*', and the second answer is
            // overwritten unchecked.
            answer = SendCommand("HP", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$HP Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            answer = SendCommand("HP", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            answer = SendCommand("HP", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$HP Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            COMM_Terminal_Add("msDelay(2000)", ADD_TO_MON_TYPE.GUIDE);
            msDelay(2000);

            // Boot upgrade on every MCU except IPMC: MM 1 is sent. Only if it answers with '?' is
            // FS 0 sent, and FS 0 must then answer '*'.
            if ((!bProgramApplication) && (strMCU != "IPMC"))
            {
                answer = SendCommand("MM 1");
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 1000);
                }
                if (answer.Contains('?'))
                {
                    answer = SendCommand("FS 0");
                    if (rbRS232.Checked)
                    {
                        answer = WaitReceiveTo("*", 1000);
                    }
                    if (!answer.Contains('*'))
                    {
                        COMM_Terminal_Add("$MM Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                        return;
                    }
                }

            }
            // The erase (ES 789 for application, EB 789 for boot) runs only when BC does not
            // return "*OK" within 3000 ms. The erase itself gets 5000 ms to answer '*'.
            answer = SendCommand("BC", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*OK", 3000);
            }
            if (!answer.Contains("*OK"))
            {
                if (bProgramApplication)
                {
                    answer = SendCommand("ES 789", bIsILX_Sensor);
                }
                else
                {
                    answer = SendCommand("EB 789", bIsILX_Sensor);
                }
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 5000);
                }
                if (!answer.Contains('*'))
                {
                    COMM_Terminal_Add("Erase command Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }

            }
            COMM_Terminal_Add("msDelay(3000)", ADD_TO_MON_TYPE.GUIDE);
            // The pause runs whether or not the erase above ran. After it, BC is repeated and must
            // now return "*OK".
            msDelay(5000);
            answer = SendCommand("HP", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            answer = SendCommand("HP", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$HP Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            answer = SendCommand("BC", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*OK", 3000);
            }
            if (!answer.Contains("*OK"))
            {
                COMM_Terminal_Add("$BC Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }

            // FA takes the start address twice as 8 hex digits, e.g. 0xA000 gives "FA 0000A000
            // 0000A000".
            answer = SendCommand("FA " + L_468_MDN_Application_Address_Low.ToString("X8") + " " + L_468_MDN_Application_Address_Low.ToString("X8"), bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 3000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$FA Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            COMM_Terminal_Add(newFullFileName + " File Length =" + fs.Length.ToString(), ADD_TO_MON_TYPE.GUIDE);


            UInt32 address = L_468_MDN_Application_Address_Low;
            int count = 0;
            // First pass over the image: counts blocks that are not all 0xFF. The count only sets
            // the progress bar maximum. Each pair of file bytes is swapped into by_command from
            // offset 3, so file bytes b0 b1 become b1 b0.
            for (int i = 0; i < fs.Length / (WriteBufferSize * PageSize); i++)
            {
                // Three spare bytes at the front and three at the end, so checkEmptyBuffer with
                // start 3 tests exactly the payload: for a 128-byte block, length 134, indices 3
                // to 130.
                byte[] by_command = new byte[WriteBufferSize * PageSize + 6];
                for (int j = 0; j < (WriteBufferSize * PageSize); j = j + 2)
                {
                    by_command[3 + j] += b[i * WriteBufferSize * PageSize + j + 1];
                    by_command[3 + j + 1] += b[i * WriteBufferSize * PageSize + j];
                }
                if (!checkEmptyBuffer(ref by_command, 3))
                {
                    count++;
                }
            }
            toolStripProgressBar1.Visible = true;
            toolStripProgressBar1.Maximum = count;
            toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
            UInt32 cs;
            UInt32 size;
            UInt32 i1;
            string Add_Str = "";
            for (int i = 0; i < fs.Length / (WriteBufferSize * PageSize); i++)
            {
                // While this flag is set, COMM_Terminal_Add still writes each line to the log file
                // but draws nothing. Every exit from the loop below clears it again.
                bSaveTerminalInside = true;
                bool changeAddress = false;
                if (toolStripProgressBar1.Value < toolStripProgressBar1.Maximum)
                {
                    toolStripProgressBar1.Value++;
                }
                Application.DoEvents();
                // Block buffer: payload with swapped byte pairs, then 4 trailer bytes: checksum
                // high, checksum low, 0x00, 0x0A.
                byte[] by = new byte[WriteBufferSize * PageSize + 4];
                for (int j = 0; j < (WriteBufferSize * PageSize); j = j + 2)
                {
                    {
                        by[j] += b[i * WriteBufferSize * PageSize + j + 1];
                        by[j + 1] += b[i * WriteBufferSize * PageSize + j];
                    }
                }
                {
                    // A block counts as blank when every even-index byte of the swapped buffer is
                    // 0xFF; only the even positions are tested. Blank blocks are not sent. The
                    // address still advances and bAddressUpdate makes the next sent block start
                    // with a fresh FA.
                    changeAddress = true;
                    for (int j = 0; j < (WriteBufferSize * PageSize); j = j + 2)
                    {
                        if (by[j] != 0xff)
                        {
                            changeAddress = false;
                            break;
                        }
                    }
                }
                if (changeAddress)
                {
                    bAddressUpdate = true;
                    address = address + (WriteBufferSize * PageSize);
                    continue;
                }
                // Checksum of the payload only, stored high byte first right after it.
                cs = CalculateCS(ref by, 0, WriteBufferSize * PageSize);
                by[WriteBufferSize * PageSize] = (byte)(cs >> 8);
                by[WriteBufferSize * PageSize + 1] = (byte)(cs);
                by[WriteBufferSize * PageSize + 2] = 0x00;
                by[WriteBufferSize * PageSize + 3] = 0x0a;

                // Frame length = ASCII prefix + block + 4 trailer bytes. "XZ$WF" is 5 characters
                // and "$WX" is 3, e.g. 3 + 128 + 4 = 135 bytes.
                if (bIsILX_Sensor)
                {
                    size = (UInt32)(by.Length + 5);
                }
                else
                {
                    size = (UInt32)(by.Length + 3);
                }
                byte[] b_empty = new byte[size];
                i1 = 0;
                if (bIsILX_Sensor)
                {
                    b_empty[i1++] = (byte)('X');
                    b_empty[i1++] = (byte)'Z';
                    b_empty[i1++] = (byte)'$';
                    b_empty[i1++] = (byte)'W';
                    b_empty[i1++] = (byte)'F';


                    // Text form for the XZ$ route: each payload and trailer byte as two hex
                    // digits. For example, a 16-byte block plus 4 trailer bytes gives 40 hex
                    // characters after "XZ$WF".
                    Add_Str = "XZ$WF";
                    {
                        for (UInt32 j = i1; j < b_empty.Length; j++)
                        {
                            Add_Str += by[j - i1].ToString("X2");
                        }
                    }

                }
                else if (PROGRAM_COMMAND == "$WX ")
                {
                    b_empty[i1++] = (byte)('$');
                    b_empty[i1++] = (byte)'W';
                    b_empty[i1++] = (byte)'X';
                }
                else if (PROGRAM_COMMAND == "$WF")
                {
                    Add_Str = "WF";
                    {
                        for (UInt32 j = i1; j < b_empty.Length; j++)
                        {
                            Add_Str += by[j - i1].ToString();
                        }
                    }
                }
                else
                {
                    COMM_Terminal_Add("PROGRAM_COMMAND not supported: \"" + PROGRAM_COMMAND + "\"", ADD_TO_MON_TYPE.GUIDE);
                    bSaveTerminalInside = false;
                    return;
                }
                // Copies payload, checksum, 0x00 and 0x0A in after the ASCII prefix.
                for (UInt32 j = i1; j < b_empty.Length; j++)
                {
                    b_empty[j] = by[j - i1];

                }

                // After a run of skipped blank blocks, FA moves the device write address to the
                // current block before it is sent.
                if (bAddressUpdate)
                {
                    answer = SendCommand("FA " + address.ToString("X8") + " " + address.ToString("X8"), bIsILX_Sensor);
                    if (rbRS232.Checked)
                    {
                        answer = WaitReceiveTo("*", 3000);
                    }
                    bAddressUpdate = false;
                    if (!answer.Contains('*'))
                    {
                        COMM_Terminal_Add("$FA Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                        toolStripProgressBar1.Visible = false;
                        bSaveTerminalInside = false;
                        return;
                    }
                }
                if (rbRS232.Checked)
                {
                    sReceving = "";
                    // Text framing: the hex string in Add_Str goes through the normal command
                    // path, so on RS232 the configured prefix and line ending are added.
                    if (PROGRAM_COMMAND.ToUpper().Contains("$WF"))
                    {
                        answer = SendCommand(Add_Str, false);
                        if (rbRS232.Checked)
                        {
                            answer = WaitReceiveTo("*", 3000);
                        }
                    }
                    else
                    {
                        ComPort.Write(b_empty, 0, b_empty.Length);
                        answer = WaitReceiveTo("*", 3000);
                        // One retry: ping with HP, then write the same frame again. A second miss
                        // aborts the upgrade.
                        if (!answer.Contains('*'))
                        {
                            answer = "";
                            SendCommand("HP");
                            answer = WaitReceiveTo("*", 1000);
                            ComPort.Write(b_empty, 0, b_empty.Length);
                            answer = WaitReceiveTo("*", 3000);
                        }
                        if (!answer.Contains('*'))
                        {
                            COMM_Terminal_Add("$WX Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                            toolStripProgressBar1.Visible = false;
                            bSaveTerminalInside = false;
                            return;
                        }
                    }

                }
                else
                {
                    int hUSB2 = get_handle();
                    if (PROGRAM_COMMAND.ToUpper().Contains("$WF"))
                    {
                        answer = SendCommand(Add_Str, false);
                        if (rbRS232.Checked)
                        {
                            answer = WaitReceiveTo("*", 3000);
                        }
                    }
                    else
                    {
                        // USB binary frame; the reply must contain '*'.
                        String answer1 = MyUSBCom.SendBinary(hUSB2, ref b_empty);
                        if (!answer1.Contains('*'))
                        {
                            COMM_Terminal_Add(Add_Str + " Failed .Returned:\"" + answer1 + "\"", ADD_TO_MON_TYPE.GUIDE);
                            toolStripProgressBar1.Visible = false;
                            bSaveTerminalInside = false;
                            return;
                        }
                    }
                }
                // Advances by one block exactly as for skipped blocks, so address always equals
                // the low address plus the file offset of the next block.
                address = address + (WriteBufferSize * PageSize);
                COMM_Terminal_Add("Address = 0x" + address.ToString("X8"), ADD_TO_MON_TYPE.GUIDE);
            }
            bSaveTerminalInside = false;
            COMM_Terminal_Add("Download complete", ADD_TO_MON_TYPE.GUIDE);
            toolStripProgressBar1.Visible = false;
            // Boot upgrade ends with DL 777, which must answer '*', and a 1.5 s pause. Both paths
            // then send RS 8, which must also answer '*'.
            if (!bProgramApplication)
            {
                answer = SendCommand("DL 777", bIsILX_Sensor);
                if (rbRS232.Checked)
                {
                    answer = WaitReceiveTo("*", 1000);
                }
                if (!answer.Contains('*'))
                {
                    COMM_Terminal_Add("$Download Failed. Jumping to \"Downloader\" Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                    return;
                }
                msDelay(1500);
            }
            answer = SendCommand("RS 8", bIsILX_Sensor);
            if (rbRS232.Checked)
            {
                answer = WaitReceiveTo("*", 1000);
            }
            if (!answer.Contains('*'))
            {
                COMM_Terminal_Add("$RS 8 Failed .Returned:\"" + answer + "\"", ADD_TO_MON_TYPE.GUIDE);
                return;
            }
            msDelay(1000);
            MessageBox.Show("Download Complete", "PASSED", MessageBoxButtons.OK, MessageBoxIcon.Information);


        }
        /// <summary>
        /// True when every byte from startIndex up to startIndex bytes before the end is 0xFF. That
        /// lets a buffer padded equally on both sides be tested on its middle only.
        /// </summary>
        private bool checkEmptyBuffer(ref byte[] b, UInt64 startIndex)
        {

            for (UInt64 i = startIndex; i < (ulong)(b.Length - (int)startIndex); i++)
            {
                if (b[i] != 0xff)
                {
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Sum of big-endian 16-bit words, wrapping modulo 65536. For example, bytes 12 34 FF FF
        /// give 0x1234 + 0xFFFF = 0x11233, kept as 0x1233. linesize is expected to be even.
        /// </summary>
        private UInt16 CalculateCS(ref byte[] b, UInt64 startIndex, UInt64 linesize)
        {
            UInt16 retCS = 0;

            for (UInt64 i = 0; i < linesize; i = i + 2)
            {
                UInt16 line = (UInt16)(b[i + startIndex] * 256 + b[1 + i + startIndex]);
                retCS += line;

            }
            return retCS;
        }

        private void comboSpecialWords_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                if (comboSpecialWords.Text.Length > 2)
                {
                    SendCommand(comboSpecialWords.Text);
                }

                e.Handled = true;
            }
        }

        private void comboSpecialWords_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            comboSpecialWords.Visible = false;
        }

        private void toolStripbtnUpgradeBoot_Click(object sender, EventArgs e)
        {
            btnUpgradeApplications(false);
        }

        private void richTxtTerminal_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void richTxtTerminal_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void richTxtTerminal_VScroll(object sender, EventArgs e)
        {

        }

        private void timerStreaming_CheckedChanged(object sender, EventArgs e)
        {
            this.timerStreaming.Enabled = false;
        }

        /// <summary>
        /// Channel text "1", empty or "Both" drives device channel 0; "2" or "Both" drives channel
        /// 1.
        /// </summary>
        private void cbContinousSend_CheckedChanged(object sender, EventArgs e)
        {

            timerStreaming.Enabled = cbContinousSend.Checked;
            try
            {
                int hUSB = get_handle();
                if (timerStreaming.Enabled)
                {
                    if ((cbChannel.Text == "1") || (cbChannel.Text.Length == 0) || (cbChannel.Text.ToUpper() == "BOTH"))
                    {
                        MyUSBCom.StartDeviceStreaming(hUSB, 0);
                    }
                    if ((cbChannel.Text == "2") || (cbChannel.Text.ToUpper() == "BOTH"))
                    {
                        MyUSBCom.StartDeviceStreaming(hUSB, 1);
                    }

                }
                else
                {
                    if ((cbChannel.Text == "1") || (cbChannel.Text.Length == 0) || (cbChannel.Text.ToUpper() == "BOTH"))
                    {
                        MyUSBCom.StopDeviceStreaming(hUSB, 0);
                    }
                    if ((cbChannel.Text == "2") || (cbChannel.Text.ToUpper() == "BOTH"))
                    {
                        MyUSBCom.StopDeviceStreaming(hUSB, 1);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void timerStreaming_Tick(object sender, EventArgs e)
        {
            string str1 = "";
            string str2 = "";
            if ((cbChannel.Text == "1") || (cbChannel.Text.Length == 0) || (cbChannel.Text.ToUpper() == "BOTH"))
            {
                str1 = "Ch1:" + MyUSBCom.GetDeviceStreaming(get_handle(), 0);

            }
            if ((cbChannel.Text == "2") || (cbChannel.Text.ToUpper() == "BOTH"))
            {
                str2 = "Ch2:" + MyUSBCom.GetDeviceStreaming(get_handle(), 1);
            }
            // "Ch1:" alone is 4 characters, so only a tick that returned data is shown.
            if (str1.TrimStart(' ').Length > 4)
            {
                COMM_Terminal_Add(str1.TrimStart(' '), ADD_TO_MON_TYPE.STREAMING_CH1);
            }
            if (str2.TrimStart(' ').Length > 4)
            {
                COMM_Terminal_Add(str2.TrimStart(' '), ADD_TO_MON_TYPE.STREAMING_CH2);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Device memory is always read as 1024 words. The II reply is not examined.
        /// </summary>
        private void toolStripButtonReadDeviceEEprom_Click(object sender, EventArgs e)
        {
            if ((sAppendStart != "$") || (sAppendEnd.Length == 0))
            {
                MessageBox.Show("For this function it is required that the \"Append \"$\" before command\" checked box is selected and Append has to be \"CR LF\" in the setting form", "Wrong settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            StarSoptMeasuring(false);
            stopTerminalLog = true;
            SendAndWaitCommand("II");
            UInt32 WordSize;
            WordSize = 1024;
            if (Read_DeviceMemory(WordSize))
            {
                saveFile();
            }
            stopTerminalLog = false;
        }

        private void comboSpecialWords_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// On Enter the terminal sends its next-to-last '\n'-separated line. When that line is 1
        /// character or less, the previous command is sent again.
        /// </summary>
        private void richTxtTerminal_KeyPress(object sender, KeyPressEventArgs e)
        {
            richTxtTerminal.SelectionStart = (richTxtTerminal.Text.Length > 0) ? richTxtTerminal.Text.Length : 0;
            richTxtTerminal.SelectionLength = richTxtTerminal.Text.Length;
            richTxtTerminal.ScrollToCaret();
            Application.DoEvents();
            if (e.KeyChar == 13)
            {
                string[] arrStr = richTxtTerminal.Text.Split('\n');
                if ((arrStr.Length >= 2) && (arrStr[arrStr.Length - 2].Length > 1))
                {
                    SendCommand(arrStr[arrStr.Length - 2]);
                    lastSendCmd = arrStr[arrStr.Length - 2];
                }
                else
                {
                    SendCommand(lastSendCmd);
                }
            }
        }


        private void frmMain_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void frmMain_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void frmMain_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void cbDevices_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// bIsILX_Sensor holds for this upgrade only, so later upgrades take their own route.
        /// </summary>
        private void toolStripButtonILX_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(" Are You sure you want to programming the section?", " Programming the section", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            bIsILX_Sensor = true;
            btnUpgradeApplications(false);
            bIsILX_Sensor = false;
        }
    }
}
