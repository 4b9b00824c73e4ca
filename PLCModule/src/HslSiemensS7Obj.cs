/*
 * Wraps a single static HslCommunication SiemensS7Net client behind static calls to connect,
 * close, read and write, in the same shape as HslModbusTcpObj. ConnectPlc closes any previous
 * client, builds a new one for the given SiemensPLCS family and IP, and sets bConnected from the
 * connect result. Single reads return their value through an out parameter. Block reads copy the
 * reply into a freshly allocated S7_ReadData or into a caller's array. Writes report only failures
 * to the console. Single reads have no try/catch, so their exceptions reach the caller, whereas
 * block reads and writes catch exceptions and return false.
 */
using HslCommunication;
using HslCommunication.Profinet.Siemens;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PLCModule
{
    public class HslSiemensS7Obj
    {
        /// <summary>
        /// Null until ConnectPlc. ClosePlc does not reset it, so only bConnected tells a closed
        /// client from an open one.
        /// </summary>
        public static SiemensS7Net siemensTcpNet;

        public static bool bConnected = false;

        public static uint S7_ReConnect = 0;
        /// <summary>
        /// 获取连接状态
        /// </summary>
        /// <returns></returns>
        public static bool GetConnectStatus()
        {
            // True means the last ConnectPlc succeeded and ClosePlc has not run since. Failed
            // reads and writes never clear bConnected.
            if (siemensTcpNet != null && bConnected == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 连接PLC
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public static bool ConnectPlc(SiemensPLCS siemensPLCS, string IP, bool bShowTip = true)
        {
            // The old client is closed before the field is replaced. The flag drops so that a
            // failed reconnect reads as disconnected.
            siemensTcpNet?.ConnectClose();
            bConnected = false;

            // The constructor receives only the PLC family, so IpAddress must be set before
            // ConnectServer below.
            siemensTcpNet = new SiemensS7Net(siemensPLCS);
            siemensTcpNet.IpAddress = IP;

            try
            {
                // Failure comes back in the result. When an exception is thrown, bConnected stays
                // false.
                OperateResult connect = siemensTcpNet.ConnectServer();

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
                // The message box appears only when bShowTip is true. Otherwise the false return
                // is the only signal.
                if (bShowTip)
                    MessageBox.Show(ex.Message);

                return false;
            }
        }

        /// <summary>
        /// 关闭PLC连接
        /// </summary>
        public static void ClosePlc()
        {
            try
            {
                // There is no null check here. Calling ClosePlc before any ConnectPlc throws, and
                // the catch logs it. If ConnectClose itself throws, bConnected is not cleared.
                siemensTcpNet.ConnectClose();

                bConnected = false;
                Console.WriteLine("关闭PLC连接(Siemens S7)");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #region Siemens S7 Read

        /// <summary>
        /// Null until the first successful ReadDatas. Each success replaces it with a new array
        /// sized to the reply, so an array obtained earlier through ReadDataBytes keeps the older
        /// data.
        /// </summary>
        public static byte[] S7_ReadData;
        public static Byte[] ReadDataBytes
        {
            get { return S7_ReadData; }
        }
        /// <summary>
        /// 渲染结果 S7
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="result"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private static bool readResultRender<T>(OperateResult<T> result, string address, out T Readresult)
        {
            // On failure the out value is default(T), that is false, 0, or null for the string
            // read. Callers need the return value to tell a real zero from a failed read.
            if (result.IsSuccess)
            {
                Readresult = result.Content;
            }
            else
            {
                Readresult = default(T);
                Console.WriteLine(DateTime.Now.ToString("[HH:mm:ss] ") + "[" + address + "] 读取失败" + Environment.NewLine + "原因：" + result.ToMessageShowString());
            }

            return result.IsSuccess;
        }

        /// <summary>
        /// 渲染结果 S7
        /// </summary>
        /// <param name="result"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private static bool writeResultRender(OperateResult result, string address)
        {
            // Successful writes are silent. Failures are logged with the address and the library
            // message, without the timestamp that read failures carry.
            if (result.IsSuccess)
            {
            }
            else
            {
                Console.WriteLine("[" + address + "] 写入失败" + Environment.NewLine + "原因：" + result.ToMessageShowString(), Color.Red);
            }

            return result.IsSuccess;
        }

        /// <summary>
        /// 读取Bool数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadBool(string startAddress, out bool boolResult)
        {
            // These single reads have no try/catch. Before ConnectPlc, siemensTcpNet is null and
            // the NullReferenceException reaches the caller, unlike the block reads and writes
            // below.
            return readResultRender(siemensTcpNet.ReadBool(startAddress), startAddress, out boolResult);
        }

        /// <summary>
        /// 读取Byte数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadByte(string startAddress, out byte byteResult)
        {
            // A single byte, so the out value runs from 0 to 255.
            return readResultRender(siemensTcpNet.ReadByte(startAddress), startAddress, out byteResult);
        }

        /// <summary>
        /// 读取Short数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadShort(string startAddress, out short shortResult)
        {
            // The signed and unsigned 16-bit reads take the same two bytes and differ only in how
            // the sign bit is read.
            return readResultRender(siemensTcpNet.ReadInt16(startAddress), startAddress, out shortResult);
        }

        /// <summary>
        /// 读取Ushort数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadUshort(string startAddress, out ushort shortResult)
        {
            return readResultRender(siemensTcpNet.ReadUInt16(startAddress), startAddress, out shortResult);
        }

        /// <summary>
        /// 读取Float数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadFloat(string startAddress, out float floatResult)
        {
            // A four-byte float. A failure yields 0 in floatResult.
            return readResultRender(siemensTcpNet.ReadFloat(startAddress), startAddress, out floatResult);
        }

        /// <summary>
        /// 读取String数据(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public static bool ReadString(string startAddress, ushort length, out string strResult)
        {
            // length goes to the library unchanged. A failed read leaves strResult null.
            return readResultRender(siemensTcpNet.ReadString(startAddress, length), startAddress, out strResult);
        }

        /// <summary>
        /// 读数据（从开始地址取定长）(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool ReadDatas(string startAddress, ushort length)
        {
            try
            {
                // On failure S7_ReadData keeps the last successful reply. An exception also leaves
                // it unchanged.
                OperateResult<byte[]> read = siemensTcpNet.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    S7_ReadData = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, S7_ReadData, 0, read.Content.Length);
                }
                else
                {
                    Console.WriteLine("批量读取失败", Color.Red);
                    Console.WriteLine("错误码：" + read.ErrorCode.ToString() + ", 错误信息：" + read.Message, Color.Red);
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
        /// 读数据（从开始地址取定长）(S7)
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool ReadDatas(string startAddress, ushort length, ref byte[] plcDatas)
        {
            try
            {
                OperateResult<byte[]> read = siemensTcpNet.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    // S7_ReadData and plcDatas receive separate copies, so changing one does not
                    // affect the other.
                    S7_ReadData = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, S7_ReadData, 0, read.Content.Length);

                    // plcDatas is replaced, not filled, so an array the caller passed in is left
                    // as it was. On failure the variable is not assigned.
                    plcDatas = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, plcDatas, 0, read.Content.Length);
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
        /// 读数据（从开始地址取定长）(S7)，只用于读取PLC与机械手交互信息
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool ReadDatasAlone(string startAddress, ushort length, ref byte[] plcDatas)
        {
            try
            {
                // Leaves S7_ReadData untouched, so ReadDataBytes still reflects the last ReadDatas
                // call.
                OperateResult<byte[]> read = siemensTcpNet.Read(startAddress, length);
                if (read.IsSuccess)
                {
                    plcDatas = new byte[read.Content.Length];
                    Buffer.BlockCopy(read.Content, 0, plcDatas, 0, read.Content.Length);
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
                // Only the exception message is logged here, not the full exception text the other
                // block reads print.
                Console.WriteLine("读取失败：" + ex.Message);
                return false;
            }
        }

        #endregion

        #region Siemens S7 Write

        /// <summary>
        /// 写bool数据(S7)
        /// </summary>
        /// <param name="strAddress">地址</param>
        /// <param name="bData">数据</param>
        /// <returns></returns>
        public static bool WriteBool(string strAddress, bool bData)
        {
            try
            {
                // The Write overload is chosen by the static type of the data argument. Each write
                // wrapper below differs only in that type and returns false when an exception is
                // caught.
                return writeResultRender(siemensTcpNet.Write(strAddress, bData), strAddress);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写Byte类型数据(S7)
        /// </summary>
        /// <param name="strAddress"></param>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public static bool WriteByte(string strAddress, byte byteData)
        {
            try
            {
                // Writes one byte at the given address.
                return writeResultRender(siemensTcpNet.Write(strAddress, byteData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写short类型数据(S7)
        /// </summary>
        /// <param name="strAddress">地址</param>
        /// <param name="shortData">数据</param>
        /// <returns></returns>
        public static bool WriteShort(string strAddress, Int16 shortData)
        {
            try
            {
                // A short is written as two bytes.
                return writeResultRender(siemensTcpNet.Write(strAddress, shortData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写Int类型数据(S7)
        /// </summary>
        /// <param name="strAddress"></param>
        /// <param name="intData"></param>
        /// <returns></returns>
        public static bool WriteInt32(string strAddress, Int32 intData)
        {
            try
            {
                // An Int32 is written as four bytes.
                return writeResultRender(siemensTcpNet.Write(strAddress, intData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写Float类型数据(S7)
        /// </summary>
        /// <param name="strAddress"></param>
        /// <param name="fData"></param>
        /// <returns></returns>
        public static bool WriteFloat(string strAddress, float fData)
        {
            try
            {
                // A float is written as four bytes.
                return writeResultRender(siemensTcpNet.Write(strAddress, fData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写Double类型数据(S7)
        /// </summary>
        /// <param name="strAddress"></param>
        /// <param name="dData"></param>
        /// <returns></returns>
        public static bool WriteDouble(string strAddress, Double dData)
        {
            try
            {
                // A double is written as eight bytes.
                return writeResultRender(siemensTcpNet.Write(strAddress, dData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写string类型数据(S7)
        /// </summary>
        /// <param name="strAddress">地址</param>
        /// <param name="strData">数据</param>
        /// <returns></returns>
        public static bool WriteString(string strAddress, string strData)
        {
            try
            {
                // No length is given, so the library decides from the text how many bytes to
                // write.
                return writeResultRender(siemensTcpNet.Write(strAddress, strData), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写string类型数据(S7)
        /// </summary>
        /// <param name="strAddress">地址</param>
        /// <param name="strData">数据</param>
        /// <param name="length">数据长度</param>
        /// <returns></returns>
        public static bool WriteString(string strAddress, string strData, int length)
        {
            try
            {
                // length goes to the library together with the text, through its three-argument
                // Write overload.
                return writeResultRender(siemensTcpNet.Write(strAddress, strData, length), strAddress);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }



        #endregion
    }
}
