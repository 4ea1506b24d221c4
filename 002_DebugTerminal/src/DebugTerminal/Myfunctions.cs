using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DebugTerminal
{
    /// <summary>
    /// Keeps one "Title,path" line per dialog title in a plain text file under %LocalAppData%. The
    /// RichTextBox only serves to load and save that text.
    /// </summary>
    public class ProfileWindow
    {
        private const string PROFILE_FILE_NAME = "OpTer_Profile.txt";

        private RichTextBox richTextBoxProfile;
        private string MyTitle;
        private string ProfilePath = Environment.ExpandEnvironmentVariables(@"%LocalAppData%\Mivelin Optronics\" + Application.ProductName + @"\" + PROFILE_FILE_NAME);
        private enum profileItems
        {
            TITEL = 0,
            MESSAGE = 1,
        }


        public ProfileWindow(string Title)
        {
            // Failures are swallowed here, so the object is still created with empty text when the
            // file cannot be read or written.
            try
            {
                richTextBoxProfile = new RichTextBox();
                MyTitle = Title;
                if (!File.Exists(ProfilePath))
                {
                    richTextBoxProfile.Text = "";   //Create this string for the begining
                    Save();
                }
                else
                    richTextBoxProfile.LoadFile(ProfilePath, System.Windows.Forms.RichTextBoxStreamType.PlainText);         //read the file
            }
            catch (Exception)
            {
            }
        }

        private bool Save()
        {
            try
            {
                richTextBoxProfile.SaveFile(ProfilePath, System.Windows.Forms.RichTextBoxStreamType.PlainText);
                return (true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Profile Saved Error\n" + ex.ToString(), "Saved Profile Error");
                return (false);
            }

        }

        /// <summary>
        /// Gives the profile path only while the file exists, and "" otherwise.
        /// </summary>
        public string FileName
        {
            get
            {
                try
                {
                    if (File.Exists(ProfilePath))
                        return (ProfilePath);
                    else
                        return ("");
                }
                catch
                {
                    return ("");
                }
            }
        }

        public string LastPath
        {
            get
            {
                try
                {
                    richTextBoxProfile.LoadFile(ProfilePath, System.Windows.Forms.RichTextBoxStreamType.PlainText);

                    string[] strs = richTextBoxProfile.Text.Split('\n');    //split opt
                    for (ushort i = 0; i < strs.Length; i++)                //look for the path of file to open
                    {
                        // A line matches when it starts with the title followed by a comma, and
                        // the first match wins.
                        if (strs[i].StartsWith(MyTitle + ","))  //ok found
                        {
                            // A path containing a comma comes back cut at that comma, since only
                            // strs2[1] is returned.
                            string[] strs2 = strs[i].Split(',');     //split the title from last path
                            if (strs2.Length >= 2)
                                return (strs2[1]);   //last path

                        }
                    }
                    return ("");
                }
                catch
                {
                    return ("");
                }
            }
            set
            {
                string str = "";
                short titelIndex = -1;
                // Unlike the getter, this has no try. A missing or unreadable profile file throws
                // to the caller.
                richTextBoxProfile.LoadFile(ProfilePath, System.Windows.Forms.RichTextBoxStreamType.PlainText);
                str = richTextBoxProfile.Text;
                string[] strs = str.Split('\n');                //split opt

                for (ushort i = 0; i < strs.Length; i++)     //replace the path if exist
                {
                    if (strs[i].StartsWith(MyTitle + ","))    //ok found
                    {
                        titelIndex = (short)i;
                        strs[i] = MyTitle + "," + value;
                        break;
                    }
                }

                str = "";
                for (ushort i = 0; i < strs.Length; i++)            //create new string
                {
                    // Empty lines are dropped when the file is rewritten, so blank lines never
                    // accumulate.
                    if (strs[i].Length > 0)
                        str += (strs[i] + "\n");
                }

                if (titelIndex < 0)                                 // not exist add it
                {
                    str += (MyTitle + "," + value + "\n");
                }

                richTextBoxProfile.Text = str;
                Save();
            }
        }
    }

    /// <summary>
    /// A one-shot delay. Running stays true from Start until the first Tick. A Windows Forms timer
    /// ticks only while the UI message loop runs, so polling Running in a blocking loop on the UI
    /// thread never sees it clear.
    /// </summary>
    public class GlobalDelay
    {
        private System.Windows.Forms.Timer timer1;
        public GlobalDelay()
        { timer1 = new System.Windows.Forms.Timer(); timer1.Tick += new EventHandler(timer1_Tick); }

        public bool Running
        {
            get { return (timer1.Enabled); }
        }

        public void Start(uint delayTime)
        {
            // A zero delay returns at once and leaves Running as it was.
            if (delayTime <= 0)
                return;
            timer1.Interval = (int)delayTime;       //set delay in msec
            timer1.Enabled = true;                  //start timer
        }

        public void Stop()
        {
            timer1.Enabled = false;                  //stop timer
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;                  //stop timer
        }

    }

    public static class MyFunctions
    {
        // struct for getting a byte level access to a float
        [StructLayout(LayoutKind.Explicit)]
        private struct ByteArray
        {
            /// <summary>
            /// All five fields start at offset 0 or overlap it, so writing the four bytes fills the
            /// float's memory directly. Byte0 is the lowest-addressed byte; on little-endian x86 it
            /// is the least significant byte. For example, bytes "00","00","80","3F" give 1.0f.
            /// </summary>
            [FieldOffset(0)]
            public byte Byte0;
            [FieldOffset(1)]
            public byte Byte1;
            [FieldOffset(2)]
            public byte Byte2;
            [FieldOffset(3)]
            public byte Byte3;
            [FieldOffset(0)]
            public float fl;
        };


        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        private static string configName = Application.ProductName + ".INI";
        private static string ConfigFilePathBase = Environment.ExpandEnvironmentVariables(@"%LocalAppData%\Mivelin Optronics");
        private static string ConfigFilePath = Environment.ExpandEnvironmentVariables(@"%LocalAppData%\Mivelin Optronics\" + Application.ProductName);
        private static string ConfigFile = Environment.ExpandEnvironmentVariables(@"%LocalAppData%\Mivelin Optronics\" + Application.ProductName + @"\" + configName);
        private static StringBuilder temp = new StringBuilder(255);



        private static int lastTS_A = 0;
        private static int lastTS_B = 0;

        public static float FourbytesToFloat(string sb0, string sb1, string sb2, string sb3)
        {
            ByteArray ba;
            // fl must be assigned before it can be read, because of C#'s definite assignment rule
            // for struct locals. The byte writes below then overwrite this zero.
            ba.fl = 0;
            ba.Byte0 = Convert.ToByte(sb0.Trim(), 16);
            ba.Byte1 = Convert.ToByte(sb1.Trim(), 16);
            ba.Byte2 = Convert.ToByte(sb2.Trim(), 16);
            ba.Byte3 = Convert.ToByte(sb3.Trim(), 16);
            return (ba.fl);
        }

        public static string ToJewishDateString(this DateTime value, string format)
        {
            // CreateSpecificCulture returns a writable culture, which is why its Calendar can be
            // replaced. Dates outside the Hebrew calendar's supported range throw.
            CultureInfo ci = CultureInfo.CreateSpecificCulture("he-IL");
            ci.DateTimeFormat.Calendar = new HebrewCalendar();
            return value.ToString(format, ci);
        }

        /// <summary>
        /// Writes only when the INI file already exists and returns 0 otherwise. Only iniRead
        /// creates the folders and the file, so it must have run at least once before.
        /// </summary>
        public static long iniSave(string sectionName, string key, string val)
        {

            string ConfigFile = ConfigFilePath;
            ConfigFile = Environment.ExpandEnvironmentVariables(ConfigFile);
            ConfigFile += @"\" + configName;
            if (File.Exists(ConfigFile))
                return (WritePrivateProfileString(sectionName, key, val, ConfigFile));
            else
                return (0);
        }

        /// <summary>
        /// Returns the number of characters read, which is 0 when the key is absent; val is then
        /// "". Values longer than the 255-character buffer come back cut short. val stays null only
        /// if the file still does not exist.
        /// </summary>
        public static int iniRead(string sectionName, string key, out string val)
        {
            val = null;

            string ConfigFile = ConfigFilePath;
            ConfigFile = Environment.ExpandEnvironmentVariables(ConfigFile);
            ConfigFile += @"\" + configName;

            if (!File.Exists(ConfigFile))
            {
                ConfigFile = ConfigFilePathBase;
                ConfigFile = Environment.ExpandEnvironmentVariables(ConfigFile);
                if (!Directory.Exists(ConfigFile))
                    Directory.CreateDirectory(ConfigFile);
                ConfigFile = ConfigFilePath;
                ConfigFile = Environment.ExpandEnvironmentVariables(ConfigFile);
                if (!Directory.Exists(ConfigFile))
                    Directory.CreateDirectory(ConfigFile);

                ConfigFile += @"\" + configName;
                File.CreateText(ConfigFile).Close();
            }

            if (File.Exists(ConfigFile))
            {
                int i = GetPrivateProfileString(sectionName, key, "", temp, 255, ConfigFile);
                val = temp.ToString();
                return (i);
            }
            else
                return (0);
        }

        public static string SetOneSpacebetweenParam(string str)
        {

            if (str == null)
                return (str);

            int strLength = str.Length;

            do
            {
                strLength = str.Length;
                str = str.Replace("  ", " ");
            }
            while (strLength != str.Length);    //till all double spaces are cleard

            str = str.Trim();  //clear spaces begin and the end of str
            return (str);
        }

        /// <summary>
        /// Drops everything before the first '*' or '?'. PositiveAnswer is true only when that
        /// marker is '*'. Every '*', '?', CR and LF is then removed and spaces are collapsed. For
        /// example, "xx*FREQ 10\r\n" gives "FREQ 10" with PositiveAnswer true. Null, empty or
        /// marker-less input gives "" with PositiveAnswer false.
        /// </summary>
        public static string CommandAnswerClearing(string answer, ref bool PositiveAnswer)
        {
            try
            {
                PositiveAnswer = false;

                if ((answer == null) || (answer.Length < 1))
                    return ("");

                while ((answer[0] != '*') && (answer[0] != '?'))        //clear all garbage at begining
                {
                    answer = answer.Substring(1);    //clear first charachter
                    if (answer.Length == 0)         //there is no * and positive answer or negative answer and error
                        return ("");                //end
                }

                if (answer.Length > 0)
                {
                    PositiveAnswer = (answer[0] == '*');
                    answer = answer.Replace("*", null);
                    answer = answer.Replace("?", null);
                    answer = answer.Replace("\n", null);
                    answer = answer.Replace("\r", null);
                    answer = MyFunctions.SetOneSpacebetweenParam(answer);


                    answer = answer.Trim();
                }
                return (answer);
            }
            catch
            {
                MessageBox.Show("CommandClearing Catch:  -> " + answer);
                return (answer);
            }
        }

        public static string CommandClearingTillStar(string answer)
        {
            if ((answer == null) || (answer.Length < 1))
                return ("");

            // Text before the first '*' or '?' is dropped and the marker itself is kept; text
            // without either gives "".
            while ((answer.Length > 0) && (answer[0] != '*') && (answer[0] != '?'))        //clear all garbage at begining
            {
                answer = answer.Substring(1);   //clear first charachter
            }
            
            return (answer.Trim());
        }
        
        /// <summary>
        /// Returns the "FREQ " token and its value up to the next space, with "Hz" appended. For
        /// example, "A FREQ 12.5 T 1F00" gives "FREQ 12.5Hz". Returns null when there is no FREQ.
        /// </summary>
        public static string GetFrequnyFromStreaming(string str)
        {
            if (str == null)
                return (null);

            if (str.Contains("FREQ"))
            {
                string freq = str.Substring(str.IndexOf("FREQ "));
                int i;
                for (i = 5; i < freq.Length; i++)
                {
                    if (freq[i] == ' ')
                        break;
                }
                return (freq.Substring(0, i) + "Hz");
            }
            else
                return (null);
        }

        /// <summary>
        /// Returns only the token after " T ", up to the next space or the end. For example, "A
        /// FREQ 12.5 T 1F00 x" gives "1F00".
        /// </summary>
        public static string GetTimeStameFromStreaming(string str)
        {
            if (str == null)
                return (null);

            if (str.Contains(" T "))
            {
                string TS = str.Substring(str.IndexOf(" T "));
                int i;
                for (i = 3; i < TS.Length; i++)
                {
                    if (TS[i] == ' ')
                        break;
                }
                return (TS.Substring(3, i - 3));
            }
            else
                return (null);
        }

        public static bool StringToNum(string str, ref int retNum)
        {
            try
            {
                retNum = Convert.ToInt32(str);
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        public static bool StringToNum(string str, ref int retNum, bool isHexNumber)
        {
            try
            {
                if (!isHexNumber)
                    retNum = Convert.ToInt32(str, 10);
                else
                    retNum = Convert.ToInt32(str, 16);

            }
            catch
            {
                return (false);
            }
            return (true);
        }

        public static bool StringToNum(string str, ref long retNum, bool isHexNumber)
        {
            try
            {
                if (!isHexNumber)
                    retNum = Convert.ToInt64(str, 10);
                else
                    retNum = Convert.ToInt64(str, 16);
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Parses only the text before the first space, using the current culture's decimal
        /// separator. For example, "12.5 Hz" gives 12.5. A null str throws inside the try, so the
        /// method returns false.
        /// </summary>
        public static bool StringToNum(string str, ref double retNum)
        {
            string newStr;
            int i = 0;

            try
            {
                for (i = 0; i < str.Length; i++)
                {
                    if (str[i] == ' ')
                    {
                        break;
                    }
                }
                newStr = str.Substring(0, i);
                retNum = Convert.ToDouble(newStr);
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Always parses hex, unlike the overload that takes isHexNumber.
        /// </summary>
        public static bool StringToNum(string str, ref long retNum)
        {
            try
            {
                retNum = Convert.ToInt64(str, 16);
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// The bounds use '&gt;', so an exact power lands one range lower: 1000 gives "1000" plus
        /// units, while 2500 gives "2.5K" plus units. Zero, negatives and values up to 1E-18 return
        /// the input text plus units unchanged. Values above 1E18 come back without units.
        /// </summary>
        public static string ConvertToMeasurementValue(string strVal, string units)
        {
            double measurement = 0;
            if ((strVal == null) || (strVal == ""))
                return (strVal);
            try
            {
                if (StringToNum(strVal, ref measurement) == false)
                    return (strVal);
                if (measurement > 1E18)
                    return (measurement.ToString());         //Infinite Value
                else if (measurement > 1E15)
                    return ((measurement / 1E15).ToString("0.###") + "P" + units);
                else if (measurement > 1E12)
                    return ((measurement / 1E12).ToString("0.###") + "T" + units);     //TERA
                else if (measurement > 1E9)
                    return ((measurement / 1E9).ToString("0.###") + "G" + units);   //GIGA
                else if (measurement > 1E6)
                    return ((measurement / 1E6).ToString("0.###") + "M" + units);   //MEGA
                else if (measurement > 1E3)
                    return ((measurement / 1E3).ToString("0.###") + "K" + units);   //KILO
                else if (measurement > 1E0)
                    return (measurement.ToString("0.###") + units);   //Normal
                else if (measurement > 1E-3)
                    return ((measurement * 1E3).ToString("0.###") + "m" + units);     //MILI
                else if (measurement > 1E-6)
                    return ((measurement * 1E6).ToString("0.###") + "u" + units);     //MICRO
                else if (measurement > 1E-9)
                    return ((measurement * 1E9).ToString("0.###") + "n" + units);    //Nano
                else if (measurement > 1E-12)
                    return ((measurement * 1E12).ToString() + "p" + units);     //Pico
                else if (measurement > 1E-15)
                    return ((measurement * 1E15).ToString("0.###") + "femto" + units);    //femto
                else if (measurement > 1E-18)
                    return ((measurement * 1E18).ToString("0.###") + "atto" + units);    //atto
                else
                    return (strVal + units);
            }
            catch
            {
                return (strVal + units);
            }
        }

        /// <summary>
        /// str is always empty, so no unit follows the prefix. Results have four fixed decimals;
        /// for example, 2500 gives "2.5000K".
        /// </summary>
        public static string ConvertToMeasurementValue(double measurement)
        {
            double doubleMeargument = measurement;
            string str = "";
            try
            {

                if (doubleMeargument > 1E18)
                    return (doubleMeargument.ToString());              //Infinite Value
                else if (doubleMeargument > 1E15)
                    return ((doubleMeargument / 1E15).ToString("F4") + "P" + str);
                else if (doubleMeargument > 1E12)
                    return ((doubleMeargument / 1E12).ToString("F4") + "T" + str);     //TERA
                else if (doubleMeargument > 1E9)
                    return ((doubleMeargument / 1E9).ToString("F4") + "G" + str);   //GIGA
                else if (doubleMeargument > 1E6)
                    return ((doubleMeargument / 1E6).ToString("F4") + "M" + str);   //MEGA
                else if (doubleMeargument > 1E3)
                    return ((doubleMeargument / 1E3).ToString("F4") + "K" + str);   //KILO
                else if (doubleMeargument > 1E0)
                    return (doubleMeargument.ToString("F4") + str);   //Normal
                else if (doubleMeargument > 1E-3)
                    return ((doubleMeargument * 1E3).ToString("F4") + "m" + str);     //MILI
                else if (doubleMeargument > 1E-6)
                    return ((doubleMeargument * 1E6).ToString("F4") + "u" + str);     //MICRO
                else if (doubleMeargument > 1E-9)
                    return ((doubleMeargument * 1E9).ToString("F4") + "n" + str);    //Nano
                else if (doubleMeargument > 1E-12)
                    return ((doubleMeargument * 1E12).ToString("F4") + "p" + str);     //Pico
                else if (doubleMeargument > 1E-15)
                    return ((doubleMeargument * 1E15).ToString("F4") + "femto" + str);    //femto
                else if (doubleMeargument > 1E-18)
                    return ((doubleMeargument * 1E18).ToString("F4") + "atto" + str);    //atto
                else
                    return (doubleMeargument.ToString());
            }
            catch (Exception)
            {
                return (doubleMeargument.ToString("F4"));
            }
        }


        //=====================buffer functions==========================
        public static string[] File_To_String(string FileName)
        {
            // A trailing newline in the file yields an empty last element.
            RichTextBox StrFile = new RichTextBox();
            StrFile.LoadFile(FileName, System.Windows.Forms.RichTextBoxStreamType.PlainText);
            return (StrFile.Text.Split('\n'));
        }

        public static string get_user_save_file_name(string filename, string fileTypeA, string fileTypeB)
        {
            SaveFileDialog mySaveFileDialog = new SaveFileDialog();
            if ((filename != null) && (filename.Length > 0))
                mySaveFileDialog.FileName = filename;

            // Both type strings are read even when the first is empty, because '&' does not
            // short-circuit, so neither may be null. The dialog returns null on cancel.
            if ((fileTypeA.Length > 0) & (fileTypeB.Length > 0))
            {
                mySaveFileDialog.Title = "Open " + fileTypeA + " and " + fileTypeB + " Files";
                mySaveFileDialog.Filter = fileTypeA + " File (*." + fileTypeA + "|*." + fileTypeA + "|" +
                                    fileTypeB + " File (*." + fileTypeB + "|*." + fileTypeB + "|" +
                                    "All File Type(*.*)|*.*";
            }
            else if (fileTypeA.Length > 0)
            {
                mySaveFileDialog.Title = "Save " + fileTypeA + " File";
                mySaveFileDialog.Filter = fileTypeA + " File (*." + fileTypeA + "|*." + fileTypeA + "|" +
                                    "All File Type(*.*)|*.*";
            }
            else
            {
                mySaveFileDialog.Filter = "All File Type(*.*)|*.*";
            }
            mySaveFileDialog.FilterIndex = 1;
            mySaveFileDialog.RestoreDirectory = true;

            if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
                return (mySaveFileDialog.FileName);
            else
                return (null);
        }

        /// <summary>
        /// Returns "" on cancel, not null. The chosen path is stored under profileName for the next
        /// call.
        /// </summary>
        public static string GetFileNameForSavingRTForTXT(string profileName)
        {
            SaveFileDialog mySaveFileDialog = new SaveFileDialog();
            ProfileWindow myProfile = new ProfileWindow(profileName);

            cFileDetails myFile = new cFileDetails(myProfile.LastPath);

            mySaveFileDialog.InitialDirectory = myFile.PathOnly;

            mySaveFileDialog.FileName = myProfile.LastPath;



            mySaveFileDialog.FileName = myProfile.LastPath;
            mySaveFileDialog.InitialDirectory = myFile.PathOnly;

            mySaveFileDialog.Filter = "RTF Log File (*.rtf)|*.rtf|Text File(*.txt)|*.txt";

            if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                myProfile.LastPath = mySaveFileDialog.FileName;

                return (mySaveFileDialog.FileName);
            }
            else
                return ("");

        }

        public static void StringToFile(string strToSave, string fileName)
        {
            saveFile(strToSave, fileName);
        }


        public static void saveFile(string strToSave, string fileName)
        {
            try
            {
                // File.CreateText replaces any existing file. An empty string still leaves a
                // zero-length file. A null strToSave throws inside the try and is reported in a
                // message box.
                using (StreamWriter sw = File.CreateText(fileName))      //Close at End of method
                {
                    if (strToSave.Length > 0)
                        sw.Write(strToSave);

                    sw.Close();
                }
            }
            catch (Exception ExpDescription)
            {
                MessageBox.Show(ExpDescription.ToString(), "saveFile Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        public static bool saveFullFilePath(string strToSave, string FullFilePath)
        {
            try
            {
                using (StreamWriter sw = File.CreateText(FullFilePath))      //Close at End of method
                {
                    if (strToSave.Length > 0)
                        sw.Write(strToSave);

                    sw.Close();
                }
                return (true);
            }
            catch (Exception ExpDescription)
            {
                MessageBox.Show(ExpDescription.ToString(), "saveFile Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false);
            }


        }

        /// <summary>
        /// Returns null after showing a message box on failure, so callers can tell a failed read
        /// from an empty file.
        /// </summary>
        public static string OpenFullTextFilePath(string FullFilePath)
        {
            try
            {
                string AllText;
                using (StreamReader fromFile = File.OpenText(FullFilePath))      //Close at End of method
                {
                    AllText = fromFile.ReadToEnd();
                    fromFile.Close();
                }

                return (AllText);
            }
            catch (Exception ExpDescription)
            {
                MessageBox.Show(ExpDescription.ToString(), "Open File Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (null);
            }
        }

        public static void showTxtFile(string filepath)
        {
            try
            {
                string TS_tempFilePath = Environment.ExpandEnvironmentVariables(@"%LocalAppData%\Mivelin Optronics\" + Application.ProductName + @"\TEMP_TS_File.txt");

                // File.Copy without overwrite throws if the target exists, so the previous copy is
                // deleted first. Delete does not fail when the file is absent. Each call replaces
                // the single temp copy that is then opened with the associated program.
                File.Delete(TS_tempFilePath);
                File.Copy(filepath, TS_tempFilePath);
                if (File.Exists(TS_tempFilePath))
                    Process.Start(TS_tempFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }


        public static string get_user_last_file_name(string profileName)
        {
            ProfileWindow myProfile = new ProfileWindow(profileName);
            return (myProfile.LastPath);
        }

        public static string get_user_open_file_name(string filename, string fileTypeA, string fileTypeB, string profileName)
        {
            OpenFileDialog myOpenFileDialog = new OpenFileDialog();

            ProfileWindow myProfile = new ProfileWindow(profileName);
            cFileDetails myFile = new cFileDetails(myProfile.LastPath);

            myOpenFileDialog.InitialDirectory = myFile.PathOnly;

            myOpenFileDialog.FileName = myProfile.LastPath;

            if ((filename != null) && (filename.Length > 0))
                myOpenFileDialog.FileName = filename;

            if ((fileTypeA.Length > 0) & (fileTypeB.Length > 0))
            {
                myOpenFileDialog.Title = "Open " + fileTypeA + " and " + fileTypeB + " Files";
                myOpenFileDialog.Filter = fileTypeA + " File (*." + fileTypeA + "|*." + fileTypeA + "|" +
                                    fileTypeB + " File (*." + fileTypeB + "|*." + fileTypeB + "|" +
                                    "All File Type(*.*)|*.*";
            }
            else if (fileTypeA.Length > 0)
            {
                myOpenFileDialog.Title = "Open " + fileTypeA + " File";
                myOpenFileDialog.Filter = fileTypeA + " File (*." + fileTypeA + "|*." + fileTypeA + "|" +
                                    "All File Type(*.*)|*.*";
            }
            else
            {
                myOpenFileDialog.Filter = "All File Type(*.*)|*.*";
            }

            // The profile is keyed by profileName. The stored path is shown in the dialog only
            // when no file name was passed, and the choice is stored under profileName.
            myProfile = new ProfileWindow(profileName);

            if ((filename == null) || (filename.Length == 0))
                myOpenFileDialog.FileName = myProfile.LastPath;

            if (myOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                myProfile.LastPath = myOpenFileDialog.FileName;
                return (myOpenFileDialog.FileName);
            }
            else
                return (null);
        }


        /// <summary>
        /// Assumes a dot plus a three-character extension and '\' separators. For example,
        /// "C:\logs\run.txt" gives "run". A name shorter than four characters after the last '\'
        /// throws.
        /// </summary>
        public static string just_file_name(string FullFilePath)
        {
            ushort length = (ushort)FullFilePath.Length;
            ushort i = 0;
            if (length > 0)
            {
                for (i = length; i > 0; i--)
                {
                    if (FullFilePath[i - 1] == '\\')
                    {
                        break;
                    }
                }
            }

            return (FullFilePath.Substring(i, length - i - 4));        //without extention
        }


        public static void file_show(string filename)
        {
            try
            {
                if (filename == null)
                {
                    MessageBox.Show("Empty File");
                }
                else if (!File.Exists(filename))
                {
                    MessageBox.Show("File Not Found : " + filename);
                }
                else
                {
                    Process.Start(filename);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("file_show function exception: \n" + ee.ToString());
            }
        }

        /// <summary>
        /// Builds a new array one element longer on each call, so myArray must not be null.
        /// </summary>
        public static void add_array_item(ref long[] myArray, long newItemVal)
        {
            long[] tempArray = myArray;

            myArray = new long[myArray.Length + 1];

            for (ushort i = 0; i < tempArray.Length; i++)
                myArray[i] = tempArray[i];

            myArray[myArray.Length - 1] = newItemVal;
        }

        public static void add_array_item(ref int[] myArray, int newItemVal)
        {
            int[] tempArray = myArray;

            myArray = new int[myArray.Length + 1];

            for (ushort i = 0; i < tempArray.Length; i++)
                myArray[i] = tempArray[i];

            myArray[myArray.Length - 1] = newItemVal;
        }

        /// <summary>
        /// Removes the last element. An array of one or zero elements becomes null, not empty, so
        /// the caller must check for null before adding to it again.
        /// </summary>
        public static void delete_array_item(ref long[] myArray)
        {
            if (myArray.Length > 1)
            {
                long[] tempArray = myArray;

                myArray = new long[myArray.Length - 1];

                for (ushort i = 0; i < tempArray.Length - 1; i++)
                    myArray[i] = tempArray[i];
            }
            else
                myArray = null;

        }

        public static void delete_array_item(ref int[] myArray)
        {
            if (myArray.Length > 1)
            {
                int[] tempArray = myArray;

                myArray = new int[myArray.Length - 1];

                for (ushort i = 0; i < tempArray.Length - 1; i++)
                    myArray[i] = tempArray[i];
            }
            else
                myArray = null;
        }

        /// <summary>
        /// Collapses runs of spaces the same way SetOneSpacebetweenParam does, but without trimming
        /// the ends.
        /// </summary>
        public static string remove_double_spaces(string str)
        {

            if (str == null)
                return (null);

            string newStr = "";
            bool spaceFound = false;
            for (int i = 0; i < str.Length; i++)      //search for last space
            {
                if (str[i] == ' ')
                {
                    if (spaceFound == false)
                    {
                        newStr += str[i].ToString();
                        spaceFound = true;
                    };
                }
                else
                {
                    newStr += str[i].ToString();
                    spaceFound = false;
                }
            }
            return (newStr);
        }

        /// <summary>
        /// Returns the text after the first stopChar with leading whitespace trimmed. For example,
        /// "FREQ=12.5" with '=' gives "12.5". The input comes back unchanged when stopChar is
        /// absent.
        /// </summary>
        public static string remove_prefix_from_string(string str, char stopChar)
        {
            bool stopCharFound = false;


            ushort i;

            for (i = 0; i < str.Length; i++)        //clear all up to stop charachter
            {
                if (str[i] == stopChar)       // '='
                {
                    stopCharFound = true;
                    break;
                }
            }

            if (stopCharFound == false)
                return (str);

            return (str.Substring(i + 1).TrimStart());        // return argument

        }

        /// <summary>
        /// Starts at the first digit and ends at the first space or newline after it. That
        /// terminator is included and kept at the end, so "V = 3.25 mV" gives "3.25 ". A leading
        /// minus sign is dropped. Input with no terminator after a digit is returned whole.
        /// </summary>
        public static string get_only_measurement_from_string(string str)
        {
            bool charachterFound = false;
            bool numberFound = false;
            int startIndex = 0;

            ushort i;

            for (i = 0; i < str.Length; i++)        //clear all up to stop charachter
            {
                if (numberFound == false)
                {
                    if ((str[i] >= '0') && (str[i] <= '9'))
                    {
                        numberFound = true;
                        startIndex = i;
                    }
                }
                else if ((str[i] == '\n') || (str[i] == ' '))
                {
                    charachterFound = true;
                    break;
                }

            }

            if (charachterFound == false)
                return (str);

            return (str.Substring(startIndex, i - startIndex + 1).TrimStart());        // return argument

        }
        /// <summary>
        /// Text with '.' or 'E' is scaled by 1000 and truncated, so "1.5" gives 1500. Integer text
        /// is not scaled, so "15" gives 15. Any failure gives 0.
        /// </summary>
        public static ulong getNumber(string str)
        {
            ulong number = 0;
            try
            {
                if ((str.Contains(".")) || (str.Contains("E")))
                {
                    double f = Convert.ToDouble(str) * 1000.0;
                    number = (ulong)f;
                }
                else
                    number = Convert.ToUInt64(str);
                return (number);
            }
            catch
            {
                return (number);
            }
        }

        /// <summary>
        /// Integer text goes through UInt64, so "-5" fails and gives 0 while "-5.0" gives -5.
        /// </summary>
        public static double getDoubleNumber(string str)
        {
            try
            {
                if ((str.Contains(".")) || (str.Contains("E")))
                {
                    return (Convert.ToDouble(str));
                }
                else
                    return (Convert.ToUInt64(str));
            }
            catch
            {
                return (0);
            }
        }

        /// <summary>
        /// Splits the log into records on '*' and writes one tab-separated row per record that
        /// holds an 'A' or 'B' anywhere: channel, value, then the hex timestamp as decimal, then
        /// the difference from the previous timestamp of the same channel. Such a record with
        /// fewer than three space-separated tokens is skipped; one whose third token holds 'T'
        /// needs at least four, or it throws.
        /// </summary>
        public static string get_convert_log_to_Excel(string str)
        {
            int TS_A_count = 0;
            int TS_B_count = 0;



            char chanel = ' ';


            string newStr = "";
            if (str == null)
                return (null);

            string[] strSplit = str.Split('*');
            for (long i = 0; i < strSplit.Length; i++)
            {
                if ((strSplit[i].Contains("A")) || (strSplit[i].Contains("B")))
                {
                    string[] sss = strSplit[i].Split(' ');
                    if (sss.Length < 3)
                        continue;
                    if (sss[0].Contains("A"))
                    {
                        newStr += "A\t";
                        chanel = 'A';
                    }
                    else if (sss[0].Contains("B"))
                    {
                        newStr += "B\t";
                        chanel = 'B';
                    }
                    else
                    {
                        // The first token has no channel letter but the record holds one
                        // elsewhere. These rows share the A timestamp chain below.
                        newStr += "a\t";
                        chanel = 'a';
                    }
                    newStr += (sss[1] + "\t");
                    if (sss[2].Contains("T"))
                    {
                        int timeStamp = 0;
                        // The last four characters of the timestamp token are dropped before hex
                        // parsing. For example, "03E8xxxx" becomes "03E8", which is 1000. A token
                        // that fails to parse leaves the row with channel and value only.
                        if (MyFunctions.StringToNum(sss[3].Substring(0, sss[3].Length - 4), ref timeStamp, true))
                        {
                            newStr += timeStamp.ToString();
                            if (chanel == 'A')
                            {
                                TS_A_count++;
                                // The counts are local, so the first record of each channel in
                                // every call gets no difference column. Timestamps 1000 then 1250
                                // on A give a difference of 250.
                                if (TS_A_count > 1)
                                {
                                    //delata from last timesrame
                                    newStr += ("\t" + (timeStamp - lastTS_A).ToString());
                                }
                                lastTS_A = timeStamp;
                            }
                            else if (chanel == 'B')
                            {
                                TS_B_count++;
                                if (TS_B_count > 1)
                                {
                                    //delata from last timesrame
                                    newStr += ("\t" + (timeStamp - lastTS_B).ToString());
                                }
                                lastTS_B = timeStamp;
                            }
                            else
                            {
                                TS_A_count++;
                                if (TS_A_count > 1)
                                {
                                    //delata from last timesrame
                                    newStr += ("\t" + (timeStamp - lastTS_A).ToString());
                                }
                                lastTS_A = timeStamp;
                            }
                        }
                    }
                    newStr += "\n";
                }
            }
            return (newStr);
        }

        public static float HexToFloat(string s0, string s1, string s2, string s3)
        {
            ByteArray ba;
            ba.fl = 0;
            ba.Byte0 = Convert.ToByte(s0.Trim(), 16);
            ba.Byte1 = Convert.ToByte(s1.Trim(), 16);
            ba.Byte2 = Convert.ToByte(s2.Trim(), 16);
            ba.Byte3 = Convert.ToByte(s3.Trim(), 16);
            return (ba.fl);
        }

        public static float HexToFloat(byte i0, byte i1, byte i2, byte i3)
        {
            ByteArray ba;
            ba.fl = 0;
            ba.Byte0 = i0;
            ba.Byte1 = i1;
            ba.Byte2 = i2;
            ba.Byte3 = i3;
            return (ba.fl);
        }
    }
}
