/*
 * Static conversion helpers for a WinForms program: images to and from PNG byte arrays, hex or
 * decimal digit strings to bytes, grid and list controls to a DataTable, a DataSet or string
 * arrays, and strings back into a ListView. The nested Tool class parses and formats hex text and
 * MAC addresses. Several of its parsers drop spaces (and sometimes colons) and then decode digits
 * through the private HexStringToHex, which maps any non-hex character to 0. ValidHexString gates
 * the byte-array parsers, which return null on bad input. The nested MyConvert class renders ints
 * in base 2, 8 or 16 by repeated division, with chang supplying each hex digit.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace BaseFunction
{
    class ConvertBase
    {
        /// <summary> 将Image转换为byte[]数组 </summary>
        public static byte[] ImageToByteArray(Image ImageIn)
        {
            // PNG is always used, whatever the source image's format, so the bytes decode back
            // through byteArrayToImage.
            MemoryStream ms = new MemoryStream();
            ImageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png); //输出流
            return ms.ToArray();
        }

        /// <summary> 将byte[]数组转换为image </summary>
        public static Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The stream wraps the caller's array and is left open, as GDI+ needs it for the
            // lifetime of the returned Image; bytes that are not a recognised image make
            // FromStream throw ArgumentException.
            MemoryStream ms = new MemoryStream(byteArrayIn); //输入流
            return Image.FromStream(ms);
        }

        /// <summary> 将十六进制字符串转换为字节串 </summary>
        public static byte[] HexStringToBytes(string str)
        {
            // Only spaces are removed; any other separator such as ':' or '-' makes Convert.ToByte
            // throw. Example: "0A 1B" becomes "0A1B" and yields {0x0A, 0x1B}.
            str = str.Replace(" ", "");
            // Integer division sizes the array; with an odd digit count the final Substring(i, 2)
            // runs past the end and throws ArgumentOutOfRangeException.
            byte[] bytes = new byte[str.Length / 2];
            for (int i = 0; i < str.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(str.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary> 将十进制数字字符串转换为字节串, 每个字符一个字节 </summary>
        public static byte[] DecimalStringToBytes(string str)
        {
            // Each digit becomes its own byte value rather than part of a number: "12 3" gives {1,
            // 2, 3}, and any non-digit makes Convert.ToByte throw FormatException.
            str = str.Replace(" ", "");
            byte[] bytes = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                bytes[i] = Convert.ToByte(str.Substring(i, 1), 10);
            }
            return bytes;
        }

        /// <summary> 将DataGridView转换为DataTable </summary>
        public static DataTable GetDataTableFromDataGridView(DataGridView dv)
        {
            // Columns get the default string DataType and are named from HeaderText; two columns
            // with the same header text make Columns.Add throw DuplicateNameException.
            DataTable dt = new DataTable();
            DataColumn dc;
            //添加列名 
            for (int i = 0; i < dv.Columns.Count; i++)
            {
                dc = new DataColumn();
                dc.ColumnName = dv.Columns[i].HeaderText;
                dt.Columns.Add(dc);
            }
            //添加列值
            for (int i = 0; i < dv.Rows.Count - (dv.NewRowIndex >= 0 ? 1 : 0); i++)
            {
                // The loop bound leaves out the grid's trailing new-row placeholder (NewRowIndex
                // is -1 when there is none), so 5 rows with a placeholder copy 4.
                DataRow dr = dt.NewRow();
                for (int j = 0; j < dv.Columns.Count; j++)
                {
                     // Cells are matched to table columns by position, which lines up because the
                     // columns were added in the grid's column order.
                     dr[j] = dv.Rows[i].Cells[j].Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>“DataGridView”转成“DataSet”</summary>  
        public static DataSet GetDataSetFromDataGridView(DataGridView ucgrd)
        {
            DataSet _dataSet = new DataSet();
            DataTable _dataTable = new DataTable();
            //生成表头
            for (int i = 0; i < ucgrd.Columns.Count; i++)
            {
                // Names come from HeaderCell.Value, so a header cell with no value makes ToString
                // throw; Columns.Add(string) creates string columns.
                _dataTable.Columns.Add(ucgrd.Columns[i].HeaderCell.Value.ToString());
            }

            //向表里添加数据（从第0行开始）
            for (int i = 0; i < ucgrd.Rows.Count - (ucgrd.NewRowIndex >= 0 ? 1 : 0); i++)
            {
                //定义行，将该行数据导入表中
                DataRow dr = _dataTable.NewRow();
                for (int j = 0; j < ucgrd.Columns.Count; j++)
                {
                    // Null cells become empty strings and every other value is stored as its
                    // ToString text, so each cell of each copied row holds a string.
                    if (ucgrd.Rows[i].Cells[j].Value!=null)
                    {
                        dr[j]=ucgrd.Rows[i].Cells[j].Value.ToString();
                    }
                    else
                    {
                        dr[j] = "";
                    }
                }
                _dataTable.Rows.Add(dr);
            }
            // The table is the sole table of a new DataSet; placeholder-row handling matches
            // GetDataTableFromDataGridView.
            _dataSet.Tables.Add(_dataTable);
            return _dataSet;
        }

        /// <summary> get all strings in the listbox. </summary>
        public static string[] GetStringsFromListBox(ListBox mListBox)
        {
            string[] str;
            int i;
            // The array has one entry per item in list order, each the item's ToString; an empty
            // list gives an empty array.
            str = new string[mListBox.Items.Count];

            for (i = 0; i < mListBox.Items.Count; i++)
            {
                str[i] = mListBox.Items[i].ToString();
            }
            return str;
        }

        /// <summary> get all strings in the ComboBox. </summary>
        public static string[] GetStringsFromComboBox(ComboBox mComboBox)
        {
            string[] str;
            int i;
            // Same as the ListBox version: one ToString per item, in order.
            str = new string[mComboBox.Items.Count];

            for (i = 0; i < mComboBox.Items.Count; i++)
            {
                str[i] = mComboBox.Items[i].ToString();
            }
            return str;
        }

        /// <summary>   add the strings to listview </summary>
        public static void AddStringsToListView(ListView m_ListView, string[] strings)
        {
            // Existing items are removed first, so the ListView ends up holding exactly the given
            // strings in order; a null array throws after the clear.
            m_ListView.Items.Clear();

            for (int i = 0; i < strings.Length; i++)
                m_ListView.Items.Add(strings[i]);
        }

        //其他格式转换
        public class Tool
        {
            /// <summary>
            /// hex string to ushort value
            /// </summary>
            /// <param name="s"></param>
            /// <returns></returns>
            public static ushort HexString2Ushort(string s)
            {
                // Each non-space character adds one hex digit; non-hex characters count as 0, and
                // the ushort cast keeps the low 16 bits, so more than four digits wrap. Example:
                // "1 2F" gives 1, then 18, then 303 (0x12F).
                ushort ret = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] != ' ') ret = (ushort)(ret * 16 + HexStringToHex(s, i));
                }
                return ret;
            }
            /// <summary>
            /// convert mac byte array to string
            /// </summary>
            public static string MacToString(byte[] mac)
            {
                string strMac = "";
                // Exactly the first six bytes are formatted, so the array needs at least six
                // elements; {0x00,0x1A,0x2B,0x3C,0x4D,0x5E} gives "00:1A:2B:3C:4D:5E".
                for (int i = 0; i < 6; i++)
                {
                    strMac += ByteToHexString(mac[i]);
                    if (i < 5) strMac += ":";
                }
                return strMac;
            }
            /// <summary>
            /// convert string to MAC byte array
            /// </summary>
            public static byte[] StringToMac(string str)
            {
                // Spaces and colons are dropped, so "00:1A:…" and "00 1A …" parse alike; the
                // cleaned text must be at least 12 characters and all hex, or HexStringToByte
                // returns null. Only the first six bytes are converted.
                string str2 = "";
                for (int i = 0; i < str.Length; i++)
                {
                    if ((str[i]) != ' ' && (str[i]) != ':')
                    {
                        str2 += str[i];
                    }
                }
                return HexStringToByte(str2, 0, 6);
            }
            /// <summary>
            /// check whether the string is a valid hex string
            /// </summary>
            public static bool ValidHexString(string str)
            {
                // Every character must be 0-9, a-f or A-F, so spaces or separators fail; an empty
                // string passes.
                for (int i = 0; i < str.Length; i++)
                {
                    if ((str[i] < '0' || str[i] > '9') && (str[i] < 'a' || str[i] > 'f') && (str[i] < 'A' || str[i] > 'F'))
                        return false;
                }
                return true;
            }

            /// <summary>
            /// remove the space in the string
            /// </summary>
            private static string GetStringWithoutSpace(string str, int pos)
            {
                // Characters before pos are skipped, and both spaces and colons are removed from
                // the rest.
                string str2 = "";

                for (int i = pos; i < str.Length; i++)
                {
                    if ((str[i]) != ' ' && (str[i]) != ':')
                        str2 += str[i];
                }
                return str2;
            }

            /// <summary>
            /// convert string to byte
            /// </summary>
            private static byte HexStringToHex(string str, int pos)
            {
                // Decodes one hex digit at pos to 0-15; any other character yields 0, so callers
                // that must reject bad text check ValidHexString separately.
                byte value = 0;
                if (str[pos] >= '0' && str[pos] <= '9') value = (byte)(str[pos] - '0');
                else if (str[pos] >= 'a' && str[pos] <= 'f') value = (byte)(str[pos] - 'a' + 10);
                else if (str[pos] >= 'A' && str[pos] <= 'F') value = (byte)(str[pos] - 'A' + 10);
                return value;
            }
            public static byte[] HexStringToByte(string str, int pos, int cnt)
            {
                // The length check counts from pos, while ValidHexString scans the whole string
                // including characters before pos; either failure returns null. Example: "0A1B",
                // pos 0, cnt 2 gives {0x0A, 0x1B}.
                if (str.Length - pos < cnt * 2 || !ValidHexString(str))
                {
                    return null;
                }
                else
                {
                    byte[] bytes = new byte[cnt];
                    for (int i = 0; i < cnt; i++)
                        bytes[i] = (byte)((HexStringToHex(str, 2 * (i) + pos) << 4) + (HexStringToHex(str, 2 * (i) + pos + 1)));
                    return bytes;
                }
            }
            public static string bytes2String(byte[] data, int offset, int len)
            {
                // Each byte becomes the char with the same code (0-255) with no text encoding
                // applied; offset to offset + len - 1 must lie inside data or indexing throws.
                string str = "";
                for (int i = offset; i < len + offset; i++)
                {
                    str += ((char)data[i]).ToString();
                }
                return str;
            }

            public static byte[] HexStringToByte(string str, int pos)
            {
                // Spaces and colons after pos are stripped, then as many whole bytes as fit are
                // parsed: an odd trailing digit is ignored ("0A 1B 2" gives {0x0A, 0x1B}), and
                // text that strips to nothing gives an empty array.
                string str1 = GetStringWithoutSpace(str, pos);
                return HexStringToByte(str1, 0, (str1.Length) >> 1);
            }

            public static byte HexStringToSingleByte(string str, int pos)
            {
                // Only the first one or two digits of the stripped text are read: "F" gives 15,
                // "1F 20" gives 31, empty text gives 0, and non-hex characters count as 0.
                byte value = 0;
                int nCount = 2;
                string str1 = GetStringWithoutSpace(str, pos);
                if (str1.Length == 0)
                {
                    return 0;
                }

                if (str1.Length < 2)
                {
                    nCount = str1.Length;
                }
                else
                {
                    nCount = 2;
                }

                for (int i = 0; i < nCount; i++)
                {
                    value = (byte)(value * 16 + HexStringToHex(str1, i));
                }
                return value;
            }
            /// <summary>
            /// convert hex string to int
            /// </summary>
            public static int HexStringToInt(string s, int pos)
            {
                string tmp = "";
                // At most eight characters from pos are taken and left-padded with zeros to eight,
                // so "1A" becomes "0000001A" and yields 26.
                int tmpsize = (s.Length - pos > 8) ? 8 : s.Length - pos;
                for (int i = pos; i < pos + tmpsize; i++)
                {
                    tmp += s[i];
                }
                for (int i = tmpsize; i < 8; i++)
                {
                    tmp = "0" + tmp;
                }
                // Any non-hex character in the window, a space included, makes the result 0.
                if (!ValidHexString(tmp)) return 0;
                int ret = 0;
                byte[] hexValue = HexStringToByte(tmp, 0, 4);
                for (int i = 0; i < 4; i++)
                {
                    // The four bytes combine big-endian with unchecked int arithmetic, so eight
                    // digits with the top bit set come out negative: "FFFFFFFF" gives -1.
                    ret = (ret << 8) + hexValue[i];
                }
                return ret;
            }
            #region 对byte数组、byte进行处理
            /// <summary>
            /// convert to hex string
            /// </summary>
            public static string ByteToHexString(byte data)
            {
                string str = "";
                // Values below 0x10 get a leading zero, so the result is always two uppercase
                // digits, e.g. 10 gives "0A".
                if (data < 0x10)
                    str += "0";
                str += data.ToString("X");

                return str;
            }
            /// <summary>
            /// convert to hex string
            /// </summary>
            public static string ByteToHexString(byte[] data, int pos, int length, string space)
            {
                string str = "";
                // The separator goes between bytes only: {0x01, 0xAB} with " " gives "01 AB", and
                // length 0 gives an empty string.
                for (int i = pos; i < pos + length; i++)
                {
                    str += ByteToHexString(data[i]);
                    if (i != pos + length - 1)
                        str += space;
                }
                return str;
            }

            public static string ushortToHexString(ushort[] data, int pos, int length)
            {
                string str = "";
                for (int i = pos; i < pos + length; i++)
                {
                    // Each ushort is written high byte first as four hex digits with no separator:
                    // {0x1234, 0x0005} gives "12340005".
                    str += ByteToHexString((byte)(data[i] >> 8));
                    str += ByteToHexString((byte)(data[i] & 0xff));
                }
                return str;
            }
            #endregion

        }

        public class MyConvert
        {
            /// <summary>
            /// 十进制转换为二进制
            /// </summary>
            /// <param name="d"></param>
            /// <returns></returns>
            public static string DtoB(int d)
            {
                // Values below 2, every negative number included, are returned as decimal text,
                // e.g. -5 gives "-5".
                string str = "";
                if (d < 2)
                {
                    str = d.ToString();
                }
                else
                {
                    int y, n = 0;
                    // This loop counts the remainder digits after the leading one; the do-while
                    // then stores remainders least-significant first. Trace d = 6: n = 2,
                    // remainders 0 then 1, leading d = 1, result "1" + "1" + "0" = "110".
                    for (int i = d; i >= 2; i /= 2)
                    {
                        n++;
                    }
                    int[] x = new int[n];
                    int j = 0;
                    do
                    {
                        y = d / 2;
                        x[j++] = d % 2;
                        d = y;

                    } while (y >= 2);

                    // After the do-while, d holds the most significant digit, and the stored
                    // remainders are appended in reverse.
                    str = d.ToString();
                    for (int i = x.Length - 1; i >= 0; i--)
                    {
                        str += x[i].ToString();
                    }
                }
                return str;
            }

            /// <summary>
            /// 十进制转换为八进制
            /// </summary>
            /// <param name="d"></param>
            /// <returns></returns>
            public static string DtoO(int d)
            {
                string str = "";
                // Same scheme as DtoB in base 8: 64 gives n = 2, remainders 0 and 0, leading 1, so
                // "100"; negative values come back as decimal text.
                if (d < 8)
                {
                    str = d.ToString();
                }
                else
                {
                    int y, n = 0;
                    for (int i = d; i >= 8; i /= 8)
                    {
                        n++;
                    }
                    int[] x = new int[n];
                    int j = 0;
                    do
                    {
                        y = d / 8;
                        x[j++] = d % 8;
                        d = y;

                    } while (y >= 8);

                    str = d.ToString();
                    for (int i = x.Length - 1; i >= 0; i--)
                    {
                        str += x[i].ToString();
                    }
                }
                return str;
            }

            /// <summary>
            /// 十进制转换为十六进制
            /// </summary>
            /// <param name="d"></param>
            /// <returns></returns>
            public static string DtoX(int d)
            {
                string str = "";
                // Digits go through chang so 10-15 print as A-F: 255 gives n = 1, remainder "F",
                // leading 15, so "FF"; negative values are below 16 and come back from chang as
                // decimal text.
                if (d < 16)
                {
                    str = chang(d);
                }
                else
                {
                    int y, n = 0;
                    for (int i = d; i >= 16; i /= 16)
                    {
                        n++;
                    }
                    string[] x = new string[n];
                    int j = 0;
                    do
                    {
                        y = d / 16;
                        x[j++] = chang(d % 16);
                        d = y;

                    } while (y >= 16);

                    str = chang(d);
                    for (int i = x.Length - 1; i >= 0; i--)
                    {
                        str += x[i];
                    }
                }
                return str;
            }

            public static string chang(int d)
            {
                string str = "";
                // Only 10-15 map to letters; every other value, 16 and negatives included, becomes
                // its decimal text.
                switch (d)
                {
                    case 10:
                        str = "A";
                        break;
                    case 11:
                        str = "B";
                        break;
                    case 12:
                        str = "C";
                        break;
                    case 13:
                        str = "D";
                        break;
                    case 14:
                        str = "E";
                        break;
                    case 15:
                        str = "F";
                        break;
                    default:
                        str = d.ToString();
                        break;
                }
                return str;
            }

            /// <summary>
            /// 十六进制转十进制
            /// </summary>
            public static int XtoD(string instr)
            {
                // Convert.ToInt32 in base 16 accepts up to eight hex digits with an optional 0x
                // prefix and throws on other characters; eight digits with the top bit set give a
                // negative int ("FFFFFFFF" gives -1).
                return Convert.ToInt32(instr, 16);
            }
        }
    }
}
