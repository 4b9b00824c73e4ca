/*
 * Reads and writes settings in Windows INI files through the kernel32 profile functions, and
 * checks whether such a file exists or can be opened. A stored value may carry a comment after
 * ';'. The typed write helpers read the whole stored value first, replace only the part before the
 * first ';' and write it back. The string and double readers return only that first part. Each
 * call names its own file, section and key, so no state is kept between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace BaseFunction
{
    public class FileIni
    {//实现对程序配置文件的修改
        #region Win API部分

        public static readonly IntPtr HFILE_ERROR = new IntPtr(-1);
        public const int OF_READWRITE = 2;
        /// <summary>
        /// Combined with OF_READWRITE, this opens for read-write without placing any sharing
        /// restriction on other openers.
        /// </summary>
        public const int OF_SHARE_DENY_NONE = 0x40;
        [DllImport("kernel32.dll")]
        public static extern int _lopen(string lpPathName, int iReadWrite);
        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        //setting.ini写入函数
        //read ini
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        //write ini
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        //GetPrivateProfileInt;
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);

        #endregion


        #region 对文件进行判断并返回存在状态
        /// <summary>
        /// Returns true when the file is missing or _lopen cannot open it for read-write. When the
        /// open succeeds, the handle is closed at once and false is returned.
        /// </summary>
        public static bool isFileOccupied(string path)
        {
            if (!File.Exists(path))
                return true;
            // _lopen returns a 32-bit handle; widening it keeps -1 equal to HFILE_ERROR in 64-bit.
            IntPtr vHandle = new IntPtr(_lopen(path, OF_READWRITE | OF_SHARE_DENY_NONE));
            if (vHandle == HFILE_ERROR)
            {
                return true;
            }
            CloseHandle(vHandle);
            return false;
        }
        /// <summary>
        /// Unlike isFileOccupied, a missing file is reported to the user with a message box before
        /// false is returned.
        /// </summary>
        public static bool isFileExists(string path)
        {
            if (!File.Exists(path))
            {
                MessageBox.Show("文件:" + path + "不存在", "ini文件不存在");
                return false;
            }
            return true;
        }
        #endregion


        #region 写入下位机设置
        /// <summary>
        /// Writes the value as given, so any ';' comment already stored with the key is replaced.
        /// </summary>
        public static void WriteString(string path, string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, path);
        }
        public static void WriteInt(string path, string section, string key, int value = 0)
        {
            // The stored value is read whole, so everything after the first ';' is kept as it was.
            string strInfo = ReadWholeString(path, section, key);
            // Example: a stored "5;speed;mm" splits into "5", "speed" and "mm", the loop rebuilds
            // ";speed;mm", and writing 7 stores "7;speed;mm". A missing key reads as "", which
            // splits into one element, so only the number is written.
            string[] infos = strInfo.Split(';');
            string strPara = ";";
            if (infos.Length > 1)
            {
                for (int i = 1; i < infos.Length; i++)
                    strPara = strPara + (i > 1 ? ";" : "") + infos[i];
                strInfo = value.ToString() + strPara;
            }
            else
            {
                strInfo = value.ToString();
            }
            WritePrivateProfileString(section, key, strInfo, path);
        }

        /// <summary>
        /// This uses the same merge as WriteInt. value.ToString() follows the current culture, and
        /// ReadDouble parses with that same culture.
        /// </summary>
        public static void WriteDouble(string path, string section, string key, double value = 0)
        {
            string strInfo = ReadWholeString(path, section, key);
            string[] infos = strInfo.Split(';');
            string strPara = ";";
            if (infos.Length > 1)
            {
                for (int i = 1; i < infos.Length; i++)
                    strPara = strPara + (i > 1 ? ";" : "") + infos[i];
                strInfo = value.ToString() + strPara;
            }
            else
            {
                strInfo = value.ToString();
            }
            WritePrivateProfileString(section, key, strInfo, path);
        }

        public static void WriteBool(string path, string section, string key, bool value = false)
        {
            // The value is stored as "1" or "0", which ReadBool reads back as an integer.
            string boolvalue = value ? "1" : "0";
            string strInfo = ReadWholeString(path, section, key);
            string[] infos = strInfo.Split(';');
            string strPara = ";";
            if (infos.Length > 1)
            {
                for (int i = 1; i < infos.Length; i++)
                    strPara = strPara + (i > 1 ? ";" : "") + infos[i];
                strInfo = boolvalue + strPara;
            }
            else
            {
                strInfo = boolvalue;
            }
            WritePrivateProfileString(section, key, strInfo, path);
        }


        #endregion

        #region 读取下位机设置
        /// <summary>
        /// The stored value with its ';' comment, as the write helpers need it.
        /// </summary>
        private static string ReadWholeString(string path, string section, string key)
        {
            // Text longer than the 255-character buffer comes back truncated, and a missing key
            // yields the empty default.
            System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, path);
            return temp.ToString();
        }

        public static string ReadString(string path, string section, string key)
        {
            string strValue = ReadWholeString(path, section, key);
            // Split always returns at least one element, so a missing key gives "" and "abc;note"
            // gives "abc".
            string[] infos = strValue.Split(';');
            string strInfo = "";
            if (infos.Length > 0)
            {
                strInfo = infos[0];
            }
            return strInfo;
        }
        /// <summary>
        /// The API parses the integer from the stored text without the ';' split, and returns
        /// defValue when the key is absent.
        /// </summary>
        public static int ReadInt(string path, string section, string key, int defValue = 0)
        {
            return GetPrivateProfileInt(section, key, defValue, path);
        }

        public static double ReadDouble(string path, string section, string key, double defValue = 0)
        {
            System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
            // The default is passed as text, so a missing key yields defValue.ToString(), which is
            // then parsed like a stored value.
            GetPrivateProfileString(section, key, defValue.ToString(), temp, 255, path);
            string strValue = temp.ToString();
            string[] infos = strValue.Split(';');
            double dbVal;
            if (infos.Length > 0)
            {
                dbVal = Convert.ToDouble(infos[0]);
            }
            else
            {
                dbVal = defValue;
            }
            return dbVal;
        }


        /// <summary>
        /// Any nonzero integer counts as true. defValue is an int and is used when the key is
        /// absent.
        /// </summary>
        public static bool ReadBool(string path, string section, string key, int defValue = 0)
        {
            int m = GetPrivateProfileInt(section, key, defValue, path);
            if (m != 0)
                return true;
            else
                return false;
        }


        #endregion

    }


}
