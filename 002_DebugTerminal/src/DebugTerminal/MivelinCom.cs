/*
 * Wraps a COM measurement object that talks to USB devices: it opens handles by serial number,
 * sends text commands framed as '$' plus command plus '\n', reads the replies and trims them,
 * scans devices into a combo box, and starts, stops and reads device data streams. Replies flow
 * from mycom.Read through the clean_answer helpers back to the caller as strings. COM errors are
 * caught and either returned as prefixed text, shown in a message box or dropped, so callers must
 * check the reply strings. A second path keeps a log file in the program folder: LOG_SAVE appends
 * text and moves the file to a backup above 500 MB, RenewLogFile rotates numbered copies, and
 * get_logFile shows a log or opens it externally. ApplicationExit stops the streams and the save
 * loop and releases the COM object.
 */
namespace DebugTerminal
{
    using System;
    using System.Windows.Forms;
    using System.Threading;
    using System.IO;
    using System.Diagnostics;

    /// <summary>
    /// One entry per connected device; update_devices fills name and serial from the "$II" reply
    /// and version from the "$VE" reply, and it only queries entries whose handle is above zero.
    /// </summary>
    public struct DEVICE
    {
        public int handle;
        public string name;
        public string serial_number;
        public string version;
    }

    public class MivelinCom
    {
        /// <summary>
        /// Endpoint addresses follow the USB convention that bit 7 marks the device-to-host (IN)
        /// direction, so ENDP1 is 0x80 | 1 = 0x81, while ENDP2OUT, 0x02, is endpoint 2 in the
        /// host-to-device direction.
        /// </summary>
        public enum USB_CHANNEL
        {
            ENDP0 = 0x80,
            ENDP1 = 0x81,
            ENDP2OUT = 0x02,
            ENDP2 = 0x82,
        ENDP3 = 0x83,
        ENDP4 = 0x84,
        ENDP5 = 0x85,
        ENDP6 = 0x86,
        ENDP7 = 0x87
        };

        //////////

        private const uint MAX_INTERNAL_LENGTH = 1024;	// bytes
        private const uint MAX_HANDLE = 20;
        /// <summary>
        /// Static, so every instance shares the numbering of the TEMP copies made by
        /// log_to_external_editor; as a ushort it wraps to 0 after 65535.
        /// </summary>
        private static ushort PrintingFileCounter = 0;
        /// <summary>
        /// The COM object behind every device call; ApplicationExit sets it to null.
        /// </summary>
        private MivelinLMMeasurementLib.CoLMMeasurement mycom;
        private bool binaryStreamOnly = false;
        /// <summary>
        /// Starts empty in the constructor; devices_no and get_device_name read it, and lookups go
        /// by handle, not by position.
        /// </summary>
        private DEVICE[] device; // the main list of the connected devices
        private System.Windows.Forms.ListBox DevicesHandleList;
        private System.Windows.Forms.ComboBox globalCombo;
        /// <summary>
        /// Text waiting to be written; LOG_SAVE_THREAD takes the whole buffer and empties it before
        /// each LOG_SAVE call.
        /// </summary>
        private string logfile;
        private const string LOG_FILE_NAME = "_LOG";
        private string LOG_FILE_PATH_NO_EXT;
        private string LOG_FILE_PATH;
        private string LOG_BACK_UP_FILE_PATH;
        private string PRINT_LOG_FILE_PATH;
        /// <summary>
        /// Static, so LOG_SAVE_Abort on any instance ends the save loop of every instance.
        /// </summary>
        private static bool saveThreadIsActive = true;
        /// <summary>
        /// The limit is in units of 1,000,000 bytes, because logsize divides by that; it is checked
        /// after each append.
        /// </summary>
        private const float MAX_SIZE_OF_LOG_FILE = 500;    // Mbyte
        /// <summary>
        /// Holds log text whose write failed; LOG_SAVE writes it ahead of the next text so the
        /// order is kept.
        /// </summary>
        private string LOG_RESERVE;
        ////////////////////////////////////////core

        public MivelinCom(PlugAndPlay plugAndPlay)
        {
            // Forwards the COM object's plug-and-play event to the caller's delegate, so the
            // caller decides how to react to device changes.
            mycom = new MivelinLMMeasurementLib.CoLMMeasurement();
            mycom.PlugAndPlay += new MivelinLMMeasurementLib._ICoLMMeasurementEvents_PlugAndPlayEventHandler(plugAndPlay);
            device = new DEVICE[0];
            logfile = LOG_RESERVE = "";
            // All log paths share one stem in the program folder: for product name X the live log
            // is X_LOG.txt, the size backup is X_LOG_BackUp.txt, and the numbered rotations run
            // from X_LOG_0.txt to X_LOG_4.txt.
            LOG_FILE_PATH_NO_EXT = Application.StartupPath + "\\" + Application.ProductName + LOG_FILE_NAME;
            LOG_FILE_PATH = LOG_FILE_PATH_NO_EXT + ".txt";
            LOG_BACK_UP_FILE_PATH = LOG_FILE_PATH_NO_EXT + "_BackUp.txt";
            PRINT_LOG_FILE_PATH = LOG_FILE_PATH_NO_EXT + "_Print.txt";
        }

        public void set_binaryStreamOnly(bool newSet)
        {binaryStreamOnly = newSet;}

        public string LogFileName
        {
            get
            {
                return LOG_FILE_PATH;
            }
        }
        ////////
        // return number of connected devices
        public int devices_no
        {
            get
            {
                return device.Length;
            }
        }

        ////////
        // Da Event of Plug And Play is fired.
        public delegate void PlugAndPlay();
        private void PlugAndPlayHandler()
        {
            MessageBox.Show("Device has been removed from the USB.");
        }

        ////////
        ////////
        ////////
        // return the handle of the device that its serial number is SerialNo.
        // e.g. SerialNo = "SPO6705F".
        // Return -1 if the device could not be opened.
        public int getHandle(string SerialNo)
        {
            // Starts at -1 so a failed open returns -1; on success the handle written by
            // OpenUSBDevice is returned as it is.
            int handle = -1;
            try
            {
                mycom.OpenUSBDevice(SerialNo, out handle);
                return handle;
            }
            catch (Exception)
            {
                return handle;
            }
        }
        ////////
        ////////
        ////////
        // refresh the devices.
        public void refresh(ref ComboBox comboX)
        {
            Scan_USB(ref comboX);
        }
        ////////
        ////////
        ////////
        public string get_device_name(int handle, out string ROM_Version, out string SN)
        {
            // The outputs are set to empty first, so every "Err" return leaves them as "", whether
            // the list is empty or no entry has the handle.
            ROM_Version = SN = "";
            if (device.Length == 0)
                return "Err";
            for (int j = 0; j < device.Length; j++)
            {
                if (device[j].handle == handle)
                {
                    ROM_Version = device[j].version;
                    SN = device[j].serial_number;
                    return (device[j].name);
                }
            }
            return "Err";
        }

        ////////
        ////////
        ////////
        // write a command in command_protocol to the device
        // return the answer from the device as a string.
        // if there is an error return the error type as a string
        private string write_read(int handle, string command)
        {
            try
            {
                string answer = "";
                mycom.Write(handle, command);
                mycom.Read(handle, out answer);
                return answer;
            }
            catch (Exception e)
            {
                return "COM EXCEPTION WRITE or READ\n\nEXCEPTION:" + e.Message;
            }
        }
        ////////
        ////////
        ////////
        // ask the device to send the ID and update
        // the list of the connecteddevices.
        private void update_devices()
        {
            try
            {
                // Each device with a positive handle gets an identity query and then a version
                // query; any exception ends the whole pass and is shown in one message box.
                for (int i = 0; i < device.Length; i++)
                {
                    string RXdata = "";
                    if (device[i].handle > 0)
                    {
                        /////////
                        //get version
                        RXdata = write_read(device[i].handle, "$II\n");

                        if (RXdata.Length > 1)
                        {
                            // Leading '*' and whitespace are removed before splitting on single
                            // spaces, so a reply "*NAME SN" gives name "NAME" and serial "SN"; a
                            // reply with fewer than two tokens leaves both unchanged.
                            string[] answer = RXdata.TrimStart(new char[] { '*' }).TrimStart().Split(new char[] { ' ' });

                            if (answer.Length >= 2)
                            {
                                device[i].name = answer[0];  // ans[1] is the model number of the device  e.g. NovaII
                                device[i].serial_number = answer[1]; // ans[2] is the serial number of the device e.g. SPO6705F
                            }
                            Thread.Sleep(50);

                            RXdata = write_read(device[i].handle, "$VE\n");
                            if (RXdata.Length > 1)
                            {
                                answer = RXdata.Split(new char[] { ' ' });
                                // A reply with no space is padded with " 123" so that it splits
                                // into two tokens; the version itself is taken from the raw reply
                                // by the regex below.
                                if (answer.Length == 1)
                                {
                                    answer = (RXdata.TrimEnd(new char[] { '\n' }) + " 123\n").Split(new char[] { ' ' });
                                }
                                if (answer.Length >= 1)
                                {
                                    // The pattern needs, at the very start, '*', two letters, a
                                    // number with a decimal point and a newline, so "*VE1.23\n"
                                    // sets the version to "1.23"; any other reply leaves the
                                    // version as it was.
                                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("^\\*\\p{L}{2}(\\d+\\.\\d+)\\n");
                                    System.Text.RegularExpressions.Match regM = regEx.Match(RXdata);
                                    if (regM.Success)
                                    {
                                        device[i].version = regM.Groups[1].Value;
                                    }
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "$II Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        ////////
        ////////
        ////////
        private string clean_answer(string str)
        {
            // Order matters because '\r' is trimmed before '*': "\r*OK\r\n" becomes "*OK\r\n",
            // then "OK\r\n", then "OK\r", and the replace and trim steps give "OK"; inner
            // newlines, carriage returns and tabs all turn into spaces.
            str = str.TrimStart(new char[] { '\r' });
            str = str.TrimEnd(new char[] { '\r' });
            str = str.TrimStart(new char[] { '*' });
            str = str.TrimEnd(new char[] { '\n' });
            str = str.Replace('\n', ' ');
            str = str.Replace('\r', ' ');
            str = str.Trim(new char[] { ' ' });
            str = str.Replace('\t', ' ');
            str = str.Trim(new char[] { ' ' });
            return str;
        }
        ////
        private string clean_answer_leave_The_Start(string str)
        {
            // Unlike clean_answer, this keeps a leading '*' and inner line breaks: "\r\n*OK\n"
            // loses the '\r', then the leading and trailing '\n', leaving "*OK"; tabs become
            // spaces and outer spaces are trimmed.
            str = str.TrimStart(new char[] { '\r' });
            str = str.TrimEnd(new char[] { '\r' });
            str = str.TrimStart(new char[] { '\n' });
            str = str.TrimEnd(new char[] { '\n' });
            str = str.Trim(new char[] { ' ' });
            str = str.Replace('\t', ' ');
            str = str.Trim(new char[] { ' ' });
            return str;
        }


        ////////
        ////////
        ////////
        ////////
        ////////
        // use to write and read a project command
        // AND Closes the device
        public string SendAndWait(int nHandle, string send)
        {
            string answer = "";
            // Handle 0 is refused with a text reply and never reaches the COM object.
            if (nHandle == 0)
                return ("nHandle = 0");

            try
            {
                // The command is sent bare: a leading '$' and a trailing "\r\n" are removed, so
                // "$II\r\n" goes out as "II", and nothing is added back, unlike SendCmd.
                send = send.TrimStart(new char[] { '$' });
                send = send.TrimEnd(new char[] { '\n' });
                send = send.TrimEnd(new char[] { '\r' });
                mycom.Write(nHandle, send);
                mycom.Read(nHandle, out answer);

                // The handle is closed after every successful exchange; if an exception is thrown
                // before this line, it stays open.
                mycom.Close(nHandle);
                return  clean_answer_leave_The_Start(answer) + "\n";
                
            }
            catch (Exception e)
            { return ("COM-Object ERROR: " + e.Message); }
        }

        ////////
        public void OnlySendCmd(int nHandle, string send)
        {
            string ROM_Version = "", SN = "";
            // Handle 0 is ignored silently, errors go to a message box, and no reply is read here,
            // so OnlyReceiveCmd or ReceiveOnly must read it.
            if (nHandle == 0) return;

            try
            {
                get_device_name(nHandle, out ROM_Version, out SN);
                // The command is framed with a leading '$' and a trailing '\n', so callers pass it
                // without either.
                mycom.Write(nHandle, "$" + send + "\n");
            }
            catch (Exception e)
            { MessageBox.Show(e.Message); }
        }
        ////////
        public string OnlyReceiveCmd(int nHandle)
        {
            // Reads one reply without sending anything; failures come back as text starting with
            // "ERROR2" rather than being thrown.
            string answer = "";
            if (nHandle == 0) return ("nHandle = 0");

            try
            {
                mycom.Read(nHandle, out answer);//read segment
                return clean_answer_leave_The_Start(answer);
            }
            catch (Exception e)
            { return ("ERROR2 " + e.Message); }
        }
        /// <summary>
        /// alias to OnlyReceiveCmd function
        /// </summary>
        public string ReceiveOnly(int nHandle)
        {
            string answer = "";
            if (nHandle == 0) return ("nHandle = 0");

            try
            {
                mycom.Read(nHandle, out answer);//read segment
                return clean_answer_leave_The_Start(answer);
            }
            catch (Exception e)
            { return ("ERROR2 " + e.Message); }
        }
        /// <summary>
        /// alias to OnlySendCmd function
        /// </summary>
        public void SendOnly(int nHandle, string send)
        {
            string ROM_Version = "", SN = "";
            if (nHandle == 0) return;

            try
            {
                get_device_name(nHandle, out ROM_Version, out SN);
                mycom.Write(nHandle, "$" + send + "\n");
            }
            catch (Exception e)
            { MessageBox.Show(e.Message); }
        }
        ////////
        /// <summary>
        /// Sends the serial command
        /// </summary>
        /// <param name="nHandle">the port (and connection static handle from the port to the machine)</param>
        /// <param name="send">the serial communication to send</param>
        public string SendCmd(int nHandle, string send)
        {
            string answer = "";
            // Both the '$' prefix and the '\n' ending are added here, so "II" goes out as "$II\n".
            if (nHandle == 0) return ("nHandle = 0");

            try
            {
                mycom.Write(nHandle, "$" + send + "\n");
                mycom.Read(nHandle, out answer);
                // A null reply becomes the text "null", so the caller gets that text instead of an
                // ERROR2 message from cleaning a null string.
                if (answer == null) { answer = "null"; }
                return clean_answer_leave_The_Start(answer);
            }
            catch (Exception e)
            { return ("ERROR2 " + e.Message); }
        }
        ////////
        // use to write and read a project command
        // must add $ at start (the new line (\n) is added here).
        public string SendCmdWD(int nHandle, string send)
        {
            string answer = "";
            string ROM_Version = "";
            string SN = "";

            if (nHandle == 0) return ("nHandle = 0");

            try
            {
                get_device_name(nHandle, out ROM_Version, out SN);
                mycom.Write(nHandle, send + "\n");
                mycom.Read(nHandle, out answer);
                if (answer == null) { answer = "null"; }
                return clean_answer_leave_The_Start(answer);
            }
            catch (Exception e)
            { return ("ERROR2 " + e.Message); }
        }
        ////////
        // returns the name of the list's item in location "no"
        // if no does not exits return ""
        private string Get_Handle_Name(int no)
        {
            // Any failure, such as an index outside the list, gives "" instead of an exception.
            try
            { return DevicesHandleList.Items[no].ToString(); }
            catch { return ""; }
        }

        ////////
        // scan and update the list of the USB devices connectded to the proccespr
        private void Scan_USB(ref ComboBox comboX)
        {
            try
            {
                // Running streams are stopped before the scan; the result is cast to a string
                // array and each entry is appended, so emptying the box first is up to the caller,
                // as RefreshDevices does.
                mycom.StopAllStreams();
                Cursor.Current = Cursors.WaitCursor;
                object d;
                mycom.ScanUSB(out d);
                String[] list = (String[])d;
                Cursor.Current = Cursors.Default;

                foreach (string test in list)
                {
                    comboX.Items.Add(test);
                }
            }
            catch (System.Exception ex1)
            { MessageBox.Show(ex1.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        ////////
        // return the size of the file (in Mbyte)== FileName
        private float logsize(string FileName)
        {
            // A missing file counts as size 0; the size is bytes divided by 1,000,000, so
            // 600,000,000 bytes gives 600, which is over the 500 limit.
            if (!File.Exists(FileName))
                return 0;
            FileInfo f = new FileInfo(FileName);
            return (float)(f.Length / 1000000.0);
        }
        ////////
        // save the log to file (append not erase the file)
        // 500 Mbyte is Max size
        private void LOG_SAVE(string log)
        {
            try
            {
                // Reserved text from earlier failed saves is written ahead of the new text, so the
                // file keeps the original order.
                string path = LOG_FILE_PATH;
                using (StreamWriter sw = File.AppendText(path))
                {
                    if (LOG_RESERVE.Length > 0)
                    {
                        sw.Write(LOG_RESERVE);
                        LOG_RESERVE = "";
                    }
                    sw.Write(log);
                    // log is cleared once it is written, so if the size check or the rotation then
                    // throws, the catch adds nothing that was already written to LOG_RESERVE.
                    log = "";
                    sw.Close();
                    // Past the limit, the live file is copied over the single backup, replacing
                    // any older backup, and is then cut to empty.
                    if (logsize(path) > MAX_SIZE_OF_LOG_FILE)
                    {
                        File.Delete(LOG_BACK_UP_FILE_PATH);
                        File.Copy(path, LOG_BACK_UP_FILE_PATH);
                        File.Create(path).Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // If the save fails before the write, the text stays in LOG_RESERVE for the next
                // call.
                LOG_RESERVE += log;
            }
        }

        /// <summary>
        /// Stop the save thread
        /// </summary>
        public void LOG_SAVE_Abort() => saveThreadIsActive = false;

        /// <summary>
        /// save thread
        /// </summary>
        private void LOG_SAVE_THREAD()
        {
            // Polls without waiting while the flag is set; each pass that finds text swaps the
            // buffer for an empty string under a lock and writes the text it took.
            while (saveThreadIsActive)
            {
                if (logfile.Length > 0)
                {
                    lock (logfile) { string temp = logfile; logfile = ""; LOG_SAVE(temp); }
                }
            }
        }

        ////////
        private static void log_to_external_editor(string filepath)
        {
            try
            {
                // Each call copies the file to a new TEMP<n>.txt in the program folder, so the
                // editor opens a snapshot while the live log can keep growing; Process.Start opens
                // the copy with the shell's handler for .txt files.
                string theFileName = Application.StartupPath + "\\TEMP" + (PrintingFileCounter).ToString() + ".txt";
                PrintingFileCounter++;
                File.Delete(theFileName);
                File.Copy(filepath, theFileName);

                if (File.Exists(theFileName))
                {
                    Process.Start(theFileName);
                }
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }

        //////
        /// <summary>
        ///  returns the current log file (bigger size is 500Mbyte)
        ///  noNo==-1 -> the current log file
        /// </summary>
        public void get_logFile(ref RichTextBox txt, short logNo)
        {
            try
            {
                string path;
                // -1 selects the live log and 0 to 4 select the numbered rotations made by
                // RenewLogFile; any other value falls back to _0.
                switch (logNo)
                {
                    case -1: path = LOG_FILE_PATH; break;
                    case 0: path = LOG_FILE_PATH_NO_EXT + "_0.txt"; break;
                    case 1: path = LOG_FILE_PATH_NO_EXT + "_1.txt"; break;
                    case 2: path = LOG_FILE_PATH_NO_EXT + "_2.txt"; break;
                    case 3: path = LOG_FILE_PATH_NO_EXT + "_3.txt"; break;
                    case 4: path = LOG_FILE_PATH_NO_EXT + "_4.txt"; break;
                    default: path = LOG_FILE_PATH_NO_EXT + "_0.txt"; break;
                }
                string size;
                // A missing file leaves the text box unchanged, and every exception in this method
                // is swallowed.
                if (File.Exists(path))
                {
                    FileInfo f = new FileInfo(path);
                    long s = f.Length;
                    // The size is shown in thousands of bytes, rounded down by integer division,
                    // so 5,600 bytes shows "5 KByte ".
                    size = ((long)s / (long)1000.0).ToString() + " KByte ";
                    // Files over 1024 bytes, and any file when no text box is given, go to the
                    // external editor; smaller files load into the box after a size line.
                    if (s > 1024 || txt == null)
                    {
                        log_to_external_editor(path);
                        if (txt != null) { txt.Text = "File Size Too Large (" + size + " ). Opened By External Editor"; }
                    }
                    else
                    {
                        using (StreamReader sr = File.OpenText(path)) // load the current lof file
                        {
                            txt.Text = "File Size = " + size;
                            txt.Text += sr.ReadToEnd();
                            txt.ScrollToCaret();
                        }
                    }
                }
            }
            catch { }
        }
        //////
        public string get_currentLogFile()
        {
            string result = "";
            try
            {
                // Returns null when the live log is missing or unreadable, so callers can tell
                // that apart from an empty file, which gives "".
                if (File.Exists(LOG_FILE_PATH))
                {
                    using (StreamReader sr = File.OpenText(LOG_FILE_PATH)) // load the current lof file
                    {
                        result = sr.ReadToEnd();
                    }
                    return result;
                }
                else return null;
            }
            catch { return null; }
        }


        ////////
        public void ApplicationExit()
        {
            // Streams are stopped before the save loop is told to end and the COM object is
            // released.
            mycom.StopAllStreams();
            LOG_SAVE_Abort();
            mycom = null;
        }

        ////////
        /// <summary>
        ///  convert a byte array to string
        /// </summary>
        public string bytearrayToString(object b)
        {
            try
            {
                string EPRO_SENT_nochar = "";
                Byte[] serial_array = (Byte[])b;

                // Bytes 32 to 126 are printable ASCII and appear as characters; other bytes appear
                // as two hex digits in brackets, so {0x41, 0x0A} gives "A[0A]". An argument that
                // is not a byte array gives "".
                for (UInt16 j1 = 0; j1 < serial_array.Length; j1++)
                {
                    if (serial_array[j1] >= 32 && serial_array[j1] <= 126)
                        EPRO_SENT_nochar += (Convert.ToChar(serial_array[j1])).ToString();
                    else
                        EPRO_SENT_nochar += "[" + serial_array[j1].ToString("X2") + "]";	// list in hex any non-printable character
                }
                return (EPRO_SENT_nochar);
            }
            catch {	return ("");}
        }
        public string bytearrayToString4DL(object b)
        {
            try 
            {
                string EPRO_SENT_nochar = "";
                Byte[] serial_array = (Byte[])b;
                // Each byte becomes eight binary digits, most significant first, so {5, 255} gives
                // "0000010111111111".
                for (UInt16 j1 = 0; j1 < serial_array.Length; j1++)
                { EPRO_SENT_nochar += (Convert.ToString(serial_array[j1], 2).PadLeft(8, '0')); }
                return (EPRO_SENT_nochar);
            }
            catch { return (""); }
        }
        ////////    

        public void StartDeviceStreaming(int handle, int channel)
        {
            /// <summary>
            ///channel 1 or 2 
            /// </summary>
            try
            {
                // channel is passed to the COM object unchanged; any failure is ignored, so the
                // caller gets no sign that streaming did not start.
                mycom.StartStream(handle, channel);
            }
            catch (Exception e)
            { }
        }
        ////////
        public void StopDeviceStreaming(int handle, int channel)
        {
            try
            {
                // Failures are ignored here as well.
                mycom.StopStream(handle, channel);
            }
            catch (Exception e)
            { }
        }
        ////////
        public string GetDeviceStreaming(int handle, int iChannel)
        {
            object aResultsArray;
            object aTimeStampArray;
            object NumberTypeArray;
            string returned = "";

            try
            {
                // GetData fills parallel arrays of results and timestamps; each result becomes one
                // line "value TS hex", with the timestamp cut to a whole uint and printed with at
                // least six hex digits, so 255.9 gives "0000FF".
                mycom.GetData(handle, iChannel, out aResultsArray, out aTimeStampArray, out NumberTypeArray);

                double[] dataResults = (double[])aResultsArray;
                double[] dataTimeStamp = (double[])aTimeStampArray;
                int[] dataNumberType = (int[])NumberTypeArray;

                for (int i = 0; i < dataResults.Length; i++)
                {
                    //for time stemp
                    returned += dataResults[i].ToString() + " TS " + ((uint)dataTimeStamp[i]).ToString("X6") + "\n";
                }
                // An empty string means no data came back, while null means the call or a cast
                // failed.
                return returned;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        ////////
        /// <summary>
        ///  add devices to the devices combobox
        /// </summary>
        /// <param name="comboX">the ComboListData sctructure was updating -the combobox</param>
        /// return true if there is any device
        public bool RefreshDevices(ref ComboBox comboX)
        {
            // The box is emptied and its selection cleared before Scan_USB appends the devices it
            // finds; the first entry is selected when there is any, and the return value says
            // whether the list has entries.
            int index = 0;
            /// <summary>
            /// reset combo
            /// </summary>
            comboX.Items.Clear();
            comboX.Refresh();
            comboX.ResetText();
            comboX.SelectedIndex = -1;
            ////
            refresh(ref comboX);  // Scan USB 
            if (comboX.Items.Count > 0)
            { comboX.SelectedIndex = index; }

            return (comboX.Items.Count > 0);
        }

        ////////
        public void RenewLogFile() // rename en every save new log file - backup
        {
            try
            {
                // Rotation only happens for a live log of at least 50 bytes that is not read-only.
                if (!File.Exists(LOG_FILE_PATH)) { return; } // no need if this is the first time
                FileInfo f = new FileInfo(LOG_FILE_PATH);
                if (f.Length < 50) { return; } // if file is too small, no information was accumulated - don't need to save
                if (f.IsReadOnly)
                { return; }

                // The numbered copies move up one step, starting from the highest: _3 goes to _4,
                // then _2 to _3, and so on, so each copy is moved before its number is reused; the
                // old _4 is overwritten.
                for (int i = 4; i >= 0; i--)
                {
                    if (File.Exists(LOG_FILE_PATH_NO_EXT + "_" + ((int)(i - 1)).ToString() + ".txt"))
                    {
                        File.Copy(LOG_FILE_PATH_NO_EXT + "_" + ((int)(i - 1)).ToString() + ".txt", LOG_FILE_PATH_NO_EXT + "_" + i.ToString() + ".txt", true);
                        File.Delete(LOG_FILE_PATH_NO_EXT + "_" + ((int)(i - 1)).ToString() + ".txt");
                    }
                }
                if (File.Exists(LOG_FILE_PATH))
                {
                    // The live log then becomes _0 and is deleted, so the next LOG_SAVE starts a
                    // new file.
                    File.Copy(LOG_FILE_PATH, LOG_FILE_PATH_NO_EXT + "_0.txt", true);
                    File.Delete(LOG_FILE_PATH);
                }
            }
            catch { }
        }
        ////////

        /// <summary>
        /// use to write and read a project command
        ///  must work with proper library that can read and write binary data
        /// </summary>
        /// 
        public string SendBinary(int nHandle, ref byte[] b)
        {
            string answer = "";
            string StrByte = "";
            // The bytes go out as text of '0' and '1' characters made by bytearrayToString4DL,
            // eight per byte, not as raw bytes.
            StrByte = bytearrayToString4DL(b);
            try
            {
                mycom.Write(nHandle, StrByte);
                mycom.Read(nHandle, out answer);
                return clean_answer_leave_The_Start(answer);
            }
            catch (Exception e)
            {
                // On failure the error message is followed by the printable form of the bytes from
                // bytearrayToString.
                return ("ERROR3 " + e.Message + bytearrayToString(b));
            }
        }
    }
}
