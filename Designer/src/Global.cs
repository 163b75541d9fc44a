/*
 * Holds the designer's process-wide shared state in static fields: the app, main window,
 * registration window, ZalteVex instance, current user, help processes and system type. InitApp,
 * InitZalteVex and InitCore fill these fields. Dialogs read MainForm as their owner, and the
 * password dialog reads CurrentUser, so both must be set before such dialogs run. WndProc handles
 * copied-data messages from other processes by opening a module's view.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using FensaNia;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Designer
{
    public static class Global
    {
        public static Process MHelpProcess;

        public static Process MHelpGuide;

        /// <summary>
        /// 当前APP对象
        /// </summary>
        public static App app;
        /// <summary>
        /// 当前窗口对象
        /// </summary>
        public static MainWindow MainForm;
        /// <summary>
        /// 主工具废弃窗口对象
        /// </summary>
        public static WebChatRegister LicForm;
        /// <summary>
        /// ZalteVex对象
        /// </summary>
        public static ZalteVex.ZalteVex ZalteVex;
        /// <summary>
        /// 当前用户
        /// </summary>
        public static ZalteVex.CData_User CurrentUser;

        /// <summary>
        /// 初始化核心模块
        /// </summary>
        /// <param name="mApp"></param>
        public static void InitApp(App mApp)
        {
            app = mApp;
        }

        /// <summary>
        /// 初始化ZalteVex对象
        /// </summary>
        /// <param name="mZalteVex"></param>
        public static void InitZalteVex(ZalteVex.ZalteVex mZalteVex)
        {
            ZalteVex = mZalteVex;
        }

        /// <summary>
        /// 初始化核心
        /// </summary>
        /// <param name="mainform"></param>
        public static void InitCore(MainWindow mainform)
        {
            // Also makes this window the WPF application's MainWindow and creates the registration
            // window, hidden from the taskbar, so LicForm exists after this call.
            MainForm =  mainform;
            LicForm = new WebChatRegister();
            LicForm.ShowInTaskbar = false;
            Application.Current.MainWindow = mainform;
        }

        /// <summary>
        /// Acts only on WM_COPYDATA (0x4A); other messages are left alone. The payload string is
        /// split by a fixed separator into a message type and a body. A type that does not parse as
        /// EProcessMessage, or any exception while handling it, is swallowed and the message
        /// ignored.
        /// </summary>
        public static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x4A)
            {
                ProcessMessager.CopyDataStruct cds = (ProcessMessager.CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(ProcessMessager.CopyDataStruct));
                if (!string.IsNullOrEmpty(cds.lpData))
                {
                    string type = PubBase.base_GetValue(cds.lpData, "0B57E56505C1", 1);
                    string message = PubBase.base_GetValue(cds.lpData, "0B57E56505C1", 2);
                    try
                    {
                        EProcessMessage mType = (EProcessMessage)Enum.Parse(typeof(EProcessMessage), type);
                        switch (mType)
                        {
                            case EProcessMessage.OPEN_MODUL_VIEW:
                                // The OPEN_MODUL_VIEW body carries four '|'-separated fields. For
                                // example, a body of h|p|T|J looks up the module by address h,
                                // port p and class T, and then the job named J.
                                string ipaddr = PubBase.base_GetValue(message, '|', 1);
                                string port = PubBase.base_GetValue(message, '|', 2);
                                string tccclsname = PubBase.base_GetValue(message, '|', 3);
                                string mclsname = PubBase.base_GetValue(message, '|', 4);

                                ZalteVex.CData_Modul mModul = ZalteVex.GetDataObject_Modul(ipaddr, port, tccclsname);
                                if (mModul != null)
                                {
                                    MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ToCurrentModule(mModul, null);
                                    // If the module has no job with that name, the relation view
                                    // opens on the module itself. If the module is not found,
                                    // nothing is shown.
                                    ZalteVex.CData_Job job = mModul.DataContainer_Job.GetByName(mclsname);
                                    if (job != null)
                                    {
                                        Commands.CMDShowModulJobRelation.Run(job);
                                    }
                                    else
                                        Commands.CMDShowModulJobRelation.Run(mModul);
                                }
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return hwnd;
        }

        public static ECIRSysType MCIRSysType = ECIRSysType.Designer;
    }
}
