/*
 * Holds static PLC connection settings, each read once from the [PLC] section of the configuration
 * file when the class is first used, so later edits to the file are not seen by these fields.
 */
using BaseFunction;

namespace LansaTec
{
    /// <summary>
    /// PLC连接参数，读自配置文件的[PLC]段
    /// </summary>
    class ConfigPlc
    {
        private const string Section = "PLC";

        public static int PlcType = FileIni.ReadInt(ConfigDfn.strConfigFile, Section, "PlcType");
        public static string strIP = FileIni.ReadString(ConfigDfn.strConfigFile, Section, "IP");
        public static string strPort = FileIni.ReadString(ConfigDfn.strConfigFile, Section, "Port");
        /// <summary>
        /// Modbus站号
        /// </summary>
        public static string strMac = FileIni.ReadString(ConfigDfn.strConfigFile, Section, "Station");
        public static bool bPositiveSequence = FileIni.ReadBool(ConfigDfn.strConfigFile, Section, "PositiveSequence");
    }
}
