using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace BaseFunction
{
    class TcpBase
    {
        /// <summary> 使用cmd命令ping远端设备, 交给cmd主机进行处理, 解决了弹窗提示的问题 </summary>
        public static string CmdPing(string strIp)
        {
            // Only host-name, IPv4 and IPv6 style characters reach the command line. An empty or
            // null address skips the check.
            if (!string.IsNullOrEmpty(strIp) && !Regex.IsMatch(strIp, @"^[A-Za-z0-9\.\-:%]+$")) return "无法解析主机";

            Process pro = new Process();
            pro.StartInfo.FileName = "cmd.exe";
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.RedirectStandardInput = true;
            pro.StartInfo.RedirectStandardOutput = true;
            pro.StartInfo.RedirectStandardError = true;
            pro.StartInfo.CreateNoWindow = true;
            pro.Start();

            string Command = "ping -n 1 " + strIp;

            // The command goes through cmd's standard input; "exit" must follow or ReadToEnd waits
            // forever for the shell to close.
            pro.StandardInput.WriteLine(Command);
            pro.StandardInput.WriteLine("exit");

            string str = pro.StandardOutput.ReadToEnd();

            string stch;
            // The output is matched against English and Chinese ping text; any other wording falls
            // through and the raw output is returned. An unreachable reply counts as received, so
            // it is checked before the zero-loss text.
            if (str.Contains("Destination host unreachable.")) stch = "无法到达目的主机";
            else if (str.Contains("(0% loss)") || str.Contains("(0% 丢失)")) stch = "连接"; //如果有 0% lost 换成中文
            else if (str.Contains("Request timed out") || str.Contains("请求超时")) stch = "超时";
            else if (str.Contains("Unknown host") || str.Contains("无法解析主机")) stch = "无法解析主机";
            else if (str.Contains("请求找不到主机")) stch = "请求找不到主机";
            else stch = str;

            pro.Close();

            return stch;
        }
    }
}
