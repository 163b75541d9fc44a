/*
 * Switches from the monitor to the Designer or Admin client. Each command first enforces its
 * privilege, then looks for a running process of that client and brings its main window forward,
 * falling back to the window found by CIRGlobal's title. If no such process runs, it starts the
 * executable and passes the login session as arguments. Only the Designer switch also sends a
 * message naming the selected job or modul.
 */
using System;
using System.Diagnostics;
using System.IO;
using ZalteVex;
using FensaNia;
using Monitor;

namespace Monitor
{
    /// <summary>
    /// 切换到Designer客户端
    /// </summary>
    public class MonitorToDesignerCommand : CommandBase
    {
        /// <summary>
        /// Appends EProcessMessage.OPEN_MODUL_VIEW, a fixed string, then pipe-terminated fields:
        /// app, flow, modul and job for a selected job, or app, flow and modul for a selected
        /// modul. A job is checked first. It reaches its app four Parent steps up, because its
        /// modul sits two steps up. For example, job J in modul M of flow F in app A yields the two
        /// prefixes then "A|F|M|J|". With neither selected, only the prefixes are sent.
        /// </summary>
        private string getMessage()
        {
            var msg = new System.Text.StringBuilder();
            msg.Append(EProcessMessage.OPEN_MODUL_VIEW);
            msg.Append("0B57E56505C1");
            if (SelectedJob != null)
            {
                msg.Append(SelectedJob.Parent.Parent.Parent.Parent.AppName);
                msg.Append("|");
                msg.Append(SelectedJob.Parent.Parent.Parent.Parent.FlowName);
                msg.Append("|");
                msg.Append(SelectedJob.Parent.Parent.ModulName);
                msg.Append("|");
                msg.Append(SelectedJob.Name);
                msg.Append("|");
            }
            else if (SelectedModul != null)
            {
                msg.Append(SelectedModul.Parent.Parent.AppName);
                msg.Append("|");
                msg.Append(SelectedModul.Parent.Parent.FlowName);
                msg.Append("|");
                msg.Append(SelectedModul.ModulName);
                msg.Append("|");
            }
           
            return msg.ToString();
        }
        public override void RunWithReport(object param)
        {
            // The same check as CanExecute, so a direct call is refused too.
            if (!CIRGlobal.Privileges.Designer_pri)
            {
                CIRMessageBox.ShowAlert("您没有权限访问Designer，请联系系统管理员！");
                return;
            }           
            // Only the first matching process is used; a zero handle sends the lookup to the
            // window title. The message is then sent by process name or by title, to match how the
            // window was found.
            Process[] processes = Process.GetProcessesByName("BRABELIX-Designer");
            if (processes.Length > 0)
            { 
                IntPtr mainWIndow = processes[0].MainWindowHandle;
                if (mainWIndow != System.IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(mainWIndow, true);
                    ProcessMessager.SendMessageByProcess("BRABELIX-Designer", getMessage());
                    return;
                }
                string title = CIRGlobal.GetAppTitle(ECIRSysType.Designer);
                mainWIndow = ProcessMessager.FindWindow(null, title);
                if (mainWIndow != System.IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(mainWIndow, true);
                    ProcessMessager.SendMessage(title, getMessage());
                    return;
                }
                CIRMessageBox.ShowError("很抱歉，打开 Designer 客户端出错.");
                return;
            }
            
            // The path is built from the current working directory; a newly started Designer
            // receives the login session but no modul message.
            string fileName = string.Format("{0}\\{1}", Environment.CurrentDirectory, "BRABELIX-Designer.exe");
            if (File.Exists(fileName))
            {
                try
                {
                    Process.Start(new ProcessStartInfo(fileName)
                    {
                        UseShellExecute = false,
                        Arguments = CIRGlobal.GetLoginSession(),
                        WorkingDirectory = Path.GetDirectoryName(fileName)
                    });
                }
                catch (Exception)
                {
                    CIRMessageBox.ShowError("很抱歉，打开 Designer 客户端出错.");
                }
            }
            else
            {
                CIRMessageBox.ShowError("没有找到 Designer 客户端");
            }
        }
        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.Privileges.Designer_pri;
        }
    }

    /// <summary>
    /// 切换到Admin客户端
    /// </summary>
    public class MonitorToAdminCommand : CommandBase
    {
        /// <summary>
        /// Follows the Designer switch step for step but sends no message, so the Admin window is
        /// only brought forward.
        /// </summary>
        public override void RunWithReport(object param)
        {
            if (!CIRGlobal.Privileges.Admin_pri)
            {
                CIRMessageBox.ShowAlert("您没有权限访问Admin，请联系系统管理员！");
                return;
            }

            Process[] processes = Process.GetProcessesByName("BRABELIX-Admin");
            if (processes.Length > 0)
            {
                IntPtr mainWIndow = processes[0].MainWindowHandle;
                if (mainWIndow != System.IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(mainWIndow, true);
                    return;
                }
                string title = CIRGlobal.GetAppTitle(ECIRSysType.Admin);
                mainWIndow = ProcessMessager.FindWindow(null, title);
                if (mainWIndow != System.IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(mainWIndow, true);
                    return;
                }
                CIRMessageBox.ShowError("很抱歉，打开 Admin 客户端出错.");
                return;
            }

            string fileName = string.Format("{0}\\{1}", Environment.CurrentDirectory, "BRABELIX-Admin.exe");
            if (File.Exists(fileName))
            {
                try
                {
                    Process.Start(new ProcessStartInfo(fileName)
                    {
                        UseShellExecute = false,
                        Arguments = CIRGlobal.GetLoginSession(),
                        WorkingDirectory = Path.GetDirectoryName(fileName)
                    });
                }
                catch (Exception)
                {
                    CIRMessageBox.ShowError("很抱歉，打开 Admin 客户端出错.");
                }
            }
            else
            {
                CIRMessageBox.ShowError("没有找到 Admin 客户端");
            }
        }
        public override bool CanExecute(object parameter)
        {
            // A local login enables the command even without Admin_pri, but RunWithReport still
            // rejects such a user with an alert.
            return CIRGlobal.LoginType == ELoginType.Local || CIRGlobal.Privileges.Admin_pri;
        }
    }
} 
