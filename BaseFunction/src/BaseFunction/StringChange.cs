/*
 * Holds stateless conversions between bytes, hex text, binary text and encoded strings, plus
 * byte-order swapping helpers. Hex text can become bytes and back, with or without spaces. It can
 * also take a '%'-prefixed form and back through a chosen Encoding, or be expanded into per-bit
 * grids where each row is one byte and column t holds bit t. The Swap methods are extension
 * methods that build their 32- and 64-bit swaps from the 16-bit one.
 */
using System;
using System.Text;

namespace BaseFunction
{
    public static class StringChange
    {
        /// <summary>
        /// Returns a new two-byte array with the first two input bytes exchanged, e.g. {0x12, 0x34}
        /// gives {0x34, 0x12}; bytes past index 1 are ignored.
        /// </summary>
        public static byte[] Swap16Bytes(byte[] OldU16)
        {
            byte[] buf = new byte[2];
            buf[1] = OldU16[0];
            buf[0] = OldU16[1];
            return buf;
        }
        /// <summary>
        /// Compares only the first iLen positions and returns at the first difference; an iLen of
        /// zero or less returns true.
        /// </summary>
        public static bool CompareBytes(byte[] byteA, byte[] byteB, int iLen)
        {
            for (int i = 0; i < iLen; i++)
            {
                if (byteA[i] != byteB[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Spaces are removed first, so "0A 1B" and "0A1B" both give {0x0A, 0x1B}. Each
        /// two-character pair is parsed as base 16; an odd last digit is a byte of its own.
        /// </summary>
        public static byte[] HexStrTorbytes(string strHex)
        {
            strHex = strHex.Replace(" ", "");
            // For an odd length, a '0' is inserted before the last digit, so "ABC" becomes "AB0C"
            // and gives {0xAB, 0x0C}.
            if ((strHex.Length % 2) != 0)
                strHex = strHex.Insert(strHex.Length - 1, "0");
            byte[] returnBytes = new byte[strHex.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(strHex.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// Parses the input as a base-2 Int32 and formats it as lowercase hex without padding, e.g.
        /// "1010" gives "a" and "00010000" gives "10".
        /// </summary>
        public static string Binary2HexString(string strerjinzhi)
        {
            return String.Format("{0:x}", Convert.ToInt32(strerjinzhi, 2));
        }

        /// <summary>
        /// 华中八型hex字符串转换二进制数组
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static string[,] HexString2BinString(string hexString)
        {
            // Each of the 19 rows holds one input byte as eight "0" or "1" strings; rows past the
            // input's byte count stay null.
            string[,] str2DBinary = new string[19, 8];

            for (int i = 0; i < hexString.Length / 2; i++)
            {
                string strTemp = string.Empty;

                string strHex = hexString.Substring(i * 2, 2);

                for (int j = 0; j < strHex.Length; j++)
                {
                    char strSingle = strHex[j];

                    int n = Convert.ToInt32(strSingle.ToString(), 16);         //transform hex to dex

                    // Convert.ToString gives the digit's bits without leading zeros, e.g. 5 gives
                    // "101". Parsing that as a decimal int and formatting it with d4 pads it back
                    // to "0101".
                    int nBin = int.Parse(Convert.ToString(n, 2));              //transform dex to binary integer

                    strTemp = strTemp + string.Format("{0:d4}", nBin);         //the '4' bits long
                }
                int t = 0;
                // Reversing puts the least significant bit in column 0. For "01", strTemp is
                // "00000001", so column 0 is "1" and columns 1 to 7 are "0".
                for (int i1 = strTemp.Length - 1; i1 >= 0; i1--)     //reverse the binary string
                {
                    str2DBinary[i, t] = strTemp[i1].ToString();
                    t++;
                }
            }
            return str2DBinary;
        }

        /// <summary>
        /// 海德汉hex字符串转换二进制数组
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static string[,] HeidenhainHexString2BinString(string hexString)
        {
            // Performs the same conversion as HexString2BinString, but with room for 23 byte rows
            // instead of 19.
            string[,] str2DBinary = new string[23, 8];

            for (int i = 0; i < hexString.Length / 2; i++)
            {
                string strTemp = string.Empty;

                string strHex = hexString.Substring(i * 2, 2);

                for (int j = 0; j < strHex.Length; j++)
                {
                    char strSingle = strHex[j];

                    int n = Convert.ToInt32(strSingle.ToString(), 16);         //transform hex to dex

                    int nBin = int.Parse(Convert.ToString(n, 2));              //transform dex to binary integer

                    strTemp = strTemp + string.Format("{0:d4}", nBin);         //the '4' bits long
                }
                int t = 0;
                for (int i1 = strTemp.Length - 1; i1 >= 0; i1--)     //reverse the binary string
                {
                    str2DBinary[i, t] = strTemp[i1].ToString();
                    t++;
                }
            }
            return str2DBinary;
        }

        /// <summary>
        /// bytes数组转换为字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static String bytesToHexStr(byte[] bytes, int iLen)
        {
            String resHex = "";
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                {
                    // Each byte becomes two uppercase digits and a space, so {0x0A, 0xFF} gives
                    // "0A FF " with a trailing space. A null array gives an empty string.
                    resHex += bytes[i].ToString("X2") + " ";
                }
            }
            return resHex;
        }
        /// <summary>
        /// bytes数组转换为字符串,没有空格
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static String bytesToHexStrWithoutSpace(byte[] bytes, int iLen)
        {
            // Works like bytesToHexStr without separators: {0x0A, 0xFF} gives "0AFF".
            String resHex = "";
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                {
                    resHex += bytes[i].ToString("X2");
                }
            }
            return resHex;
        }

        /// <summary>
        /// CRC校验算法，目前只用到累加和校验法
        /// </summary>
        /// <param name="pMessage"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static byte CalculateCRC(byte[] pMessage, int iLength)
        {
            int i = 0;
            byte value = 0;

            for (i = 0; i < iLength; i++)
            {
                // The byte cast wraps the running sum modulo 256, e.g. 200 + 100 gives 44. The
                // result is the low byte of the sum of the first iLength bytes.
                value = (byte)(value + pMessage[i]);
            }
            return value;
        }

        public static string StringToHexString(string s, Encoding encode)
        {
            byte[] b = encode.GetBytes(s);//按照指定编码将string编程字节数组
            string result = string.Empty;
            for (int i = 0; i < b.Length; i++)//逐字节变为16进制字符，以%隔开
            {
                // Convert.ToString with base 16 gives lowercase digits without padding, so byte
                // 0x0A becomes "%a"; HexStringToString accepts that form.
                result += "%" + Convert.ToString(b[i], 16);
            }
            return result;
        }

        /// <summary>
            /// hex字符串转字符串
            /// </summary>
            /// <param name="hs"></param>
            /// <param name="encode"></param>
            /// <returns></returns>
        public static string HexStringToString(string hs, Encoding encode)
        {
            // Splitting on '%' and dropping empty entries turns "%e4%b8" into {"e4", "b8"}. Each
            // piece is parsed as one hex byte, and the bytes are decoded with the Encoding passed
            // in.
            string[] chars = hs.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] b = new byte[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                b[i] = Convert.ToByte(chars[i], 16);
            }
            return encode.GetString(b);
        }

        /// <summary>
        /// Exchanges the two bytes, e.g. 0x1234 gives 0x3412. Masking with 0xff after the right
        /// shift keeps the sign bits of a negative value out of the low byte.
        /// </summary>
        public static short SwapInt16(this short n) { return (short)(((n & 0xff) << 8) | (((n >> 8) & 0xff))); }

        public static ushort SwapUInt16(this ushort n) { return (ushort)(((n & 0xff) << 8) | (((n >> 8) & 0xff))); }

        /// <summary>
        /// Swaps each 16-bit half and exchanges the halves, so 0x12345678 gives 0x78563412. The
        /// 0xffff masks stop a negative short result from sign-extending over the other half.
        /// </summary>
        public static int SwapInt32(this int n) { return ((SwapInt16((short)n) & 0xffff) << 16) | (SwapInt16((short)(n >> 16)) & 0xffff); }

        public static uint SwapUInt32(this uint n) { return ((SwapUInt16((ushort)n) & 0xffffu) << 16) | (SwapUInt16((ushort)(n >> 16)) & 0xffffu); }

        /// <summary>
        /// Uses the same scheme one level up: each 32-bit half is swapped and the halves are
        /// exchanged, with masks keeping a negative int from sign-extending.
        /// </summary>
        public static long SwapInt64(this long n) { return ((SwapInt32((int)n) & 0xffffffffL) << 32) | (SwapInt32((int)(n >> 32)) & 0xffffffffL); }

        public static ulong SwapUInt64(this ulong n) { return ((SwapUInt32((uint)n) & 0xffffffffUL) << 32) | (SwapUInt32((uint)(n >> 32)) & 0xffffffffUL); }
    }

    /// <summary>
    /// Has only an empty public constructor and no other members.
    /// </summary>
    public class ImageDfn
    {
        public ImageDfn()
        { }
    }
}
