/*
 * Gathers two machine identifiers as text: the hardware address of the first adapter, in system
 * order, that is up and not loopback, and the computer name.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Covert
{
    /// <summary>
    /// 本机特征码，写入授权请求文件
    /// </summary>
    class GetSystemInfo
    {
        /// <summary>
        /// 特征码1：第一个运行中的非回环网卡的物理地址（十六进制）
        /// </summary>
        public static string GetCode1()
        {
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            // If no adapter qualifies, the result is an empty string; PhysicalAddress.ToString
            // writes hex digits with no separators.
            return adapter == null ? "" : adapter.GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// 特征码2：计算机名
        /// </summary>
        public static string GetCode2()
        {
            return Environment.MachineName;
        }
    }
}
