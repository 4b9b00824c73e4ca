/*
 * Wraps a single static HslCommunication ModbusTcpNet client behind static calls to connect,
 * close, read typed values and write typed values. ConnectPlc must run first. It closes any
 * previous client, builds a new one with zero-based addresses and ABCD byte order, and sets
 * bConnected from the connect result. Every read and write goes through the same busTcpClient.
 * Single-value reads leave their value in strReadResult as text. Block reads copy bytes into the
 * shared MB_ReadData buffer or into a caller's array. Read and write failures are written to the
 * console and returned as false. Because all state is static, the class holds at most one Modbus
 * connection at a time.
 */
using HslCommunication;
using HslCommunication.Core;
using HslCommunication.ModBus;
using System;
using System.Windows.Forms;

namespace PLCModule
{
    public class HslModbusTcpObj
    {
        /// <summary>
        /// 获取连接状态
        /// </summary>
        /// <returns></returns>
        public static bool GetConnectStatus()
        {
            // bConnected is changed only by ConnectPlc and ClosePlc. A true result therefore means
            // the last connect succeeded and no close has followed. A read or write that fails
            // later does not clear it.
            if (busTcpClient != null && bConnected == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Null until the first ConnectPlc. ClosePlc closes the client but keeps the reference, so
        /// after a close this field stays non-null and only bConnected tells an open client from a
        /// closed one.
        /// </summary>
        public static ModbusTcpNet busTcpClient = null;

        /// <summary>
        /// Set by ConnectPlc on success; cleared when ConnectPlc closes the old client and by
        /// ClosePlc.
        /// </summary>
        public static bool bConnected = false;

        public static uint TCP_ReConnect = 0;

        /// <summary>
        /// 连接PLC(Modbus Tcp)
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="uintPort"></param>
        /// <param name="strMac"></param>
        /// <param name="bShowTip">是否弹窗显示异常</param>
        /// <returns></returns>
        public static bool ConnectPlc(string IP, ushort uintPort, string strMac, bool bShowTip = true)
        {
            // Closing the previous client first keeps a repeated ConnectPlc from leaving the old
            // connection open while the field is replaced. Dropping the flag makes a failed
            // reconnect read as disconnected.
            busTcpClient?.ConnectClose();
            bConnected = false;

            // Convert.ToByte parses strMac as a decimal number from 0 to 255, and a null string
            // gives 0. Text that is not a number, or is out of that range, throws here. This is
            // before the try, so the caller gets the exception and no message box appears.
            busTcpClient = new ModbusTcpNet(IP, uintPort, Convert.ToByte(strMac));
            // Address text is used as written, with no shift by one, so "100" means register
            // offset 100.
            busTcpClient.AddressStartWithZero = true;
            // This must come after the assignment above, because ModbusTcpClientDataFormat does
            // nothing while busTcpClient is null. Code 0 selects ABCD for every value spanning
            // more than one register.
            ModbusTcpClientDataFormat(0);
            // Character bytes of strings are kept in the order received rather than swapped within
            // each register.
            busTcpClient.IsStringReverse = false;

            try
            {
                // ConnectServer reports failure through the result rather than by throwing. The
                // catch below handles only exceptions, and in that case bConnected stays false.
                OperateResult connect = busTcpClient.ConnectServer();
                if (connect.IsSuccess)
                {
                    bConnected = true;

                    return true;
                }
                else
                {
                    bConnected = false;

                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception text goes to a message box only when bShowTip is true. Otherwise
                // the false return is the only sign of the failure.
                if (bShowTip)
                    MessageBox.Show(ex.Message);

                return false;
            }
        }

        /// <summary>
        /// 关闭PLC连接(Modbus TCP)
        /// </summary>
        public static void ClosePlc()
        {
            try
            {
                // The null-conditional call lets ClosePlc run before any ConnectPlc. In that case
                // it only clears the flag and logs.
                busTcpClient?.ConnectClose();
                bConnected = false;
                Console.WriteLine("关闭PLC连接(Modbus TCP)");
            }
            catch (Exception ex)
            {
                // If ConnectClose throws, the flag reset above is skipped, so bConnected keeps its
                // previous value.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 改变DataFormat的值
        /// </summary>
        /// <param name="iDataFormat"></param>
        private static void ModbusTcpClientDataFormat(int iDataFormat)
        {
            // Codes 0 to 3 pick the byte order used for values that span more than one register.
            // Any other code, or a null client, leaves DataFormat as it was.
            if (busTcpClient != null)
            {
                switch (iDataFormat)
                {
                    case 0:
                        busTcpClient.DataFormat = DataFormat.ABCD;
                        break;
                    case 1:
                        busTcpClient.DataFormat = DataFormat.BADC;
                        break;
                    case 2:
                        busTcpClient.DataFormat = DataFormat.CDAB;
                        break;
                    case 3:
                        busTcpClient.DataFormat = DataFormat.DCBA;
                        break;
                }
            }
        }

        #region Modbus Tcp Read

        /// <summary>
        /// Fixed 200-byte buffer shared by both ReadDatas overloads. It is never reallocated, so a
        /// reply longer than 200 bytes makes BlockCopy throw in the overload without a caller's
        /// array. That is caught, logged, and false is returned. A shorter reply overwrites only
        /// its own length and leaves the remaining bytes from earlier reads in place.
        /// </summary>
        private static byte[] MB_ReadData = new byte[200];
        /// <summary>
        /// Returns the buffer itself, not a copy. A caller holding it sees the next ReadDatas
        /// overwrite it, and any change the caller makes lands in the shared buffer.
        /// </summary>
        public static Byte[] ReadDataBytes
        {
            get { return MB_ReadData; }
        }
        /// <summary>
        /// strWriteResult is not assigned anywhere in this class; strReadResult holds the value of
        /// the last successful single read, as text.
        /// </summary>
        public static string strWriteResult = "";
        public static string strReadResult = "";

        /// <summary>
        /// 渲染结果 MB TCP
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="result"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private static bool readResultRender<T>(OperateResult<T> result, string address)
        {
            if (result.IsSuccess)
            {
                // Only a success replaces strReadResult. Content.ToString gives text such as
                // "True" for a coil or "1234" for a short. A failed read leaves the previous text
                // in place, so the return value is the only way to tell a stale value from a fresh
                // one.
                strReadResult = result.Content.ToString();
            }
            else
            {
                Console.WriteLine(DateTime.Now.ToString("[HH:mm:ss] ") + "[" + address + "] 读取失败" + Environment.NewLine + "原因：" + result.ToMessageShowString());
            }

            // The caller learns the outcome only from this return and must fetch the value itself
            // from strReadResult.
            return result.IsSuccess;
        }

        /// <summary>
        /// 渲染结果 MB TCP
        /// </summary>
        /// <param name="result"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private static bool writeResultRender(OperateResult result, string address)
        {
            // A successful write is silent. Only failures reach the console, with a timestamp, the
            // address and the library's message.
            if (result.IsSuccess)
            {
            }
            else
            {
                Console.WriteLine(DateTime.Now.ToString("[HH:mm:ss] ") + "[" + address + "] 写入失败" + Environment.NewLine + "原因：" + result.ToMessageShowString());
            }

            return result.IsSuccess;
        }

        /// <summary>
        /// 读取Bool数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadBool(string startAddress)
        {
            try
            {
                // If ConnectPlc has never run, busTcpClient is null and the NullReferenceException
                // lands in the catch, so this returns false just as a failed read does. Every read
                // and write below follows the same pattern.
                return readResultRender(busTcpClient.ReadCoil(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Short数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadShort(string startAddress)
        {
            try
            {
                // One 16-bit register. The signed and unsigned reads differ only in how those 16
                // bits become text in strReadResult.
                return readResultRender(busTcpClient.ReadInt16(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Ushort数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadUshort(string startAddress)
        {
            try
            {
                // The same single register as ReadShort, but a value such as -1 there appears here
                // as "65535".
                return readResultRender(busTcpClient.ReadUInt16(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Int数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadInt(string startAddress)
        {
            try
            {
                // A 32-bit value spans two registers, combined in the ABCD order set at connect
                // time.
                return readResultRender(busTcpClient.ReadInt32(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取UInt数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadUint(string startAddress)
        {
            try
            {
                // Two registers, read as an unsigned 32-bit value.
                return readResultRender(busTcpClient.ReadUInt32(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Long数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadLong(string startAddress)
        {
            try
            {
                // A 64-bit value spans four registers, again ordered by DataFormat.
                return readResultRender(busTcpClient.ReadInt64(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Ulong数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadUlong(string startAddress)
        {
            try
            {
                return readResultRender(busTcpClient.ReadUInt64(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Float数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadFloat(string startAddress)
        {
            try
            {
                // A float spans two registers. Its text in strReadResult follows the current
                // culture's number format, as float.ToString does.
                return readResultRender(busTcpClient.ReadFloat(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取Double数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadDouble(string startAddress)
        {
            try
            {
                return readResultRender(busTcpClient.ReadDouble(startAddress), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取String数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadString(string startAddress, ushort length)
        {
            try
            {
                // length goes to the library unchanged. IsStringReverse, set at connect time,
                // decides the character byte order.
                return readResultRender(busTcpClient.ReadString(startAddress, length), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读数据（从开始地址取定长）(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns> 
        public static bool ReadDatas(string startAddress, ushort length)
        {
            try
            {
                // The reply bytes are copied into MB_ReadData from index 0. On failure the buffer
                // keeps the bytes of the last successful read.
                OperateResult<byte[]> read = busTcpClient.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    Buffer.BlockCopy(read.Content, 0, MB_ReadData, 0, read.Content.Length);
                }
                else
                {
                    Console.WriteLine("批量读取失败");
                    Console.WriteLine("错误码：" + read.ErrorCode.ToString() + ", 错误信息：" + read.Message);
                }

                return read.IsSuccess;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读数据（从开始地址取定长）(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool ReadDatas(string startAddress, ushort length, ref byte[] plcDatas)
        {
            try
            {
                // On failure plcDatas is not assigned, so the caller's variable keeps whatever it
                // held before.
                OperateResult<byte[]> read = busTcpClient.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    // Also updates the shared buffer, so ReadDataBytes reflects this read too, as
                    // far as its 200 bytes go; plcDatas gets the whole reply.
                    Buffer.BlockCopy(read.Content, 0, MB_ReadData, 0, Math.Min(read.Content.Length, MB_ReadData.Length));

                    // A new array sized to the reply replaces the caller's reference. An array the
                    // caller passed in is not written to.
                    plcDatas = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, plcDatas, 0, read.Content.Length);
                }
                else
                {
                    Console.WriteLine("批量读取失败");
                    Console.WriteLine($"错误码：{read.ErrorCode}, 错误信息：{read.Message}");
                }

                return read.IsSuccess;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读数据（从开始地址取定长）(ModbusTcp)，只用于读取PLC与机械手交互信息
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool ReadDatasAlone(string startAddress, ushort length, ref byte[] plcDatas)
        {
            try
            {
                // Unlike ReadDatas, this leaves MB_ReadData untouched, so reading this block does
                // not disturb what ReadDataBytes holds.
                OperateResult<byte[]> read = busTcpClient.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    // As in the ReadDatas overload with a caller array, plcDatas gets a fresh
                    // array, and on failure it is not assigned.
                    plcDatas = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, plcDatas, 0, read.Content.Length);
                }
                else
                {
                    Console.WriteLine("批量读取PLC与机械手交互信息失败");
                    Console.WriteLine("错误码：" + read.ErrorCode.ToString() + ", 错误信息：" + read.Message);
                }

                return read.IsSuccess;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        #endregion

        #region Modbus Tcp Write

        /// <summary> 
        /// 写入Bool数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteBool(string startAddress, bool value)
        {
            try
            {
                // WriteCoil sets a single coil, not a holding register.
                return writeResultRender(busTcpClient.WriteCoil(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Short数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteShort(string startAddress, Int16 value)
        {
            try
            {
                // The Write overload is chosen by the static type of value. A short writes one
                // register, and each wrapper below differs only in that type.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Ushort数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteUshort(string startAddress, ushort value)
        {
            try
            {
                // The same single-register write as WriteShort, through the unsigned overload.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Int数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteInt(string startAddress, int value)
        {
            try
            {
                // An int spans two registers, ordered by the DataFormat chosen at connect time.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Uint数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteUint(string startAddress, uint value)
        {
            try
            {
                // Two registers, as in WriteInt, holding an unsigned value.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Long数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteLong(string startAddress, long value)
        {
            try
            {
                // A long spans four registers, ordered by DataFormat.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Ulong数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteUlong(string startAddress, ulong value)
        {
            try
            {
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Float数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteFloat(string startAddress, float value)
        {
            try
            {
                // A float spans two registers, ordered by DataFormat.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入Double数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteDouble(string startAddress, double value)
        {
            try
            {
                // A double spans four registers, ordered by DataFormat.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入String数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteString(string startAddress, string value)
        {
            try
            {
                // No length is given, so the number of registers follows from the text itself.
                // IsStringReverse = false keeps character bytes unswapped.
                return writeResultRender(busTcpClient.Write(startAddress, value), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }


        /// <summary>
        /// 写入String数据(ModbusTcp)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteString(string startAddress, string value, int length)
        {
            try
            {
                // The extra length argument goes unchanged, together with the text, to the
                // library's three-argument Write overload.
                return writeResultRender(busTcpClient.Write(startAddress, value, length), startAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
