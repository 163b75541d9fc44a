/*
 * For a user with the Monitor privilege, brings the Monitor client to the front or starts it. When
 * an instance is already running, the command also sends it a message naming the current selection
 * in the active module designer: the job if one is selected, otherwise the module. A newly started
 * instance gets only the login session as its arguments and receives no such message.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using FensaNia;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 从设计器转到监控命令
    /// </summary>
    public class DesignerToMonitorCommand : DesignerCommand
    {
        /// <summary>
        /// 当前选择的作业
        /// </summary>
        private CData_Job SelectedJob
        {
            // Null when the active document is not a module designer or when no job is selected in
            // it.
            get
            {
                CData_Job mCData_Job = null;
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner content = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (content != null)
                    {
                        mCData_Job = content.MDataModul.DataContainer_Job.SelectedJob;
                    }
                }
                return mCData_Job;
            }
        }

        /// <summary>
        /// 当前选择的模块
        /// </summary>
        private CData_Modul SelectedModul
        {
            get
            {
                CData_Modul mCData_Modul = null;
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    mCData_Modul = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul;
                }
                return mCData_Modul;
            }
        }

        /// <summary>
        /// Builds the message: the OPEN_MODUL_VIEW prefix and a fixed string, followed by
        /// pipe-terminated fields. With job J in module M of flow F in app A, the fields are
        /// A|F|M|J|. With only a module selected they are A|F|M|. With neither selected, the
        /// message holds only the prefix and the fixed string.
        /// </summary>
        private string getMessage()
        {
            StringBuilder result = new StringBuilder();
            result.Append(EProcessMessage.OPEN_MODUL_VIEW);
            result.Append("0B57E56505C1");

            // Each use of SelectedJob or SelectedModul reads the active document again; neither
            // getter keeps any state.
            if (SelectedJob != null)
            {
                // From a job, two Parent steps reach its module, and four reach the flow that
                // supplies the app and flow names.
                result.Append(SelectedJob.Parent.Parent.Parent.Parent.AppName);//应用名
                result.Append("|");
                result.Append(SelectedJob.Parent.Parent.Parent.Parent.FlowName);//容器名
                result.Append("|");
                result.Append(SelectedJob.Parent.Parent.ModulName);//模块名
                result.Append("|");
                result.Append(SelectedJob.Name);//作业名
                result.Append("|");
            }
            else if(SelectedModul != null)
            {
                // From a module, two Parent steps reach its flow.
                result.Append(SelectedModul.Parent.Parent.AppName);//应用名
                result.Append("|");
                result.Append(SelectedModul.Parent.Parent.FlowName);//容器名
                result.Append("|");
                result.Append(SelectedModul.ModulName);//模块名
                result.Append("|");
            }

            return result.ToString();
        }
        public override void Run()
        {
            if (!CIRGlobal.Privileges.Monitor_pri)
            {
                CIRMessageBox.ShowAlert("您没有权限访问Monitor，请联系系统管理员！");
                return;
            }

            Process[] processs = Process.GetProcessesByName("BRABELIX-Monitor");
            if (processs.Length > 0)
            {
                // When the process exposes a main window, the message is sent by process name.
                // Otherwise the window is found by the Monitor title and the message is sent by
                // that title.
                var hWnd = processs[0].MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    WindowHelper.SwitchToThisWindow(hWnd, true);
                    
                    ProcessMessager.SendMessageByProcess("BRABELIX-Monitor", getMessage());
                }
                else
                {
                    var title = CIRGlobal.GetAppTitle(ECIRSysType.Monitor);
                    hWnd = ProcessMessager.FindWindow(null, title);
                    if (hWnd != IntPtr.Zero)
                    {
                        WindowHelper.SwitchToThisWindow(hWnd, true);

                        ProcessMessager.SendMessage(title, getMessage());
                    }
                    else
                    {
                        CIRMessageBox.ShowError("很抱歉，打开 Monitor 客户端出错.");
                    }
                }
            }
            else
            {
                // The executable is looked up in the current working directory.
                var path = string.Format("{0}\\{1}", Environment.CurrentDirectory, "BRABELIX-Monitor.exe");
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
                        CIRMessageBox.ShowError("很抱歉，打开 Monitor 客户端出错.");
                    }
                }
                else
                {
                    CIRMessageBox.ShowError("没有找到 Monitor 客户端");
                }
            }
        }

        public override bool CanExecute
        {
            get
            {
                return CIRGlobal.Privileges.Monitor_pri;
            }
        }
    }
}
