using System;
using System.IO;

namespace LansaTec
{
    /// <summary>
    /// 配置常量：PLC类型编号与配置文件路径
    /// </summary>
    class ConfigDfn
    {
        public const int MODBUS_TCP_PLC = 0;
        public const int MODBUS_RTU_PLC = 1;
        public const int S7_1200_PLC = 2;

        /// <summary>
        /// Config/Config.ini beside the running program.
        /// </summary>
        public static string strConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Config.ini");

        /// <summary>
        /// 授权到期时间，关于窗口显示；nothing in this code reads a licence, so it stays empty.
        /// </summary>
        public static string strExpiredTime = "";
    }
}
