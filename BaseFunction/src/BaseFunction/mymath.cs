/*
 * Numeric helpers: min and max over a double array with sentinel defaults, readers for big-endian
 * words, bits, floats and strings in a PLC reply buffer whose data begins at byte 9, and splitters
 * that turn byte arrays, strings and numbers into 16-bit arrays. The readers follow PlcMath's word
 * readers but add 9 to every byte index, returning -1 or an empty string on any failure. Every
 * splitter overload ends in a byte[] overload, which pairs bytes in BitConverter's machine order.
 */
using System;
using System.Linq;

namespace BaseFunction
{
    class MyMath
    {
        /// <summary> 获取最大值 </summary>
        public static double GetMax(double[] Datas)
        {
            // An empty array returns this sentinel. A null array shows a message box and also returns it.
            double MaxVal = -9999.0;
            try
            {
                // Seeding with the first element means the sentinel survives only for an empty
                // array; Math.Max propagates NaN, so one NaN element makes the result NaN.
                if (Datas.Length > 0) MaxVal = Datas[0];

                for (int i = 0; i < Datas.Length; i++)
                {
                    MaxVal = Math.Max(Datas[i], MaxVal);
                }
            }
            catch(Exception ex)
            { 
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return MaxVal;
        }

        /// <summary> 获取最小值 </summary>
        public static double GetMin(double[] Datas)
        {
            // Mirror of GetMax: an empty array returns 9999.
            double MinVal = 9999.0;
            try
            {
                // Math.Min also propagates NaN, so one NaN element makes the result NaN.
                if (Datas.Length > 0) MinVal = Datas[0];

                for (int i = 0; i < Datas.Length; i++)
                {
                    MinVal = Math.Min(Datas[i], MinVal);
                }
            }
            catch(Exception ex)
            { 
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return MinVal;
        }

        /// <summary> 获取PLC的内部数据 </summary>
        public static int GetPlcData(byte[] byteData, int DataAddr)
        {
            try
            {
                if (byteData == null) { return -1; }

                // Data words start at byte 9: word 0 is bytes 9 (high) and 10 (low), word 2 is
                // bytes 13 and 14; an index past the end is caught and returns -1.
                if (byteData.Length < 10 + DataAddr * 2) { return -1; }

                int High = DataAddr * 2 + 9;
                int Low = DataAddr * 2 + 9 + 1;

                return byteData[High] * 256 + byteData[Low];
            }
            catch { return -1; }
        }

        /// <summary> 获取PLC的内部数据 </summary>
        public static int GetPlcData(byte[] byteData, int DataAddr, int startAddr)
        {
            try
            {
                if (byteData == null) { return -1; }
                if (startAddr > DataAddr) { return -1; }

                // Same layout with the offset relative to startAddr: DataAddr 5 with startAddr 3
                // reads bytes 13 and 14.
                if (byteData.Length < 9 + (DataAddr - startAddr) * 2) { return -1; }

                int High = (DataAddr - startAddr) * 2 + 9;
                int Low = (DataAddr - startAddr) * 2 + 9 + 1;

                return byteData[High] * 256 + byteData[Low];
            }
            catch { return -1; }
        }

        /// <summary> 获取二进制位ON/OFF结果 </summary>
        public static bool GetPlcBit(int data, int index)
        {
            // Bit 0 is the least significant bit; indexes outside 0-15 give false.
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
            // Bits are numbered with the bytes swapped: 0-7 test the high byte's bits 8-15, and
            // 8-15 test the low byte's bits 0-7.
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
            // The -1 failure value has every bit set, so it is checked first and gives false.
            return Data != -1 && GetPlcBit(Data, index);
        }

        /// <summary> 获取PLC的位地址信号 </summary>
        public static bool GetPlcBitH2Low(byte[] byteData, int DataAddr, int index, int startAddr)
        {
            // Same -1 guard as GetPlcBit, with swapped bit numbering.
            int Data = GetPlcData(byteData, DataAddr, startAddr);
            return Data != -1 && GetPlcBitH2Low(Data, index);
        }

        /// <summary> 获取PLC的Float型数据, 倒序按小端格式读取 </summary> 
        public static float GetPlcSingle(byte[] byteData, int DataAddr, int startAddr, bool PositiveSequence = true)
        {
            try
            {
                if (byteData == null) { return -1; }
                if (startAddr > DataAddr) { return -1; }

                if (byteData.Length < 9 + (DataAddr - startAddr) * 2) { return -1; }

                float Result = -1;
                // The float's four bytes start at byte offset * 2 + 9; with PositiveSequence left
                // true they are read in machine byte order, and reading past the end is caught as
                // -1.
                int address = (DataAddr - startAddr) * 2 + 9;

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

        /// <summary>
        /// PositiveSequence comes before strType here, the reverse of PlcMath.GetPlcString, so
        /// positional calls to the two are not interchangeable.
        /// </summary>
        public static string GetPlcString(byte[] byteData, int DataAddr, int startAddr, int DataNum, bool PositiveSequence = true, int strType=0)
        {
            string Result = "";
            try
            {
                if (byteData == null) { return Result; }
                if (startAddr > DataAddr + DataNum) { return Result; }

                if (byteData.Length < 9 + (DataAddr - startAddr) * 2) { return Result; }

                int address = (DataAddr - startAddr) * 2 + 9;
                // DataNum counts words, so 2 * DataNum bytes are copied starting at byte 9 + 2 *
                // offset.
                byte[] data = new byte[2*DataNum];

                for (int i = 0; i < 2 * DataNum; i++)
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
                    // The default branch keeps every byte as a character, control codes included;
                    // Trim strips whitespace only at the ends.
                    default: foreach (byte d in data) { Result += Convert.ToChar(d).ToString(); } break;
                }
  
                return Result.Trim();
            }
            catch { return Result; }
        }

        public static ushort[] GetushortsFromValue(byte[] Value)
        {
            ushort[] ushorts;
            // Bytes pair in BitConverter's machine order, so on little-endian hardware the first
            // byte is the low half: {0x01, 0x02, 0x03} gives {0x0201, 0x0003}. A null array throws
            // here, uncaught.
            if ((Value.Length % 2) == 0)
            {
                ushorts = new ushort[Value.Length / 2];
                for (int j = 0; j < Value.Length; j += 2)
                {
                    ushorts[j / 2] = BitConverter.ToUInt16(Value, j);
                }
            }
            else
            {
                ushorts = new ushort[(Value.Length / 2) + 1];
                for (int n = 0; n < (Value.Length - 1); n += 2)
                {
                    ushorts[n / 2] = BitConverter.ToUInt16(Value, n);
                }
                // An odd trailing byte becomes an element of its own, holding 0-255.
                ushorts[Value.Length / 2] = Value[Value.Length - 1];
            }
            return ushorts;
        }

        public static ushort[] GetushortsFromValue(string Value)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core, so the same text can give different arrays.
            byte[] buffer = System.Text.Encoding.Default.GetBytes(Value);
            return MyMath.GetushortsFromValue(buffer);
        }

        public static ushort[] GetushortsFromValue(float Value)
        {
            // A float's four bytes give two ushorts, low half first on little-endian machines.
            byte[] buffer = BitConverter.GetBytes(Value);
            return MyMath.GetushortsFromValue(buffer);
        }

        public static ushort[] GetushortsFromValue(double Value)
        {
            // A double's eight bytes give four ushorts.
            byte[] buffer = BitConverter.GetBytes(Value);
            return MyMath.GetushortsFromValue(buffer);
        }

        public static short[] GetshortsFromValue(byte[] Value)
        {
            short[] shorts;
            // Same pairing as the ushort overload but signed, so the pair {0xFF, 0xFF} gives -1.
            if ((Value.Length % 2) == 0)
            {
                shorts = new short[Value.Length / 2];
                for (int j = 0; j < Value.Length; j += 2)
                {
                    shorts[j / 2] = BitConverter.ToInt16(Value, j);
                }
            }
            else
            {
                shorts = new short[(Value.Length / 2) + 1];
                for (int n = 0; n < (Value.Length - 1); n += 2)
                {
                    shorts[n / 2] = BitConverter.ToInt16(Value, n);
                }
                // The odd trailing byte stays 0-255 and is never negative.
                shorts[Value.Length / 2] = Value[Value.Length - 1];
            }
            return shorts;
        }

        public static short[] GetshortsFromValue(string Value)
        {
            // Depends on Encoding.Default in the same way as the ushort string overload.
            byte[] buffer = System.Text.Encoding.Default.GetBytes(Value);
            return MyMath.GetshortsFromValue(buffer);
        }

        public static short[] GetshortsFromValue(int Value)
        {
            // An int splits into two shorts: 65536 gives {0, 1} on little-endian machines.
            byte[] buffer = BitConverter.GetBytes(Value);
            return MyMath.GetshortsFromValue(buffer);
        }

        public static short[] GetshortsFromValue(float Value)
        {
            byte[] buffer = BitConverter.GetBytes(Value);
            // A float's four bytes give two shorts.
            return MyMath.GetshortsFromValue(buffer);
        }

        public static short[] GetshortsFromValue(double Value)
        {
            byte[] buffer = BitConverter.GetBytes(Value);
            // A double's eight bytes give four shorts.
            return MyMath.GetshortsFromValue(buffer);
        }

    }
}
