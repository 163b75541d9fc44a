/*
 * Process-wide login session state plus helpers built on it. GetLoginSession packs IP, port, user
 * and password into one encrypted command-line argument for launching a sibling client.
 * SetLoginSession unpacks that argument in the launched client and marks the login as
 * session-driven.
 */
using System;

namespace FensaNia
{
    /// <summary>
    /// 运行中程序的会话：登录信息、授权与权限
    /// </summary>
    public static class CIRGlobal
    {
        public static ELoginType LoginType;
        public static string LoginIP;
        public static int LoginPort;
        public static string LoginUser;
        public static string LoginPassword;
        public static string UniqueID;
        public static string SvrVersion;
        public static CIRLicenseInfo License = new CIRLicenseInfo();
        public static CIRPrivileges Privileges = new CIRPrivileges();

        /// <summary>
        /// 由命令行会话串启动（见 SetLoginSession）
        /// </summary>
        public static bool IsSessionLogin { get; private set; }

        /// <summary>
        /// 程序所在目录（$CIRENV）
        /// </summary>
        public static string EnvPath
        {
            // BaseDirectory usually ends with a separator; trimming it gives a path without the
            // trailing slash.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// 各客户端主窗口标题，也用来按标题查找另一个客户端的窗口
        /// </summary>
        public static string GetAppTitle(ECIRSysType sysType)
        {
            // The title is the enum name followed by the system version, so two clients of the
            // same version build identical titles for FindWindow.
            return string.Format("{0} {1}", sysType, CIRVersion.SysVersion);
        }

        /// <summary>
        /// 会话串：IP、端口、用户、口令，加密成一个不含空格的命令行参数，供打开另一个客户端时传入；非服务器登录不带IP
        /// </summary>
        public static string GetLoginSession()
        {
            // Field order is IP, port, user, password; SetLoginSession reads positions 1 to 4 in
            // the same order.
            string ip = LoginType == ELoginType.Server ? LoginIP : string.Empty;
            return StringDES.EncryptString(string.Join(PubBase.SplitString1, ip, LoginPort, LoginUser, LoginPassword));
        }

        /// <summary>
        /// 读入另一个客户端传来的会话串，登录窗口据此自动登录（无IP即本地登录）
        /// </summary>
        public static void SetLoginSession(string session)
        {
            string s = StringDES.DecryptString(session);
            // Missing fields become empty strings. An unparsable or missing port becomes 0 because
            // TryParse sets its out value to 0 on failure. LoginType is not set here.
            LoginIP = s.base_GetValue(PubBase.SplitString1, 1) ?? string.Empty;
            int port;
            int.TryParse(s.base_GetValue(PubBase.SplitString1, 2), out port);
            LoginPort = port;
            LoginUser = s.base_GetValue(PubBase.SplitString1, 3) ?? string.Empty;
            LoginPassword = s.base_GetValue(PubBase.SplitString1, 4) ?? string.Empty;
            IsSessionLogin = true;
        }
    }
}
