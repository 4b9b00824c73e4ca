/*
 * Resolves named PLC signals to addresses through a configuration-backed table, then reads and
 * writes their values over either Modbus TCP or a Siemens S7-1200 connection, as chosen by
 * ConfigPlc.PlcType. Each table entry is a string array: slot 0 holds a type tag from
 * SignalTypeDfn, slot 1 the address, and slot 2 a bit index or a length. Most reads decode a byte
 * buffer taken from the active connection object, which PlcReadBuffer refreshes; GetS7Data_R and
 * the string path of GetS7String_R query the S7 device directly. Writes are usually queued as
 * PlcWriteObj items through InsertWriteQueue. A background thread started by InitWritePlcThread
 * takes them off one at a time and picks the write call from the value's runtime type.
 */
using BaseFunction;
using HslCommunication.Profinet.Siemens;
using PLCModule;
using System;
using System.Threading;
using System.Windows.Forms;

namespace LansaTec
{
    /// <summary>
    /// Static facade whose members all share m_FormPlcAddr, the PLC type and settings in ConfigPlc,
    /// and the connection objects HslModbusTcpObj and HslSiemensS7Obj.
    /// </summary>
    class PlcObject
    {
      /// <summary>
      /// Address table used by every lookup below. It is built once, when the class is first used,
      /// from the S7-1200 type constant and the config file path. Its DictPlcAddr_Read and
      /// DictPlcAddr_Write dictionaries map a signal name to the three-slot string array.
      /// </summary>
      public static PlcAddrSetup m_FormPlcAddr = new PlcAddrSetup(ConfigDfn.S7_1200_PLC, ConfigDfn.strConfigFile);
        #region write plc function

        /// <summary>
        /// Returns object because the address form depends on the PLC type: a boxed int for Modbus,
        /// a string for S7, and an empty string for any other type. The write table is searched
        /// first, so a name present in both tables resolves to its write entry. InsertWriteQueue
        /// stores this value as is, and WriteIntoPLC later unboxes or casts it to match.
        /// </summary>
        static public object GetAddr_W(string strName)
        {
            // Modbus TCP and RTU share this branch, and slot 1 must hold a decimal register
            // number.
            if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC || ConfigPlc.PlcType == ConfigDfn.MODBUS_RTU_PLC)
            {
                if (m_FormPlcAddr.DictPlcAddr_Write.ContainsKey(strName))
                {
                    string[] strAddr = m_FormPlcAddr.DictPlcAddr_Write[strName];

                    int iAddr = GetIntFromString(strAddr[1]);
                    // A bad slot 1 is only logged. -1 is returned either way, the same value an
                    // unknown name gets below.
                    if (-1 == iAddr)
                    {
                        Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[2]);
                    }

                    return iAddr;
                }
                else if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
                {
                    string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                    int iAddr = GetIntFromString(strAddr[1]);
                    if (-1 == iAddr)
                    {
                        Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[2]);
                    }

                    return iAddr;
                }
                else
                {
                    Console.WriteLine("获取PLC地址失败：变量名不存在：" + strName);

                    return (-1);
                }
            }

            else if (ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
            {
                // S7 write entries join slot 1 and a non-empty slot 2 with a dot. For example,
                // slot 1 "100" and slot 2 "3" give "100.3". WriteIntoPLC later maps this text
                // through PlcAddrSetup.GetS7WriteAddr.
                if (m_FormPlcAddr.DictPlcAddr_Write.ContainsKey(strName))
                {
                    string[] strAddr = m_FormPlcAddr.DictPlcAddr_Write[strName];

                    string strS7WriteAddr = strAddr[1];
                    if (!string.IsNullOrEmpty(strAddr[2]))
                    {
                        strS7WriteAddr = strS7WriteAddr + "." + strAddr[2];
                    }

                    // This log is reached only when both slots are empty, since a non-empty slot 2
                    // always adds a dot and makes the result non-empty.
                    if (string.IsNullOrEmpty(strS7WriteAddr))
                    {
                        Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strS7WriteAddr);
                    }



                    return strS7WriteAddr;
                }
                else if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
                {
                    // A read entry used for writing contributes slot 1 only; its slot 2 is not
                    // appended here.
                    string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                    string s7WriteAddr = strAddr[1];

                    if (string.IsNullOrEmpty(s7WriteAddr))
                    {
                        Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[2]);
                    }

                    return s7WriteAddr;
                }
                else
                {
                    Console.WriteLine("获取PLC地址失败：变量名不存在：" + strName);

                    // The empty string is the S7 failure value. WriteIntoPLC tests for it only
                    // after attempting the write.
                    return ("");
                }
            }
            else
            {
                return "";
            }
        }

        /**************************************************************************
**  Function    :   GetIndexLength_W()
**  Description :   读取拣料区plc变量对应的长度
**  Return      :   int
**************************************************************************/
        static public int GetIndexLength_W(string strName)
        {
            // Searches only the write table and parses slot 2, which holds a bit index or a string
            // length depending on the entry's type. -1 covers both an unknown name and an
            // unparsable slot.
            if (m_FormPlcAddr.DictPlcAddr_Write.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Write[strName];

                int iLength = GetIntFromString(strAddr[2]);
                if (-1 == iLength)
                    Console.WriteLine("获取PLC写地址Index或长度出错：名字=" + strName + ", 地址=" + strAddr[1]);

                return (iLength);
            }
            else
            {
                Console.WriteLine("获取PLC写地址：变量名不存在：" + strName);
            }

            return (-1);
        }

        #endregion

        #region Read plc function

        /// <summary>
        /// Works like the Modbus branch of GetAddr_W but with the lookup order reversed, so the
        /// read table wins when a name is in both. Slot 1 is always parsed as an int, so address
        /// text that is not a decimal number gives -1.
        /// </summary>
        static public int GetAddr_R(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                int iAddr = GetIntFromString(strAddr[1]);
                if (-1 == iAddr)
                    Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[2]);

                return (iAddr);
            }
            else if (m_FormPlcAddr.DictPlcAddr_Write.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Write[strName];

                int iAddr = GetIntFromString(strAddr[1]);
                if (-1 == iAddr)
                    Console.WriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[2]);

                return (iAddr);
            }
            else
            {
                Console.WriteLine("获取PLC地址失败：变量名不存在：" + strName);
            }

            return (-1);
        }

        /**************************************************************************
        **  Function    :   GetIndexLength_R()
        **  Description :   读取拣料区plc变量对应的长度
        **  Return      :   int
        **************************************************************************/
        static public int GetIndexLength_R(string strName)
        {
            // Read-table counterpart of GetIndexLength_W. The write table is not consulted, so a
            // write-only name logs as missing.
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                int iLength = GetIntFromString(strAddr[2]);
                if (-1 == iLength)
                {
                    Console.WriteLine("获取PLC读地址Index或长度出错：名字=" + strName + ", 地址=" + strAddr[1]);
                }

                return (iLength);
            }
            else
            {
                Console.WriteLine("获取PLC读地址：变量名不存在：" + strName);
            }

            return (-1);
        }



        /**************************************************************************
        **  Function    :   GetIntFromString()
        **  Parameter   :   strInput -- 输入地址字符串
        **  Description :   从字符串转化为int型数据
        **  Return      :   返回转化后的整形int数据，失败返回-1
        **************************************************************************/
        static private int GetIntFromString(string strInput)
        {
            // Parses base 10 with Convert.ToInt32, so "120" gives 120. Empty text or any exception
            // during parsing gives -1. The length check sits outside the try, so a null input
            // throws NullReferenceException to the caller. A configured "-1" cannot be told apart
            // from a failure.
            if (strInput.Length > 0)
            {
                try
                {
                    return System.Convert.ToInt32(strInput, 10);
                }
                catch
                {
                    return (-1);
                }
            }
            else
                return (-1);
        }

        

        /// <summary>
        /// Returns the ReadDataBytes buffer of whichever connection object matches the PLC type.
        /// Any other type, Modbus RTU included, gives null, which the buffer readers then hand to
        /// PlcMath.
        /// </summary>
        static public byte[] GetPlcReadDatas()
        {
            switch (ConfigPlc.PlcType)
            {
                case ConfigDfn.MODBUS_TCP_PLC:
                    return HslModbusTcpObj.ReadDataBytes;
                case ConfigDfn.S7_1200_PLC:
                    return HslSiemensS7Obj.ReadDataBytes;
            }

            return null;
        }

        /// <summary>
        /// Decodes from the read buffer with offsets taken relative to PlcAddrSetup.StartAddr. A
        /// bool entry yields 1 or 0 from the address in slot 1 and the bit in slot 2. A word entry
        /// yields the value from PlcMath.GetPlcData. Every failure returns -1, so a word that
        /// really holds -1 looks the same as a failure.
        /// </summary>
        static public int GetData_R(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.Bool)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    int iBit = GetIntFromString(strAddr[2]);

                    if (iAddr >= 0 && iBit >= 0)
                    {
                        bool bData = PlcMath.GetPlcBit(GetPlcReadDatas(), iAddr, iBit, PlcAddrSetup.StartAddr);
                        if (bData)
                            return (1);
                        else
                            return (0);
                    }
                }

                else if (strAddr[0] == SignalTypeDfn.Word)
                {
                    int iAddr = GetIntFromString(strAddr[1]);

                    if (iAddr >= 0)
                    {
                        return PlcMath.GetPlcData(GetPlcReadDatas(), iAddr, PlcAddrSetup.StartAddr);
                    }
                }

                // This second parse only decides whether to log. A bad address is reported, while
                // a known name with an unhandled type, or a bool entry with a bad bit, returns -1
                // silently.
                int iTempAddr = GetIntFromString(strAddr[1]);
                if (-1 == iTempAddr)
                    MyBase.TraceWriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[1]);
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            return (-1);
        }


        /// <summary>
        /// Decodes a string entry from the read buffer, using slot 2 as its length. NUL characters
        /// become spaces so the length is kept: "AB\0\0" comes back as "AB" followed by two spaces.
        /// Every failure returns an empty string.
        /// </summary>
        static public string GetString_R(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.String)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    int iLength = GetIntFromString(strAddr[2]);

                    if (iAddr >= 0 && iLength >= 0)
                    {
                        string strData = PlcMath.GetPlcString(GetPlcReadDatas(), iAddr, PlcAddrSetup.StartAddr, iLength);
                        strData = strData.Replace('\0', ' ');
                        return (strData);
                    }
                }

                // 如果字符串地址无法读取，则尝试以int类型读取
                else if (strAddr[0] == SignalTypeDfn.Word)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    if (iAddr >= 0)
                    {
                        // The register value is returned as decimal text, so a register holding 42
                        // gives "42".
                        int iData = PlcMath.GetPlcData(GetPlcReadDatas(), iAddr, PlcAddrSetup.StartAddr);
                        return (iData.ToString());

                    }
                }

                // As in GetData_R, this parse only selects whether a log message is written.
                int iTempAddr = GetIntFromString(strAddr[1]);
                if (-1 == iTempAddr)
                    MyBase.TraceWriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[1]);
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            return ("");
        }

        /**************************************************************************
**  Function    :   PlcWriteInt()
**  Parameter   :   Addr -- 写地址;
**                  data -- 写数据
**  Description :   写数据至PLC
**  Return      :   写成功返回true， 失败返回false
**************************************************************************/
        static public bool PlcWriteInt(object Addr, int data)
        {
            // Writes only under Modbus TCP with a live connection; every other path returns false.
            // Addr must be a boxed int. Unboxing anything else, such as a string or a boxed
            // ushort, throws InvalidCastException, which the catch logs before returning false.
            // The value is cast to short, so 70000 is written as 4464 and 40000 as -25536.
            try
            {
                // A negative address, such as -1 from a failed GetAddr_W lookup, skips the write
                // and returns false.
                if ((int)(Addr) >= 0)
                {
                    if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                    {
                        if (HslModbusTcpObj.bConnected)
                        {
                            bool bRet = HslModbusTcpObj.WriteShort(((int)Addr).ToString(), (short)data);
                            if (!bRet)
                            {
                                MyBase.TraceWriteLine("写入PLC失败：地址为" + ((int)Addr).ToString() + " ;值为：" + data.ToString());
                            }
                            return bRet;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：地址=" + Addr?.ToString() + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Convert.ToUInt16 accepts a boxed int, a boxed ushort or numeric text. A value of -1 or
        /// anything above 65535 throws OverflowException, and non-numeric text throws
        /// FormatException; both are caught and end in false. A null address converts to 0 and
        /// fails the &gt; 0 test. Only Modbus TCP writes.
        /// </summary>
        static public bool WritePlcValue(object StartAddr, string Value, bool PositiveSequence = true)
        {
            try
            {
                // 地址从1开始
                if (Convert.ToUInt16(StartAddr) > 0)
                {
                    if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                    {
                        if (HslModbusTcpObj.bConnected)
                        {
                            // The address is converted again to get the ushort whose decimal text
                            // names the register; a boxed int 120 becomes "120".
                            ushort iAddr = Convert.ToUInt16(StartAddr);
                            return HslModbusTcpObj.WriteString(iAddr.ToString(), Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：StartAddr=" + StartAddr?.ToString() + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Same checks as the overload above, but length is passed on to WriteString unchanged.
        /// WriteIntoPLC supplies the queued item's WriteLength here, which is -1 unless a length
        /// was given.
        /// </summary>
        static public bool WritePlcValue(object StartAddr, string Value, int length, bool PositiveSequence = true)
        {
            try
            {
                // 地址从1开始
                if (Convert.ToUInt16(StartAddr) > 0)
                {
                    if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                    {
                        if (HslModbusTcpObj.bConnected)
                        {
                            ushort iAddr = Convert.ToUInt16(StartAddr);
                            return HslModbusTcpObj.WriteString(iAddr.ToString(), Value, length);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：StartAddr=" + StartAddr?.ToString() + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Uses Convert.ToInt32 instead of ToUInt16, so -1 fails the &gt; 0 test without an
        /// exception. Text that is not a number or is out of int range still throws and is caught.
        /// </summary>
        static public bool WritePlcValue(object StartAddr, float Value, bool PositiveSequence = true)
        {
            try
            {
                PositiveSequence = ConfigPlc.bPositiveSequence;

                // Convert accepts the boxed int of GetAddr_W and the boxed ushort of WriteIntoPLC.
                if (Convert.ToInt32(StartAddr) > 0)
                {
                    if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                    {
                        if (HslModbusTcpObj.bConnected)
                        {
                            // The address is passed as its ToString text, so a boxed int 120 and a
                            // boxed ushort 120 both become "120".
                            return HslModbusTcpObj.WriteFloat(StartAddr.ToString(), Value);
                        }
                    }



                }

            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：StartAddr=" + StartAddr?.ToString() + "\r\n ex=" + ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// Same gate as the string overload: Convert.ToUInt16 must succeed, the address must be
        /// above zero, the type must be Modbus TCP and the connection live. The value goes to
        /// WriteDouble with the address as text.
        /// </summary>
        static public bool WritePlcValue(object StartAddr, double Value, bool PositiveSequence = true)
        {
            try
            {
                PositiveSequence = ConfigPlc.bPositiveSequence;
                if (Convert.ToUInt16(StartAddr) > 0)
                {
                    if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                    {
                        if (HslModbusTcpObj.bConnected)
                        {
                            return HslModbusTcpObj.WriteDouble(StartAddr.ToString(), Value);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：StartAddr=" + StartAddr?.ToString() + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /**************************************************************************
**  Function    :   WritePlcValue()
**  Parameter   :   StartAddrName -- 信号名;
**                  Value -- Data;
**                  PositiveSequence -- Positive Sequence
**  Description :   写func接口
**  Return      :   写成功返回true， 失败返回false
**************************************************************************/
        static public bool WritePlcValue(string StartAddrName, string Value, bool PositiveSequence = true)
        {
            // Resolves the name with GetAddr_W and delegates. Under S7 the returned text either
            // converts as a number and then fails the Modbus TCP check, or it throws inside the
            // delegate and is logged there, so this path writes only under Modbus TCP. The outer
            // catch covers exceptions from the lookup itself, such as a short slot array.
            try
            {
                // Under Modbus GetAddr_W returns a boxed int, which the overload it calls converts.
                object StartAddr = PlcObject.GetAddr_W(StartAddrName);

                return WritePlcValue(StartAddr, Value, PositiveSequence);
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Unlike the other name-based overloads, this one forwards ConfigPlc.bPositiveSequence
        /// instead of the caller's flag.
        /// </summary>
        static public bool WritePlcValue(string StartAddrName, float Value, bool PositiveSequence = true)
        {
            try
            {
                object StartAddr = PlcObject.GetAddr_W(StartAddrName);


                // The boxed int from GetAddr_W is converted by the float overload, so this path
                // reaches WriteFloat.
                return WritePlcValue(StartAddr, Value, ConfigPlc.bPositiveSequence);
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }
        /// <summary>
        /// Resolves and delegates like the string version. The double overload keeps the Modbus
        /// TCP-only gate.
        /// </summary>
        static public bool WritePlcValue(string StartAddrName, double Value, bool PositiveSequence = true)
        {
            try
            {
                object StartAddr = PlcObject.GetAddr_W(StartAddrName);
                return WritePlcValue(StartAddr, Value, PositiveSequence);
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }
        //S7_1200用函数
        /**************************************************************************
**  Function    :   GetS7Data_R()
**  Parameter   :   strName --变量名称
** return 返回  失败返回-1，int返回原值
**************************************************************************/
        static public int GetS7Data_R(string strName)
        {
            // Unlike GetData_R, this reads straight from the S7 device through HslSiemensS7Obj,
            // passing slot 1 as the address text. Slot 2 is not used, so any bit position has to
            // be part of slot 1. Bool gives 1 or 0, word gives the short widened to int, and a
            // failed read logs and gives -1.
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];
                if (strAddr[0] == SignalTypeDfn.Bool)
                {
                    string s7Addr = strAddr[1];
                    bool data = false;
                    if (HslSiemensS7Obj.ReadBool(s7Addr, out data))
                    {
                        if (data)
                            return (1);
                        else
                            return (0);
                    }
                    else
                    {
                        MyBase.TraceWriteLine("读PLC读地址" + s7Addr + "失败！");
                        return -1;
                    }

                }
                else if (strAddr[0] == SignalTypeDfn.Word)
                {
                    string s7Addr = strAddr[1];
                    short data = 0;
                    if (HslSiemensS7Obj.ReadShort(s7Addr, out data))
                        return data;
                    else
                    {
                        MyBase.TraceWriteLine("读PLC读地址" + s7Addr + "失败！");
                        return -1;
                    }

                }
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            // Known names of other types, byte and single included, return -1 without a log.
            return (-1);
        }
        /// <summary>
        /// A string entry is read from the device, with slot 2 cast to ushort as its length, and
        /// NULs become spaces as in GetString_R. A word entry is decoded from the read buffer with
        /// the PlcAddrSetup.StartAddr offset, and its slot 1 must be a plain decimal number.
        /// </summary>
        static public string GetS7String_R(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.String)
                {
                    string s7Addr = strAddr[1];
                    // A bad length gives -1 and no read is issued.
                    int iLength = GetIntFromString(strAddr[2]);

                    if (!string.IsNullOrEmpty(s7Addr) && iLength >= 0)
                    {
                        string strData = "";
                        if (HslSiemensS7Obj.ReadString(s7Addr, (ushort)iLength, out strData))
                        {
                            strData = strData.Replace('\0', ' ');
                            return (strData);
                        }
                        else
                        {
                            MyBase.TraceWriteLine("读PLC读地址" + s7Addr + "失败！");
                            return "";
                        }
                       
                    }
                }

                // 如果字符串地址无法读取，则尝试以int类型读取
                else if (strAddr[0] == SignalTypeDfn.Word)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    if (iAddr >= 0)
                    {
                        int iData = PlcMath.GetPlcData(GetPlcReadDatas(), iAddr, PlcAddrSetup.StartAddr);
                        return (iData.ToString());

                    }
                }

               
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            // Unknown names are logged. A string entry with an empty address or a bad length, or
            // an entry of any other type, returns an empty string without a log.
            return ("");
        }
        /**************************************************************************
        **  Function    :   GetS7ByteData()
        **  Parameter   :   strName --变量名称
        ** return 返回    失败返回0，byte返回原值
        **************************************************************************/
        static public byte GetS7ByteData(string strName)
        {
            // Decodes from the read buffer with PlcAddrSetup.S7ReadOffsetAddr as the base offset,
            // parsed by int.Parse on each call. Offset text that is not a number throws
            // FormatException, which this method does not catch. A bool entry yields 1 or 0 and a
            // byte entry its stored byte. Every failure yields 0, the same as a false bit or a
            // zero byte.
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.Bool)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    int iBit = GetIntFromString(strAddr[2]);

                    if (iAddr >= 0 && iBit >= 0)
                    {
                        bool bData = PlcMath.GetS7BoolData(GetPlcReadDatas(), iAddr, int.Parse(PlcAddrSetup.S7ReadOffsetAddr),iBit);
                        if (bData)
                            return (1);
                        else
                            return (0);
                    }
                }
                else if (strAddr[0] == SignalTypeDfn.Byte)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    
                    if (iAddr >= 0)
                    {
                        return PlcMath.GetS7ByteData(GetPlcReadDatas(), iAddr, int.Parse(PlcAddrSetup.S7ReadOffsetAddr));
                    }
                }


                // Logs only for an unparsable address; the result is 0 either way.
                int iTempAddr = GetIntFromString(strAddr[1]);
                if (-1 == iTempAddr)
                    MyBase.TraceWriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[1]);
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            return (0);
        }

        /// <summary>
        /// Buffer-based counterpart of GetS7String_R: a string entry is decoded at the S7 read
        /// offset with slot 2 as its length, and NULs become spaces. The word fallback uses
        /// GetPlcData with PlcAddrSetup.StartAddr, the same offset as GetData_R, not the S7 offset.
        /// </summary>
        static public string GetS7StringData(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.String)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    int iLength = GetIntFromString(strAddr[2]);

                    if (iAddr >= 0 && iLength >= 0)
                    {
                        string strData = PlcMath.GetS7StringData(GetPlcReadDatas(), iAddr, int.Parse(PlcAddrSetup.S7ReadOffsetAddr), iLength);
                        strData = strData.Replace('\0', ' ');
                        return (strData);
                    }
                }

                // 如果字符串地址无法读取，则尝试以int类型读取
                else if (strAddr[0] == SignalTypeDfn.Word)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    if (iAddr >= 0)
                    {
                        int iData = PlcMath.GetPlcData(GetPlcReadDatas(), iAddr, PlcAddrSetup.StartAddr);
                        return (iData.ToString());

                    }
                }

                int iTempAddr = GetIntFromString(strAddr[1]);
                if (-1 == iTempAddr)
                    MyBase.TraceWriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[1]);
            }
            else
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

            return ("");
        }

        /// <summary>
        /// Only single entries are decoded, from the read buffer at slot 1 plus the S7 read offset.
        /// The last argument to GetPlcSingleS7 is always false here. Every failure returns -1.0f,
        /// which a real reading of -1 would also match.
        /// </summary>
        static public float GetS7Float_R(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Read.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Read[strName];

                if (strAddr[0] == SignalTypeDfn.Single)
                {
                    int iAddr = GetIntFromString(strAddr[1]);

                    if (iAddr >= 0)
                    {
                        return PlcMath.GetPlcSingleS7(GetPlcReadDatas(), iAddr, int.Parse( PlcAddrSetup.S7ReadOffsetAddr),false);
                    }
                }

                int iTempAddr = GetIntFromString(strAddr[1]);
                if (-1 == iTempAddr)
                    MyBase.TraceWriteLine("获取PLC读地址出错：名字=" + strName + ", 地址=" + strAddr[1]);

                return (-1.0f);
            }
            else
            {
                MyBase.TraceWriteLine("获取PLC读地址：变量名不存在：" + strName);

                return (-1.0f);
            }
        }

        /// <summary>
        /// Writes only when the PLC type is S7-1200 and the connection is live. Addr is passed to
        /// the library as given. A disconnected S7 falls out of the if and returns false at the end
        /// without a log.
        /// </summary>
        static public bool S7WriteBool(string Addr, bool data)
        {
            try
            {
                if (ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
                {
                    if (HslSiemensS7Obj.bConnected)
                    {
                        return HslSiemensS7Obj.WriteBool(Addr, data);
                    }

                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：地址=" + Addr + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Same gate as S7WriteBool, but a write the library rejects is logged with its address and
        /// value.
        /// </summary>
        static public bool S7WriteByte(string Addr, byte data)
        {
            try
            {
                if (ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
                {
                    if (HslSiemensS7Obj.bConnected)
                    {
                        bool bRet = HslSiemensS7Obj.WriteByte(Addr, data);
                        if(!bRet)
                        {
                            MyBase.TraceWriteLine("写入PLC失败：地址为：" + Addr + "; 值为：" + data.ToString());
                        }
                        return bRet;
                    }
                        
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：地址=" + Addr + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }
        /// <summary>
        /// Writes a 16-bit short even though the parameter is a float. The cast drops the fraction,
        /// so 12.7 becomes 12. It checks for a live connection and a non-empty address but not the
        /// PLC type. WriteIntoPLC calls it with an int, which converts implicitly to float.
        /// </summary>
        static public bool S7WriteInt(string StartAddrName, float Value, bool PositiveSequence = true)
        {
            try
            {
                if (!string.IsNullOrEmpty(StartAddrName))
                {
                    if (HslSiemensS7Obj.bConnected)
                    {
                        return HslSiemensS7Obj.WriteShort(StartAddrName, (short)Value);
                    }
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }
        /// <summary>
        /// The S7WritePlcValue overloads check only the connection, not the PLC type or the address
        /// text, and return the library call's result directly.
        /// </summary>
        static public bool S7WritePlcValue(string StartAddrName, float Value, bool PositiveSequence = true)
        {
            try
            {
                if (HslSiemensS7Obj.bConnected)
                {
                    return HslSiemensS7Obj.WriteFloat(StartAddrName, Value);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        static public bool S7WritePlcValue(string StartAddrName, double Value, bool PositiveSequence = true)
        {
            try
            {
                if (HslSiemensS7Obj.bConnected)
                {
                    return HslSiemensS7Obj.WriteDouble(StartAddrName, Value);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        static public bool S7WritePlcValue(string StartAddrName, string Value, bool PositiveSequence = true)
        {
            try
            {
                if (HslSiemensS7Obj.bConnected)
                {
                    return HslSiemensS7Obj.WriteString(StartAddrName, Value);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// length is passed to WriteString unchanged. WriteIntoPLC supplies the item's WriteLength,
        /// which is -1 when no length was queued.
        /// </summary>
        static public bool S7WritePlcValue(string StartAddrName, string Value, int length, bool PositiveSequence = true)
        {
            try
            {
                if (HslSiemensS7Obj.bConnected)
                {
                    return HslSiemensS7Obj.WriteString(StartAddrName, Value,length);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("写PLC参数出错：SignalName=" + StartAddrName + "\r\n ex=" + ex.ToString());
            }

            return (false);
        }
        #endregion

        /// <summary>
        /// Returns whether the read succeeded; the result refreshes ReadDataBytes, which the
        /// buffer readers above rely on.
        /// </summary>
        static public bool PlcReadBuffer(int StartAddr, int Length)
        {
            // Modbus reads Length units starting at the decimal register StartAddr, while S7 first
            // maps the number through PlcAddrSetup.GetS7WriteAddr. Length is cast to ushort, so
            // 70000 would request 4464. Other types, Modbus RTU included, return false without
            // reading.
            try
            {
                if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
                {
                    return HslModbusTcpObj.ReadDatas(StartAddr.ToString(), (ushort)Length);
                }
                else if(ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
                {
                    return HslSiemensS7Obj.ReadDatas(PlcAddrSetup.GetS7WriteAddr(StartAddr.ToString()), (ushort)Length);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine("读PLC数据出错：StartAddr=" + StartAddr.ToString() +
                    ",长度=" + Length.ToString() +
                    "\r\n ex=" + ex.ToString());
            }

            return (false);
        }

        /// <summary>
        /// Asks the active connection object. Any other type reports false, which makes
        /// WriteIntoPLC leave queued items where they are.
        /// </summary>
        static public bool IsPlcConnected()
        {
            if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
            {
                return HslModbusTcpObj.GetConnectStatus();
            }
            else if(ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
            {
                return HslSiemensS7Obj.GetConnectStatus();
            }
            return false;
        }

        /// <summary>
        /// Modbus TCP connects with ConfigPlc's IP, port and MAC. The port text goes through
        /// Convert.ToUInt16 outside any try, so a non-numeric port throws to the caller. S7 always
        /// connects as an S1200 using the IP, and bShowTip reaches only the Modbus path. Modbus RTU
        /// falls into the unknown-type branch here.
        /// </summary>
        static public bool ConnectPlc(bool bShowTip = true)
        {
            if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
            {
                if (HslModbusTcpObj.ConnectPlc(ConfigPlc.strIP, System.Convert.ToUInt16(ConfigPlc.strPort), ConfigPlc.strMac, bShowTip))
                {
                    MyBase.TraceWriteLine("PLC Modbus TCP连接成功。");
                    return true;
                }
                else
                {
                    MyBase.TraceWriteLine("PLC Modbus TCP 连接失败");
                }

            }
            else if (ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
            {
                if (HslSiemensS7Obj.ConnectPlc(SiemensPLCS.S1200, ConfigPlc.strIP, true))
                {
                    MyBase.TraceWriteLine("PLC S7连接成功。");
                    return true;
                }
                else
                {
                    MyBase.TraceWriteLine("PLC S7连接失败。");
                }

            }
            else
            {
                MyBase.TraceWriteLine("PLC Type is not existed! Type=" + ConfigPlc.PlcType.ToString());
            }

            return (false);
        }
        /// <summary>
        /// Closes only the connection matching the current type. If PlcType changes after
        /// connecting, the earlier connection is not closed by this call.
        /// </summary>
        static public void ClosePlc()
        {
            if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC)
            {
                HslModbusTcpObj.ClosePlc();
            }
            else if(ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
            {
                HslSiemensS7Obj.ClosePlc();
            }
        }


        ///************************************************
        ///*
        ///* 插入队列接口
        /// dataEvent plcWriteObj  通过InsertWriteQueue函数过来的Value传入，通过参数整理转态后放到PLC插入队列
        /// Name dataEvent plcWriteObj
        /// return voi
        /// Date  2017/05/20
        /// Edit  2021/11/23
        ///*
        ///************************************************/
        static public void InsertWriteQueue(string strAddrName, object Value)
        {
            // The address is resolved now, under the current PLC type, so the queued item holds a
            // boxed int for Modbus or a string for S7. An unknown name is still queued, with -1 or
            // an empty string, and WriteIntoPLC reports it only after trying the write.
            PlcWriteObj plcWriteObj = new PlcWriteObj();
            plcWriteObj.WriteAddr = GetAddr_W(strAddrName);
            plcWriteObj.WriteValue = Value;
            PlcWriteManager.Instance.InsertQueue(plcWriteObj);
        }
        /// ///************************************************
        ///*
        ///* 插入队列接口
        /// dataEvent plcWriteObj  通过InsertWriteQueue函数过来的Value传入，通过参数整理转态后放到PLC插入队列
        /// Name dataEvent plcWriteObj
        /// return voi
        /// Date  2017/05/20
        /// Edit  2021/11/23
        ///*
        ///************************************************/
        static public void InsertWriteQueue(string strAddrName, object Value,int iLength)
        {
            PlcWriteObj plcWriteObj = new PlcWriteObj();
            plcWriteObj.WriteAddr = GetAddr_W(strAddrName);
            plcWriteObj.WriteValue = Value;
            // WriteLength matters only to the string branches of WriteIntoPLC; the other enqueue
            // overloads leave it at -1.
            plcWriteObj.WriteLength = iLength;
            PlcWriteManager.Instance.InsertQueue(plcWriteObj);
        }
        /// <summary>
        /// Each failure gets its own code: -1 for an unparsable or negative address or length, -2
        /// for a non-string entry, and -3 for a name missing from the write table. Slot 1 is parsed
        /// only as a validity check, so S7 address text that is not a decimal number gives -1.
        /// </summary>
        static public int  GetWriteStringLength(string strName)
        {
            if (m_FormPlcAddr.DictPlcAddr_Write.ContainsKey(strName))
            {
                string[] strAddr = m_FormPlcAddr.DictPlcAddr_Write[strName];

                if (strAddr[0] == SignalTypeDfn.String)
                {
                    int iAddr = GetIntFromString(strAddr[1]);
                    int iLength = GetIntFromString(strAddr[2]);

                    if (iAddr >= 0 && iLength >= 0)
                    {
                       return iLength;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -2;
                }
            }
            else
            {
                return -3;
            }
        }
        /// ///************************************************
        ///*
        ///* 插入队列接口
        /// dataEvent plcWriteObj  通过InsertWriteQueue函数过来的Value传入，通过参数整理转态后放到PLC插入队列
        /// Name dataEvent plcWriteObj
        /// return voi
        /// Date  2017/05/20
        /// Edit  2021/11/23
        ///*
        ///************************************************/
        static public void InsertWriteQueue(object Addr, object Value)
        {
            // Takes the address as is, so the caller must match the form WriteIntoPLC expects. A
            // string under Modbus reaches the (int) cast after the switch and throws there. An int
            // under S7 throws at the (string) cast before any write. Either way the outer catch
            // logs the error and the item is gone.
            PlcWriteObj plcWriteObj = new PlcWriteObj();
            plcWriteObj.WriteAddr = Addr;
            plcWriteObj.WriteValue = Value;
            PlcWriteManager.Instance.InsertQueue(plcWriteObj);
        }

        /// ************************************************
        ///*
        ///* 写队列到PLC接口
        ///* 
        ///* Name WriteIntoPLC
        ///* return void
        ///* Date  2017/05/20
        ///* Edit  2017/06/07
        ///*
        ///*************************************************/
        static public void WriteIntoPLC()
        {
            // Handles at most one queued item per call, so it has to be called in a loop, as
            // ThreadWritePLC does. An item is dequeued only while IsPlcConnected is true, so
            // writes wait in the queue during a disconnect. Any exception is logged, and the item
            // already taken, if any, is dropped.
            try
            {
                if (PlcWriteManager.Instance.isExitData())
                {
                    if (IsPlcConnected())
                    {
                        PlcWriteObj data = PlcWriteManager.Instance.OutQueue();
                        if (ConfigPlc.PlcType == ConfigDfn.MODBUS_TCP_PLC || ConfigPlc.PlcType == ConfigDfn.MODBUS_RTU_PLC)
                        {
                            if (data != null)
                            {
                                // Dispatch uses the runtime type name in lower case: a boxed int
                                // gives "Int32" then "int32", and a float gives "single". Types
                                // with no case, such as Int64, or Boolean under Modbus, are
                                // dequeued and discarded without a write. A null WriteValue throws
                                // here.
                                string sType = data.WriteValue.GetType().Name;
                                string sValue = data.WriteValue.ToString();
                                switch (sType.ToLower())
                                {
                                    case "byte":
                                    case "int":
                                    case "int32":
                                    case "int16":
                                    case "uint":
                                    case "uint16":
                                    case "uint32":
                                        {
                                            // Values travel through ToString and int.Parse, so a
                                            // UInt32 above 2147483647 throws OverflowException and
                                            // is logged by the outer catch. PlcWriteInt then
                                            // truncates the value to 16 bits.
                                            PlcWriteInt((int)data.WriteAddr, int.Parse(sValue));
                                            break;
                                        }
                                    case "single":
                                    case "float":
                                        {
                                            // A float's type name is "Single". Convert.ToUInt16
                                            // hands the overload a boxed ushort, which it converts.
                                            WritePlcValue(Convert.ToUInt16(data.WriteAddr), ((float)data.WriteValue), true);
                                            break;
                                        }
                                    case "double":
                                        {
                                            // The double overload converts this boxed ushort, as
                                            // the float case above does.
                                            WritePlcValue(Convert.ToUInt16(data.WriteAddr), ((double)data.WriteValue), true);
                                            break;
                                        }
                                    case "string":
                                        // Strings use the length-aware overload with the item's
                                        // WriteLength, which is -1 unless the three-argument
                                        // InsertWriteQueue set it.
                                        WritePlcValue(Convert.ToUInt16(data.WriteAddr), data.WriteValue.ToString(), data.WriteLength, true);
                                        break;
                                }

                                // This address check runs after the write attempt. It shows a
                                // MessageBox on this thread, which blocks the write loop until the
                                // box is dismissed, and the item is not put back in the queue.
                                if ((int)(data.WriteAddr) < 0)
                                {
                                    MessageBox.Show("PLC地址格式错误，地址小于0");
                                }

                            }

                        }
                        // A separate if rather than else if; only one branch can match because
                        // PlcType holds a single value.
                        if (ConfigPlc.PlcType == ConfigDfn.S7_1200_PLC)
                        {
                            if (data != null)
                            {
                                string sType = data.WriteValue.GetType().Name;
                                string sValue = data.WriteValue.ToString();
                                // WriteAddr must be the string from GetAddr_W, and it is mapped
                                // through PlcAddrSetup.GetS7WriteAddr before every S7 write.
                                string sS7WriteAddr = PlcAddrSetup.GetS7WriteAddr((string)data.WriteAddr);
                                switch (sType.ToLower())
                                {
                                    case "bool":
                                    case "boolean":
                                        {
                                            // bool.Parse reads the ToString text, "True" or
                                            // "False", back into a bool.
                                            S7WriteBool(sS7WriteAddr, bool.Parse(sValue));
                                            break;
                                        }
                                    case "byte":
                                        {
                                            S7WriteByte(sS7WriteAddr, byte.Parse(sValue));
                                            break;
                                        }
                                    case "int":
                                    case "int16":
                                    case "uint":
                                    case "uint16":
                                    case "int32":
                                    case "uint32":
                                        {
                                            // Integer values, UInt16 and UInt32 included, end up
                                            // as shorts in S7WriteInt, so only values from -32768
                                            // to 32767 arrive unchanged.
                                            S7WriteInt(sS7WriteAddr, int.Parse(sValue));
                                            break;
                                        }
                                    case "single":
                                    case "float":
                                        {
                                            S7WritePlcValue(sS7WriteAddr, ((float)data.WriteValue), true);
                                            break;
                                        }
                                    case "double":
                                        {
                                            S7WritePlcValue(sS7WriteAddr, ((double)data.WriteValue), true);
                                            break;
                                        }

                                    case "string":
                                        S7WritePlcValue(sS7WriteAddr, ((string)data.WriteValue), data.WriteLength, true);
                                        break;
                                }

                                // An empty mapped address is reported after the switch, in the
                                // same blocking way as the Modbus check.
                                if (string.IsNullOrEmpty(sS7WriteAddr))
                                {
                                    MessageBox.Show("PLC地址格式错误，地址小于0");
                                }

                            }

                        }
                    }

                    // Also reached while disconnected, so a pending queue is polled every 5 ms
                    // until the connection returns.
                    Thread.Sleep(5);
                }
                else
                {
                    // An empty queue is polled every 100 ms. This limits how long a new item waits
                    // before its first attempt and how long a stop request takes to be noticed.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                MyBase.TraceWriteLine(ex.ToString());
            }

        }

        // PLC写线程句柄
        private static Thread m_ThreadWritePLC = null;
        /// <summary>
        /// Loop flag for ThreadWritePLC. Setting it false ends the thread after the current
        /// WriteIntoPLC call, which can include a sleep, a blocking library write or an open
        /// message box.
        /// </summary>
        public static bool bStartPlcThread = false;

        /// <summary>
        /// Each call builds a new thread. A freshly created thread is never alive, so the IsAlive
        /// test passes, the thread is started and the field's earlier reference is replaced. As a
        /// background thread it does not keep the process running on exit.
        /// </summary>
        public static void InitWritePlcThread()
        {
            bStartPlcThread = true;
            // 初始化PLC写线程
            m_ThreadWritePLC = new Thread(new ThreadStart(ThreadWritePLC));
            if (!m_ThreadWritePLC.IsAlive)
            {
                m_ThreadWritePLC.IsBackground = true;
                m_ThreadWritePLC.Start();
                MyBase.TraceWriteLine("启动PLC写线程！");
            }
        }

        /// <summary>
        /// Calls WriteIntoPLC over and over; the pacing comes from the sleeps inside it.
        /// </summary>
        private static void ThreadWritePLC()
        {
            while (bStartPlcThread)
            {
                WriteIntoPLC();
            }
        }

        /// <summary>
        /// True only while the thread runs and the flag is set. Before InitWritePlcThread the
        /// thread field is null, so reading this property then throws NullReferenceException.
        /// </summary>
        public static bool bWritePlcThreadStatus
        {
            get
            {
                return m_ThreadWritePLC.IsAlive && bStartPlcThread;
            }
        }
    }
    /// <summary>
    /// m_FormPlcAddr 变量类型名封装
    /// </summary>
    class SignalTypeDfn
    {
        /// <summary>
        /// These tags are compared with == against slot 0 of a table entry, which is
        /// case-sensitive, so the configuration must use these exact lowercase spellings.
        /// </summary>
        public const string Bool = "bool";
        public const string Byte = "byte";
        public const string Word = "word";
        public const string DWord = "dword";
        public const string Single = "single";
        public const string String = "string";
    }
   /// <summary>
   /// m_FormPlcAddr中变量名封装，若m_FormPlcAddr中变量名发生变动，其指向的可访问地址namevalue也会发生变化，同时会导致一些颜色设置无法获取导致错误。
   /// </summary>
    class PlcSignalDfn
    {
        /// <summary>
        /// These constants are passed as strName to the lookups above, and each value equals its
        /// constant's name. A name missing from the table makes the lookups log and return their
        /// failure values.
        /// </summary>
        public const string SoftLive = "SoftLive";
        public const string CMMStatus = "CMMStatus";
        public const string CmmError = "CmmError";
        public const string CMMResult = "CMMResult";
        public const string CMMResultClear = "CMMResultClear";
        public const string CMMForceUnload = "CMMForceUnload";
        public const string CMMResultKField = "CMMResultKField";
        public const string CMMResultBits = "CMMResultBits";
        public const string CMMResultDatas = "CMMResultDatas";
        public const string Year = "Year";
        public const string Mouth = "Mouth";
        public const string Day = "Day";
        public const string Hour = "Hour";
        public const string Minute = "Minute";
        public const string Second = "Second";
        public const string Week = "Week";
        public const string CoordX = "CoordX";
        public const string CoordY = "CoordY";
        public const string CoordZ = "CoordZ";
        public const string CallTray = "CallTray";//交互C+Y2二轴请求料盘
        public const string CancelCallTray = "CancelCallTray";
        public const string UnloadTray = "UnloadTray";//交互Y3-Y6三轴下料料盘
        public const string CancelUnloadTray = "CancelUnloadTray";
        public const string RFIDResult = "RFIDResult";
        public const string daoguienter = "daoguienter";

        //PLC地址
        public const string StartAddr = "StartAddr";
        public const string PlcLive = "PlcLive";
        public const string StartCmd = "StartCmd";
        public const string CmmHome = "CmmHome";
        public const string CmmPartOk = "CmmPartOk";
        public const string PlcMode = "PlcMode";
        public const string PlcAutoRunning = "PlcAutoRunning";
        public const string PartID = "PartID";
        public const string MachineID = "MachineID";
        public const string ProgramCode = "ProgramCode";

        public const string TrayStatus = "TrayStatus";//视觉向plc发送请求下料料盘状态
        
        public const string CallTFeedback = "CallTFeedback";
        public const string CallTFinishFlag = "CallTFinishFlag"; //PLC下料轨道完成
        public const string UnloadTFeedback = "UnloadTFeedback";  
        public const string UnloadTFinishFlag = "UnloadTFinishFlag";
        public const string RFIDResultFeedback = "RFIDResultFeedback";

    }
    /// <summary>
    /// 写队列插入类
    /// </summary>
    public class PlcWriteObj
    {
        /// <summary>
        /// Holds a boxed int for Modbus or a string for S7, as GetAddr_W returns; WriteIntoPLC
        /// casts it to the matching type.
        /// </summary>
        public object WriteAddr;
        /// <summary>
        /// Its runtime type selects the write branch in WriteIntoPLC, so a value boxed as Int64 or
        /// Decimal is dropped there.
        /// </summary>
        public object WriteValue;
        public int WriteLength;
        public int DataType = 0;  //0MODBUS，1SIEME
        public PlcWriteObj()
        {
            WriteAddr = null;
            WriteValue = null;
            // -1 means no length was given; only the string branches of WriteIntoPLC read this
            // field.
            WriteLength = -1;
        }
    }
}
