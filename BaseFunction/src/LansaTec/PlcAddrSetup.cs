/*
 * Builds the signal address tables from the configuration file. The constructor stores StartAddr,
 * Length, S7ReadOffsetAddr and S7DB from [PLC] in static fields. It then uses the value of each
 * public PlcSignalDfn field as a key in both address sections and keeps the comma-split value of
 * each key that is set.
 */
using BaseFunction;
using System.Collections.Generic;
using System.Reflection;

namespace LansaTec
{
    /// <summary>
    /// PLC信号地址表：信号名 -> {类型, 地址, 位号或长度}，读自配置文件的[PlcAddr_Read]和[PlcAddr_Write]段
    /// </summary>
    class PlcAddrSetup
    {
        public Dictionary<string, string[]> DictPlcAddr_Read = new Dictionary<string, string[]>();
        public Dictionary<string, string[]> DictPlcAddr_Write = new Dictionary<string, string[]>();

        /// <summary>
        /// Static, so each new PlcAddrSetup overwrites these for all callers; GetS7WriteAddr reads
        /// S7DB, which stays null until one is built.
        /// </summary>
        public static int StartAddr;
        public static int Length;
        public static string S7ReadOffsetAddr;
        public static string S7DB;

        public PlcAddrSetup(int plcType, string configFile)
        {
            StartAddr = FileIni.ReadInt(configFile, "PLC", "StartAddr");
            Length = FileIni.ReadInt(configFile, "PLC", "Length");
            S7ReadOffsetAddr = FileIni.ReadString(configFile, "PLC", "S7ReadOffsetAddr");
            S7DB = FileIni.ReadString(configFile, "PLC", "S7DB");

            foreach (FieldInfo field in typeof(PlcSignalDfn).GetFields())
            {
                string strName = (string)field.GetValue(null);
                Load(configFile, "PlcAddr_Read", strName, DictPlcAddr_Read);
                Load(configFile, "PlcAddr_Write", strName, DictPlcAddr_Write);
            }
        }

        private static void Load(string configFile, string section, string strName, Dictionary<string, string[]> dict)
        {
            string strValue = FileIni.ReadString(configFile, section, strName);
            // Missing or empty keys are skipped, so a signal may be in one table, both or neither;
            // parts keep their spaces, so "Int, 10" gives " 10".
            if (!string.IsNullOrEmpty(strValue))
                dict[strName] = strValue.Split(',');
        }

        /// <summary>
        /// 裸字节偏移（如"10"或"10.3"）前加S7DB，得到"DB1.10.3"；已带区域的地址原样返回
        /// </summary>
        public static string GetS7WriteAddr(string addr)
        {
            if (string.IsNullOrEmpty(addr) || char.IsLetter(addr[0]))
                return addr;
            return S7DB + "." + addr;
        }
    }
}
