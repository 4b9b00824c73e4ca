/*
 * Reads typed values out of raw byte buffers from a PLC, turning a device address into an array
 * index by subtracting the buffer's start address. The S7 methods count one address as one byte,
 * while the GetPlc methods count it as a 16-bit word and double the offset; words are read
 * big-endian, high byte first. Bit, float and string readers build on these offset rules, and
 * failures come back as 0, -1 or an empty string, with some byte readers also showing a
 * MessageBox. Strings can be rendered as characters or as binary, decimal or hex per byte, using
 * MyConvert.DtoB for binary.
 */
using System;
using System.Linq;

namespace BaseFunction
{
    /// <summary>
    /// SIEMENS的S7数据协议计算专用的方法，位于plcMath.cs的前部分
    /// </summary>
    class PlcMath
    {
        #region Siemens的S7专用方法
        /// <summary>
        /// 获取S7的1字节BOOL位数据
        /// </summary>
        public static bool GetS7BoolBit(byte data, int index)
        {

            // Index 0 is the least significant bit, so data 0x05 gives true for indexes 0 and 2;
            // any index outside 0-7 gives false.
            switch (index)
            {
                case 0: return (data & 0x0001) > 0;
                case 1: return (data & 0x0002) > 0;
                case 2: return (data & 0x0004) > 0;
                case 3: return (data & 0x0008) > 0;
                case 4: return (data & 0x0010) > 0;
                case 5: return (data & 0x0020) > 0;
                case 6: return (data & 0x0040) > 0;
                case 7: return (data & 0x0080) > 0;
                default: return false;
            }
        }

        /// <summary> 获取S7协议的1字节BOOL数据 </summary>
        public static bool GetS7BoolData(byte[] byteData, int DataAddr, int startAddr, int index)
        {
            // A failed read yields byte 0, which reads as false for every bit, so a failure and a
            // clear bit return the same value.
            byte Data = GetS7ByteData(byteData, DataAddr, startAddr);
            return GetS7BoolBit(Data, index);
        }

        /// <summary> 获取S7协议的内部字节型数据 </summary>
        public static byte GetS7ByteData(byte[] byteData, int DataAddr, int startAddr)
        {
            try
            {
                if (byteData == null) { return 0; }

                // Both checks show a MessageBox, which blocks the calling thread until the user
                // closes it, and then return 0.
                if (startAddr > DataAddr)
                {
                    System.Windows.Forms.MessageBox.Show("错误：获取S7字节数据, 要读取的数据小于起始地址");
                    return 0;
                }

                // The offset is in bytes: DataAddr 105 with startAddr 100 reads byteData[5]. An
                // offset equal to Length passes this test; the index then throws and the catch
                // returns 0 with no message.
                if (byteData.Length < (DataAddr - startAddr))
                {
                    System.Windows.Forms.MessageBox.Show("错误：获取S7字节数据, 要读取的偏移地址超出数组长度，偏移=" + (DataAddr - startAddr) + ", 数组长度=" + byteData.Length);
                    return 0;
                }

                int offset = DataAddr - startAddr;
                return byteData[offset];
            }
            catch { return 0; }
        }

        /// <summary>
        /// Uses DataAddr directly as a byte index with no start address; here an index equal to
        /// Length is rejected with a warning, and caught exceptions are also shown.
        /// </summary>
        public static byte GetS7ByteData(byte[] byteData, int DataAddr)
        {
            try
            {
                if (byteData == null) { return 0; }

                if (byteData.Length <= DataAddr)
                {
                    System.Windows.Forms.MessageBox.Show("获取S7字节数据，地址超出数组长度！", "警告");
                    return 0;
                }

                return byteData[DataAddr];
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Catch错误：获取S7字节数据" + ex.Message);
                return 0;
            }
        }

        /// <summary> 获取S7协议的内部字型数据 </summary>
        public static int GetS7WordData(byte[] byteData, int DataAddr, int startAddr)
        {
            try
            {
                if (byteData == null) { return -1; }

                // The offset counts words, so it is doubled: DataAddr 3 with startAddr 1 reads
                // bytes 4 (high) and 5 (low).
                int High = (DataAddr - startAddr) * 2;
                int Low = (DataAddr - startAddr) * 2 + 1;

                // The result is a big-endian word from 0 to 65535, so -1 can only mean failure; no
                // order or length checks run first, and any index error is caught as -1.
                return byteData[High] * 256 + byteData[Low];
            }
            catch { return -1; }
        }

        public static string GetS7StringData(byte[] byteData, int DataAddr, int startAddr, int DataNum, int strType = 0, bool PositiveSequence = true)
        {
            string Result = "";
            try
            {
                if (byteData == null) { return Result; }
                // DataNum counts bytes here; the copy below throws if the block runs past the end,
                // and the catch then returns the still-empty Result.
                if (startAddr > DataAddr + DataNum) { return Result; }

                if (byteData.Length < (DataAddr - startAddr)) { return Result; }

                int address = DataAddr - startAddr;
                byte[] data = new byte[DataNum];

                for (int i = 0; i < DataNum; i++)
                {
                    data[i] = byteData[address + i];
                }

                // Reversal applies to the whole block, not to byte pairs: {0x41, 0x42} read as
                // text becomes "BA".
                if (!PositiveSequence)
                {
                    data = data.Reverse().ToArray();
                }

                // strType 2 writes each byte in binary without padding (0x05 gives "101"), 10
                // writes decimal values with no separator, 16 writes two uppercase hex digits per
                // byte, and any other value keeps only bytes 32 and above as characters of the
                // same code.
                switch (strType)
                {
                    case 2: foreach (byte d in data) { Result += BaseFunction.ConvertBase.MyConvert.DtoB(d);} break;
                    case 10: foreach (byte d in data) { Result += d.ToString();}break;
                    case 16: foreach (byte d in data) { Result += d.ToString("X2");}break;
                    default: foreach (byte d in data) { if (d >= 32)Result += Convert.ToChar(d).ToString(); } break;
                }
                // Trim removes spaces at the ends of character text; the numeric formats contain
                // no whitespace.
                return Result.Trim();
            }
            catch { return Result; }
        }

        /// <summary> 获取PLC的Float型数据, 倒序按小端格式读取 </summary> 
        public static float GetPlcSingleS7(byte[] byteData, int DataAddr, int startAddr, bool PositiveSequence)
        {
            try
            {
                if (byteData == null) { return -1; }
                if (startAddr > DataAddr) { return -1; }

                // The offset is in bytes and four bytes are read from it; a block running past the
                // end is caught as -1.
                if (byteData.Length < (DataAddr - startAddr)) { return -1; }

                float Result = -1;
                int address = DataAddr - startAddr;

                //大端顺序逆序读取10 10 00 00-->00 00 10 10
                byte[] data = new byte[4] { byteData[address], byteData[address + 1], byteData[address + 2], byteData[address + 3] };
                // BitConverter reads in the machine's byte order (little-endian on x86 and x64),
                // so false turns big-endian PLC data around: 41 20 00 00 reversed is 00 00 20 41,
                // which reads as 10.0.
                if (PositiveSequence)
                {
                    Result = BitConverter.ToSingle(data, 0);
                }
                else
                {
                    Result = BitConverter.ToSingle(data.Reverse().ToArray(), 0);
                }

                // Rounds through double to three decimals, e.g. 1.23456 becomes 1.235.
                Result = Convert.ToSingle(Math.Round(Result, 3));
                return Result;
            }
            catch { return -1; }
        }
        #endregion Siemens的S7专用方法

        /// <summary> 获取PLC的内部数据 </summary>
        public static int GetPlcData(byte[] byteData, int DataAddr)
        {
            // Words are addressed from the buffer start: DataAddr 2 reads bytes 4 and 5, so
            // {0,0,0,0,0x12,0x34} gives 0x1234 = 4660; a caught index error returns -1.
            try
            {
                if (byteData == null) { return -1; }

                if (byteData.Length < DataAddr * 2) { return -1; }

                int High = DataAddr * 2;
                int Low = DataAddr * 2 + 1;

                return byteData[High] * 256 + byteData[Low];
            }
            catch { return -1; }
        }

        /// <summary>
        /// A byte-offset read like GetS7ByteData but silent: every failure, a caught index error
        /// included, returns 0 without a MessageBox.
        /// </summary>
        public static byte GetPlcByteData(byte[] byteData, int DataAddr, int startAddr)
        {
            try
            {
                if (byteData == null) { return 0; }
                if (startAddr > DataAddr) { return 0; }

                if (byteData.Length < DataAddr - startAddr) { return 0; }

                int offset = DataAddr - startAddr;

                return byteData[offset];
            }
            catch { return 0; }
        }

        /// <summary> 获取PLC的内部数据 </summary>
        public static int GetPlcData(byte[] byteData, int DataAddr, int startAddr)
        {
            try
            {
                if (byteData == null) { return -1; }
                if (startAddr > DataAddr) { return -1; }

                // Checks address order and length before reading; the offset DataAddr - startAddr
                // is in words and is doubled to bytes.
                if (byteData.Length < (DataAddr - startAddr) * 2) { return -1; }

                int High = (DataAddr - startAddr) * 2;
                int Low = (DataAddr - startAddr) * 2 + 1;

                return byteData[High] * 256 + byteData[Low];
            }
            catch { return -1; }
        }

        /// <summary> 获取二进制位ON/OFF结果 </summary>
        public static bool GetPlcBit(int data, int index)
        {
            // Bit 0 is the least significant bit of the 16-bit word; indexes outside 0-15 give
            // false.
            switch (index)
            {
                case 0: return (data & 0x0001) > 0;
                case 1: return (data & 0x0002) > 0;
                case 2: return (data & 0x0004) > 0;
                case 3: return (data & 0x0008) > 0;
                case 4: return (data & 0x0010) > 0;
                case 5: return (data & 0x0020) > 0;
                case 6: return (data & 0x0040) > 0;
                case 7: return (data & 0x0080) > 0;
                case 8: return (data & 0x0100) > 0;
                case 9: return (data & 0x0200) > 0;
                case 10: return (data & 0x0400) > 0;
                case 11: return (data & 0x0800) > 0;
                case 12: return (data & 0x1000) > 0;
                case 13: return (data & 0x2000) > 0;
                case 14: return (data & 0x4000) > 0;
                case 15: return (data & 0x8000) > 0;
                default: return false;
            }
        }

        public static bool GetPlcBitH2Low(int data, int index)
        {
            // Bits are numbered with the bytes swapped: indexes 0-7 test bits 8-15 (the high byte,
            // first in the buffer) and 8-15 test bits 0-7. Example: data 0x0100 gives true for
            // index 0 and false for index 8.
            switch (index)
            {
                case 0: return (data & 0x0100) > 0;
                case 1: return (data & 0x0200) > 0;
                case 2: return (data & 0x0400) > 0;
                case 3: return (data & 0x0800) > 0;
                case 4: return (data & 0x1000) > 0;
                case 5: return (data & 0x2000) > 0;
                case 6: return (data & 0x4000) > 0;
                case 7: return (data & 0x8000) > 0;
                case 8: return (data & 0x0001) > 0;
                case 9: return (data & 0x0002) > 0;
                case 10: return (data & 0x0004) > 0;
                case 11: return (data & 0x0008) > 0;
                case 12: return (data & 0x0010) > 0;
                case 13: return (data & 0x0020) > 0;
                case 14: return (data & 0x0040) > 0;
                case 15: return (data & 0x0080) > 0;
                default: return false;
            }
        }

        /// <summary> 获取PLC的位地址信号 </summary>
        public static bool GetPlcBit(byte[] byteData, int DataAddr, int index, int startAddr)
        {
            int Data = GetPlcData(byteData, DataAddr, startAddr);
            // A failed read returns -1, which has every bit set, so it is caught here and gives
            // false rather than being tested as data.
            return Data != -1 && GetPlcBit(Data, index);
        }

        /// <summary> 获取PLC的位地址信号 </summary>
        public static bool GetPlcBitH2Low(byte[] byteData, int DataAddr, int index, int startAddr)
        {
            int Data = GetPlcData(byteData, DataAddr, startAddr);
            // Same -1 guard as GetPlcBit; only the bit numbering differs.
            return Data != -1 && GetPlcBitH2Low(Data, index);
        }

        /// <summary> 获取PLC的Float型数据, 倒序按小端格式读取 </summary> 
        public static float GetPlcSingle(byte[] byteData, int DataAddr, int startAddr, bool PositiveSequence)
        {
            try
            {
                if (byteData == null) { return -1; }
                if (startAddr > DataAddr) { return -1; }

                // The offset is in words and is doubled to bytes; the float spans two consecutive
                // words, bytes address to address + 3.
                if (byteData.Length < (DataAddr - startAddr) * 2) { return -1; }

                float Result = -1;
                int address = (DataAddr - startAddr) * 2;

                //大端顺序逆序读取10 10 00 00-->00 00 10 10
                byte[] data = new byte[4] { byteData[address], byteData[address + 1], byteData[address + 2], byteData[address + 3] };
                if (PositiveSequence)
                {
                    Result = BitConverter.ToSingle(data, 0);
                }
                else
                {
                    Result = BitConverter.ToSingle(data.Reverse().ToArray(), 0);
                }

                Result = Convert.ToSingle(Math.Round(Result, 3));
                return Result;
            }
            catch { return -1; }
        }

        /// <summary> 获取PLC的关联字符串 </summary>
        public static string GetPlcString(byte[] byteData, int DataAddr, int startAddr, int DataNum, int strType = 0, bool PositiveSequence = true)
        {
            string Result = "";
            try
            {
                if (byteData == null) { return Result; }
                if (startAddr > DataAddr + DataNum) { return Result; }

                // DataNum counts words here, so 2 * DataNum bytes are copied; reversal, formatting
                // and trimming follow GetS7StringData.
                if (byteData.Length < (DataAddr - startAddr) * 2) { return Result; }

                int address = (DataAddr - startAddr) * 2;
                byte[] data = new byte[DataNum*2];

                for (int i = 0; i < DataNum*2; i++)
                {
                    data[i] = byteData[address + i];
                }

                if (!PositiveSequence)
                {
                    data = data.Reverse().ToArray();
                }

                switch (strType)
                {
                    case 2: foreach (byte d in data) { Result += BaseFunction.ConvertBase.MyConvert.DtoB(d);} break;
                    case 10: foreach (byte d in data) { Result += d.ToString();}break;
                    case 16: foreach (byte d in data) { Result += d.ToString("X2");}break;
                    default: foreach (byte d in data) { if(d>=32)Result += Convert.ToChar(d).ToString(); } break;
                }
                
                return Result.Trim();
            }
            catch { return Result; }
        }
    }//_PlcMath_
}
