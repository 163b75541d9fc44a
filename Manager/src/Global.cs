/*
 * Holds process-wide references shared by the rest of the program: the application, the ZalteVex
 * core, the current user, the main window and the licence window. InitApp, InitZalteVex and
 * InitCore fill these fields at startup. InitZalteVex must run before a Message page is built,
 * because that page reads Global.ZalteVex in its constructor. CheckCtlNodeStatus reports control
 * nodes that are still starting.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Manager
{
    public static class Global
    {
        public static UserControlNodeRelation MNodeRelation;
        public static CIRStatusBar MStatusBar;
        public static System.Diagnostics.Process MHelpProcess = null;

        public static ECIRSysType MCIRSysType;

        public static MainWindow MainForm;
        public static WebChatRegister LicForm;

        public static ZalteVex.ZalteVex ZalteVex;
        public static ZalteVex.CData_User CurrentUser;

        public static App app;
        #region 初始化
        public static void InitApp(App mApp)
        {
            Global.app = mApp;
        }
        public static void InitZalteVex(ZalteVex.ZalteVex mZalteVex)
        {
            ZalteVex = mZalteVex;
        }

        public static void InitCore(MainWindow mainform)
        {
            Global.MainForm = mainform;
            // Only one licence window is created, here; WebChatRegister hides itself instead of
            // closing, so this instance can be shown again.
            Global.LicForm = new WebChatRegister();

            Global.LicForm.ShowInTaskbar = false;
            Application.Current.MainWindow = mainform;
            // 隐藏的授权窗口不应让进程留着：主窗口关闭即退出
            Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }
        #endregion
        #region 检查
        /// <summary>
        /// Gathers nodes in the cnsStarting state, skipping cntNotDefine ones, and returns false
        /// with their names in msg. Example: A and B starting gives temp "A,B," and msg "A,B". With
        /// none starting it returns true and msg stays empty.
        /// </summary>
        public static bool CheckCtlNodeStatus(CDataContainer_CtlNode mCtlNodeContainer, out string msg)
        {
            msg = string.Empty;
            string temp = string.Empty;
            List<CData_CtlNode> ctlNodes = mCtlNodeContainer.List.Where(c => c.State == ECtlNodeState.cnsStarting && c.CtlNodeType != ECtlNodeType.cntNotDefine).ToList();

            if (ctlNodes.Count > 0)
            {
                ctlNodes.ForEach(c =>
                {
                    temp += c.Name + ",";
                });
                // Count > 0 guarantees temp ends with a comma, so Length - 1 is never negative.
                msg = temp.Substring(0, temp.Length - 1);
                return false;
            }

            return true;
        }

        #endregion
    }
}
