/*
 * Loads settings from a plain-text file, reading only the baud rate. A line containing BAUDRATE in
 * any case yields the text after its last comma, with spaces removed. The fields are static, so
 * all instances share one baud rate and COM port, and each new instance that reads a file
 * overwrites them. COM1 and 115200 stay in effect until a file or a setter changes them.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DebugTerminal
{
   class class_Config
    {
        static string cfgFileName = "";
        static int BaudRate = 115200;
        static string COMPORT = "COM1";
        static string[] ConfigString;

        public class_Config(string FileName)
        {
            cfgFileName=FileName;
            readConfiguration(cfgFileName);
        }

        public static string[] File_To_String(string FileName)
        {
            // The file is loaded through a RichTextBox as plain text, and its text is split on
            // newlines into lines.
            RichTextBox tmp = new RichTextBox();
            tmp.LoadFile(FileName, RichTextBoxStreamType.PlainText);

            return tmp.Text.Split('\n');
        }
        /// <summary>
        /// For example, "BaudRate, 9 600" becomes "9600".
        /// </summary>
        private string getLast(string strLine)
        {
            string[] sw = strLine.Split(',');
            return (sw[sw.Length-1].Replace(" ",null));
        }

        private void updateConfig()
        {
            // Every matching line is applied in turn, so the last one in the file wins.
            for (int i = 0; i < ConfigString.Length; i++)
            {
                if (ConfigString[i].ToUpper().Contains("BAUDRATE"))
                {
                    BaudRate = Convert.ToInt32(getLast(ConfigString[i]));
                }
            }
        }


        private void readConfiguration(string cfgFileName)
        {
            // If the file is missing, the current shared values stay unchanged.
            if (File.Exists(cfgFileName))
            {
                ConfigString = File_To_String(cfgFileName);
                updateConfig();
            }
        }

        public int Baudrate
        {
            get
            {
                return BaudRate;
            }
            set
            {
                BaudRate = value;
            }
        }
        public string comPort
        {
            get
            {
                return COMPORT;
            }
            set
            {
                COMPORT = value;
            }
        }

    }
}
