/*
 * For a user with the Admin privilege, brings the Admin client to the front, or starts it when it
 * is not running. A running instance is found by process name. If that process has no main window
 * handle, the window is looked up by title instead. A new instance is started from the current
 * directory with the login session as its arguments.
 */
using System;
using FensaNia;
using System.IO;
using System.Diagnostics;

namespace Designer
{
    /// <summary>
    /// 从设计器转到管理器命令
    /// </summary>
    public class DesignerToAdminCommand : DesignerCommand
    {
        public override void Run()
        {
            if (!CIRGlobal.Privileges.Admin_pri)
            {
                CIRMessageBox.ShowAlert("您没有权限访问Admin，请联系系统管理员！");
                return;
            }

            Process[] processs = Process.GetProcessesByName("BRABELIX-Admin");
            if (processs.Length > 0)
            {
                // MainWindowHandle is zero when the process has no main window, so the window is
                // then looked up by the Admin app title.
                var hWnd = processs[0].MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(hWnd, true);
                }
                else
                {
                    var title = CIRGlobal.GetAppTitle(ECIRSysType.Admin);
                    hWnd = ProcessMessager.FindWindow(null, title);
                    if (hWnd != IntPtr.Zero)
                    {
                        WindowHelper.SwitchToThisWindow(hWnd, true);
                    }
                    else
                    {
                        CIRMessageBox.ShowError("很抱歉，打开 Admin 客户端出错.");
                    }
                }
            }
            else
            {
                // The executable is looked up in the current working directory. A missing file
                // shows an error and nothing starts.
                var path = string.Format("{0}\\{1}", Environment.CurrentDirectory, "BRABELIX-Admin.exe");
                if (File.Exists(path))
                {
                    try
                    {
                        Process.Start(new ProcessStartInfo(path)
                        {
                            UseShellExecute = false,
                            Arguments = CIRGlobal.GetLoginSession(),
                            WorkingDirectory = Path.GetDirectoryName(path)
                        });
                    }
                    catch (Exception)
                    {
                        // Any failure to start the process is reported with the same message as a
                        // failed window switch.
                        CIRMessageBox.ShowError("很抱歉，打开 Admin 客户端出错.");
                    }
                }
                else
                {
                    CIRMessageBox.ShowError("没有找到 Admin 客户端");
                }
            }
        }

        /// <summary>
        /// A local login enables the command even without Admin_pri, but Run still refuses it
        /// without that privilege.
        /// </summary>
        public override bool CanExecute
        {
            get
            {
                return CIRGlobal.LoginType == ELoginType.Local || CIRGlobal.Privileges.Admin_pri;
            }
        }
    }
}
