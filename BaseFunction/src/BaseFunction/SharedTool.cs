/*
 * Gives the calling thread Windows credentials of another account for outbound network access. The
 * constructor logs on with LogonUser using the new-credentials logon type and impersonates the
 * resulting token on the current thread. The impersonation stays in effect until Dispose calls
 * RevertToSelf, so the class belongs in a using block on the thread that does the network access.
 */
using System;
using System.Runtime.InteropServices;

namespace BaseFunction
{
    public class SharedTool : IDisposable
    {
        /// <summary>
        /// 默认值为0
        /// </summary>
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        /// <summary>
        /// 值为9
        /// </summary>
        private const int LOGON32_LOGON_NEWCREDENTIALS = 9;

        /// <summary>
        /// 释放非托管资源和托管资源
        /// </summary>
        private bool disposed;

        /// <summary>
        /// 创建共享连接
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public SharedTool(string ip, string username, string password)
        {
            // Both handles start as zero so the finally block closes only handles that were set.
            IntPtr token = new IntPtr(0);
            IntPtr dupToken = new IntPtr(0);
            try
            {
                // The ip argument is passed as the domain. With LOGON32_LOGON_NEWCREDENTIALS,
                // Windows does not check the credentials at logon; they are used for outbound
                // network connections, while local access keeps the caller's own identity.
                bool logon = LogonUser(username, ip, password, LOGON32_LOGON_NEWCREDENTIALS, LOGON32_PROVIDER_DEFAULT, ref token);
                if (logon)
                {
                    if (!ImpersonateLoggedOnUser(token))
                    {
                        int code = Marshal.GetLastWin32Error();
                        throw new Exception("ImpersonateLoggedOnUser error;Code=" + code);
                    }
                }
                else
                {
                    // The Win32 error code is read right after the failed call, before another
                    // call can overwrite it, and is put in the exception message.
                    int code = Marshal.GetLastWin32Error();
                    throw new Exception("LogonUser error;Code=" + code);
                }
            }
            finally
            {
                // The token handle is closed whether logon succeeded or failed and whether
                // impersonation succeeded or failed; ending the impersonation is left to Dispose.
                if (token != IntPtr.Zero)
                    CloseHandle(token);
                if (dupToken != IntPtr.Zero)
                    CloseHandle(dupToken);
            }
        }

        /// <summary>
        /// 创建用户作为登录使用的用户令牌信息
        /// </summary>
        /// <param name="pszUsername"></param>
        /// <param name="pszDomain"></param>
        /// <param name="pszPassword"></param>
        /// <param name="dwLogonType"></param>
        /// <param name="dwLogonProvider"></param>
        /// <param name="phToken"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll", EntryPoint = "LogonUser", SetLastError = true)]
        private static extern bool LogonUser(
            string pszUsername,
            string pszDomain,
            string pszPassword,
            int dwLogonType,
            int dwLogonProvider,
            ref IntPtr phToken);

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// 使用访问令牌来代表其是模拟登录用户
        /// </summary>
        /// <param name="hToken"></param>
        /// <returns></returns>
        [DllImport("Advapi32.DLL")]
        private static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        /// <summary>
        /// 模拟登录用户恢复到原始的登录用户
        /// </summary>
        /// <returns></returns>
        [DllImport("Advapi32.DLL")]
        private static extern bool RevertToSelf();

        /// <summary>
        /// 释放共享令牌
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes RevertToSelf run only once however often Dispose is called;
            // the disposing argument is not consulted.
            if (!disposed)
            {
                RevertToSelf();
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
