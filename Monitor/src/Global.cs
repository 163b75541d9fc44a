/*
 * Holds the monitor client's process-wide objects in static fields: helper processes, the main,
 * licence and floating windows, the data model, the background refresher, the current user and the
 * message model. The Init methods are called during startup to fill these fields, and other code
 * reads them directly afterwards. WndProc lets another process ask this one, through WM_COPYDATA,
 * to open a monitoring view for a module or job. It uses the ZalteVex field, so InitZalteVex must
 * have run before such a message arrives.
 */
using System;
using ZalteVex;
using FensaNia;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CIRComm;

namespace Monitor
{
	public static class Global
	{
        public static Process MHelpProcess;
        public static Process MHelpGuide;

        public static MainWindow MainForm;
        public static WebChatRegister LicForm;
        public static FloatingMoniWindow MFloatingWindow;


        public static ZalteVex.ZalteVex ZalteVex;
        public static App app;
		public static ELoginType LoginType;

        public static ZalteVexRefresher Refresher;
        public static CData_User CurrentUser;
		
		/// <summary>
		/// Rebuilt on each read from the application title plus at most one suffix. A local login
		/// takes precedence over the licence checks, and an unregistered licence takes precedence
		/// over an expired one. A registered, unexpired licence on a non-local login adds nothing.
		/// </summary>
		public static string MainWindowTitle
		{
			get
			{
				var mTitle = CIRGlobal.GetAppTitle(MCIRSysType);
                if (CIRGlobal.LoginType == ELoginType.Local)
                    mTitle += "【本地登录】";
                else if (!CIRGlobal.License.IsRegisted)
                    mTitle += "【未授权】";
                else if (CIRGlobal.License.IsExpired)
                    mTitle += "【超授权许可】";

				return mTitle;
			}
		}
        
		#region 全局变量

		public static void InitApp(App mApp)
		{
			app = mApp;
		}

		public static void InitZalteVex(ZalteVex.ZalteVex mZalteVex)
		{
			ZalteVex = mZalteVex;
		}

		/// <summary>
		/// Creates the floating and licence windows, so it has to run on the WPF UI thread. It also
		/// makes the given window the application's main window.
		/// </summary>
		public static void InitCore(MainWindow mainform)
		{
            MainForm = mainform;
            MFloatingWindow = new FloatingMoniWindow();
            LicForm = new WebChatRegister();
            LicForm.ShowInTaskbar = false;

            System.Windows.Application.Current.MainWindow = mainform;
        }

        public static void InitDataRefresher(ZalteVexRefresher zalteVexRefresher)
        {
            Refresher = zalteVexRefresher;
        }

        public static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == FensaNia.ProcessMessager.WM_COPYDATA)
            {
                // The payload string is read from the COPYDATASTRUCT that lParam points to, and an
                // empty payload is ignored.
                FensaNia.ProcessMessager.CopyDataStruct cds = (FensaNia.ProcessMessager.CopyDataStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(FensaNia.ProcessMessager.CopyDataStruct));
                if (!string.IsNullOrEmpty(cds.lpData))
                {
                    // The payload is a head and a body joined by a fixed separator string, taken
                    // by 1-based position. The head names an EProcessMessage member.
                    var msgHead = FensaNia.PubBase.base_GetValue(cds.lpData, "0B57E56505C1", 1);
                    var msgBody = FensaNia.PubBase.base_GetValue(cds.lpData, "0B57E56505C1", 2);
                    try
                    {
                        // Enum.Parse throws on a head that is not an EProcessMessage name. The
                        // empty catch below then drops the message, as it does for any failure
                        // while opening the view.
                        var mType = (FensaNia.EProcessMessage)Enum.Parse(typeof(FensaNia.EProcessMessage), msgHead);
                        switch (mType)
                        {
                            case FensaNia.EProcessMessage.OPEN_MODUL_VIEW:
                                // The body holds four '|' fields: flow module, flow, job module
                                // and job name. For "M|F|J|Job1", the view opens for Job1 if that
                                // job exists in the module found, and otherwise for the module. No
                                // view opens when no module is found.
                                var varFlowModulName = FensaNia.PubBase.base_GetValue(msgBody, '|', 1);
                                var varFlowName = FensaNia.PubBase.base_GetValue(msgBody, '|', 2);
                                var varJobModulName = FensaNia.PubBase.base_GetValue(msgBody, '|', 3);
                                var varJobName = FensaNia.PubBase.base_GetValue(msgBody, '|', 4);
                                var mModul = ZalteVex.GetDataObject_Modul(varFlowModulName, varFlowName, varJobModulName);
                                if (mModul != null)
                                {
                                    var mJob = mModul.DataContainer_Job.GetByName(varJobName);
                                    if (mJob != null)
                                    {
                                        mModul.DataContainer_Job.SelectedJob = mModul.DataContainer_Job.GetByName(varJobName);
                                        Commands.CMDNewGraphMoni.RunWithReport(mJob);
                                    }
                                    else
                                        Commands.CMDNewGraphMoni.RunWithReport(mModul);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return hwnd;
        }
        #endregion

        public static FensaNia.ECIRSysType MCIRSysType = FensaNia.ECIRSysType.Monitor;

        /// <summary>
        /// Filled by the refresher when a message poll reports unread messages.
        /// </summary>
        public static Monitor.Model.UserMessageModel Message = new Model.UserMessageModel();
    }
}
