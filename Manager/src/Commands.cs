/*
 * Command objects for the Manager client, exposed as shared static instances. Most wrap a single
 * server request through the matching adapter, with the request data filled in beforehand by the
 * caller. AdminToClientCommand opens or switches to the Designer or Monitor client. It checks the
 * user's channel privilege first, and a new client starts with the current login session on its
 * command line. The remaining commands open dialogs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using CIRComm;
using CIRUI;
using FensaNia;

namespace Manager
{
    /// <summary>
    /// Manager 的命令表：保存、节点状态与系统菜单共用的命令实例
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// One instance per command, shared by every menu or button that binds to it.
        /// </summary>
        public static UpdateCommand CMAUpdateCommand = new UpdateCommand();
        public static CtlInfoCommand CMACtlInfoCommand = new CtlInfoCommand();
        public static CtlNodeStatusCommand CMACtlNodeStatusCommand = new CtlNodeStatusCommand();
        public static DrawCtlNodeCommand CMADrawCtlNodeCommand = new DrawCtlNodeCommand();
        public static AdminToClientCommand CMDAdminToDesigner = new AdminToClientCommand("Designer", ECIRSysType.Designer);
        public static AdminToClientCommand CMDAdminToMonitor = new AdminToClientCommand("Monitor", ECIRSysType.Monitor);
        public static AboutCommand CMAAboutCommand = new AboutCommand();
        public static ShowWeChatRegisterCommand CMDShowWeChatRegister = new ShowWeChatRegisterCommand();
        public static ShowAlterPasswordCommand CMDShowAlterPassword = new ShowAlterPasswordCommand();
    }

    /// <summary>
    /// 8001：提交整份控制配置（调用方已填好 mSendInfo8001）
    /// </summary>
    public class UpdateCommand : AbstractCommand
    {
        public override void Run() { CIRAdapters.MAdapter8001.Run(); }
    }

    /// <summary>
    /// 8010：取控制节点状态信息
    /// </summary>
    public class CtlInfoCommand : AbstractCommand
    {
        public override void Run() { CIRAdapters.MAdapter8010.Run(); }
    }

    /// <summary>
    /// 8002：启动/停止控制节点（flag 1 启动，2 停止）
    /// </summary>
    public class CtlNodeStatusCommand : AbstractCommand
    {
        public override void Run() { CIRAdapters.MAdapter8002.Run(); }
    }

    /// <summary>
    /// 画出节点关系图
    /// </summary>
    public class DrawCtlNodeCommand : AbstractCommand
    {
        public override void Run()
        {
            if (Global.MNodeRelation != null)
                Global.MNodeRelation.Draw();
        }
    }

    /// <summary>
    /// 从 Admin 打开另一个客户端（BRABELIX-Designer/BRABELIX-Monitor）：已运行则切到它的窗口，否则从当前目录以登录会话启动
    /// </summary>
    public class AdminToClientCommand : AbstractCommand
    {
        [DllImport("user32.dll")]
        private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        private readonly string mName;
        private readonly ECIRSysType mSysType;

        public AdminToClientCommand(string name, ECIRSysType sysType)
        {
            mName = name;
            mSysType = sysType;
        }

        public override bool CanExecute
        {
            // Designer checks the Designer privilege, and every other type checks the Monitor
            // privilege.
            get { return mSysType == ECIRSysType.Designer ? CIRGlobal.Privileges.Designer_pri : CIRGlobal.Privileges.Monitor_pri; }
        }

        public override void Run()
        {
            // Run repeats the privilege check itself and shows a message instead of silently doing
            // nothing.
            if (!CanExecute)
            {
                CIRMessageBox.ShowAlert(string.Format("您没有权限访问{0}，请联系系统管理员！", mName));
                return;
            }
            // Executable and process name follow the "BRABELIX-" + name pattern, e.g.
            // BRABELIX-Designer.
            Process[] processs = Process.GetProcessesByName("BRABELIX-" + mName);
            if (processs.Length > 0)
            {
                IntPtr hWnd = processs[0].MainWindowHandle;
                // A process can report no main window handle; the window is then looked up by the
                // client's standard title.
                if (hWnd == IntPtr.Zero)
                    hWnd = ProcessMessager.FindWindow(null, CIRGlobal.GetAppTitle(mSysType));
                if (hWnd != IntPtr.Zero)
                    SwitchToThisWindow(hWnd, true);
                else
                    CIRMessageBox.ShowError(string.Format("很抱歉，打开 {0} 客户端出错.", mName));
                return;
            }
            // The executable is looked for in the current working directory, and the new process
            // runs with its own folder as working directory.
            string path = Path.Combine(Environment.CurrentDirectory, "BRABELIX-" + mName + ".exe");
            if (!File.Exists(path))
            {
                CIRMessageBox.ShowError(string.Format("没有找到 {0} 客户端", mName));
                return;
            }
            try
            {
                // The encrypted session string is passed as the only argument; the launched client
                // reads it with SetLoginSession.
                Process.Start(new ProcessStartInfo(path)
                {
                    UseShellExecute = false,
                    Arguments = CIRGlobal.GetLoginSession(),
                    WorkingDirectory = Path.GetDirectoryName(path)
                });
            }
            catch (Exception)
            {
                CIRMessageBox.ShowError(string.Format("很抱歉，打开 {0} 客户端出错.", mName));
            }
        }
    }

    public class AboutCommand : AbstractCommand
    {
        public override void Run()
        {
            new About() { Owner = Global.MainForm }.ShowDialog();
        }
    }

    /// <summary>
    /// 显示授权窗口（关闭时只隐藏，见 WebChatRegister）
    /// </summary>
    public class ShowWeChatRegisterCommand : AbstractCommand
    {
        public override void Run()
        {
            // The window is reused rather than recreated, and ShowDialog blocks until it is
            // hidden.
            Global.LicForm.ShowDialog();
            Global.LicForm.Activate();
        }
    }

    /// <summary>
    /// 修改密码只对服务器登录开放
    /// </summary>
    public class ShowAlterPasswordCommand : AbstractCommand
    {
        public override bool CanExecute
        {
            // Local logins cannot change the password because the 8057 request goes to the server.
            get { return CIRGlobal.LoginType == ELoginType.Server; }
        }

        public override void Run()
        {
            // AlterPasswordWindow sets its own Owner to the main window in its constructor.
            new AlterPasswordWindow().ShowDialog();
        }
    }
}
