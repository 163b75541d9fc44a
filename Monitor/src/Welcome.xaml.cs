/*
 * Shows a splash window while the session's data is loaded, then opens MainWindow. The constructor
 * starts a DispatcherTimer; its first tick stops it and runs Init1 to Init4 in order. These steps
 * load the simulation data for local logins and the user list and current user for server logins,
 * remove applications the user cannot read, and fetch parameters and flows for each server node
 * through the 1201 exchange. Every progress message goes through AddReport, which also keeps it
 * for export. When any flow or module loaded with problems, the window stays open and offers Home
 * and Report buttons instead of moving on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using System.Windows.Threading;
using CIRResources;
using CIRResources.SImageManager;
namespace Monitor
{
    public partial class Welcome : Window
    {
        /// <summary>
        /// 是否加载异常
        /// </summary>
        bool loadException = false;
        /// <summary>
        /// 加载内容
        /// </summary>
        List<string> LoadReport = new List<string>();
        /// <summary>
        /// Delays the loading to the first tick, after the constructor has returned.
        /// </summary>
        private DispatcherTimer mTimer;

        public Welcome()
        {
            InitializeComponent();


            this.DesignerWelcomePicture.Width  = 500;     this.DesignerWelcomePicture.Height = 335;
            this.DesignerWelcomePicture.Source = ImageManager.WelcomePicture(EWelcomePicture.Monitor).Source ;
           
            this.mTimer = new DispatcherTimer();
            this.mTimer.Tick += new EventHandler(mTimer_Tick);
            this.mTimer.Start();
        }
        /// <summary>
        /// 记录显示加载信息
        /// </summary>
        /// <param name="message"></param>
        private void AddReport(string message)
        {
            // Each message is both kept in LoadReport for the exported report and shown in the
            // loader label.
            LoadReport.Add(message);
            loader.Text = message;
            CIRApplication.DoEvents();
        }

        private void Init1()
        {
            if (CIRGlobal.LoginType == ELoginType.Local)
            {
                AddReport("初始化模拟端数据... ...");
                LocalDealGlobal.SimulateCtl.InitSimulateData();
            }
            else
            {
                // Server logins only report progress here; their data is loaded in Init2 to Init4.
                AddReport("初始化服务端数据... ...");
                
            }
        }

        private bool Init2()
        {
            // Local logins skip this step, because LoginForm.Login already set the current user
            // from the 8030 reply.
            if (CIRGlobal.LoginType != ELoginType.Server) { return true; }
            AddReport("校验登录用户权限... ..");
            CIRAdapters.MAdapter8052.Run();
            // On failure CurrentUser is not set, so the load stops here and the error is shown.
            if (CommInfo.mRecvInfo8052.XYM != ERetCode.success) { CIRMessageBox.ShowError(CommInfo.mRecvInfo8052.retmsg); return false; }
            Global.ZalteVex.ParGroupUser.LoadXML(CommInfo.mRecvInfo8052.userInfoXML);
            // The current user is looked up by the name typed at login.
            Global.CurrentUser = Global.ZalteVex.CDataContainer_User.GetByName(CIRGlobal.LoginUser);
            return true;
        }

        private void Init3()
        {
            AddReport("初始化工程权限... ..");

            // The progress message is shown in both modes, but only server logins are filtered.
            if (CIRGlobal.LoginType != ELoginType.Server) { return; }

            //判断链接进来的用户是否有权限访问该节点和工程
            if (null == Global.ZalteVex.DataContainer_App.List || Global.ZalteVex.DataContainer_App.List.Count <= 0) { return; }
            // Unreadable apps are collected first and removed after the loop, because removing
            // entries while indexing would skip some of them.
            List<CData_App> removeApps = new List<CData_App>();
            for (int i = 0; i < Global.ZalteVex.DataContainer_App.List.Count; i++)
            {
                CData_App app = Global.ZalteVex.DataContainer_App.List[i];

                if (!Global.CurrentUser.IsReadableByAppName(app.AppName))
                {
                    removeApps.Add(app);
                }
            }
            removeApps.ForEach(f=>Global.ZalteVex.DataContainer_App.List.RemoveAll(u=>u==f));
            
        }

        private void Init4()
        {
            AddReport("初始化控制容器信息... ..");

            // Every control node is visited, but LoadAppAndTask acts only on server-type nodes.
            for (int i = 0; i < Global.ZalteVex.DataContainer_CtlNode.List.Count; i++)
            {
                CData_CtlNode ctlNode = Global.ZalteVex.DataContainer_CtlNode.List[i];
                LoadAppAndTask(ctlNode);
            }
        }
        /// <summary>
        /// 加载到节点级别
        /// </summary>
        /// <param name="ctlNode"></param>
        private void LoadAppAndTask(CData_CtlNode ctlNode)
        {
            if (ctlNode.CtlNodeType != ECtlNodeType.cntServer) { return; }

            // Sends one 1201 exchange per server node, for the work environment with
            // EExportType.All; if the reply fails, the node is skipped without a message.
            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = ctlNode.CtlID;
            CommInfo.mSendInfo1201.flowid = 0;
            CommInfo.mSendInfo1201.appid = 0;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.work;
            CommInfo.mSendInfo1201.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo1201.systype = Global.MCIRSysType;
            CommInfo.mSendInfo1201.exportType = EExportType.All;
            CIRAdapters.MAdapter1201.Run();

            if (CommInfo.mRecvInfo1201.XYM != ERetCode.success) { return; }
            string appsinfo = CommInfo.mRecvInfo1201.appsinfo;
            // Parameters are added to apps that already exist; flows are then attached to apps
            // that are found by name.
            LoadAppsInfo(appsinfo);
            string flowsinfo = CommInfo.mRecvInfo1201.flowsinfo;
            LoadFlowsInfo(flowsinfo);
        }
        /// <summary>
        /// 加载应用
        /// </summary>
        /// <param name="appsinfo">应用信息串</param>
        private void LoadAppsInfo(string appsinfo)
        {
            if (string.IsNullOrEmpty(appsinfo)) { return; }
            // The index i starts at 1 and is increased before each read. The loop ends at the
            // first empty segment or at the first app name not found in Global.ZalteVex, so apps
            // listed after an unknown one are not read.
            int i = 0;

            while (true)
            {
                i++;
                string appInfoStr = PubBase.base_GetValue(appsinfo, "0B57E56505C1", i);
                if (string.IsNullOrEmpty(appInfoStr)) { break; }
                string appNameStr = PubBase.base_GetValue(appInfoStr, "0B57E56505C2", 1);
                // The app name is the first '|' field of the name segment.
                string appName = PubBase.base_GetValue(appNameStr, '|', 1);

                CData_App toApp = Global.ZalteVex.GetDataObject_App(appName);

                if (null != toApp)
                {
                    string paras = PubBase.base_GetValue(appInfoStr, "0B57E56505C2", 2);
                    int j = 0;

                    while (true)
                    {
                        j++;
                        string para = PubBase.base_GetValue(paras, "0B57E56505C3", j);
                        if (string.IsNullOrEmpty(para))
                        {
                            break;
                        }
                        // Each parameter holds '|' fields: name, value, type, encryption flag and
                        // description. The type text must match a ParaType name or Enum.Parse
                        // throws, and only "1" marks a parameter as encrypted.
                        StructPara objPara = new StructPara();
                        objPara.ParaName = PubBase.base_GetValue(para, '|', 1);
                        objPara.ParaValue = PubBase.base_GetValue(para, '|', 2);
                        objPara.ParaType = (ParaType)Enum.Parse(typeof(ParaType), PubBase.base_GetValue(para, '|', 3));
                        objPara.IsEncryption = PubBase.base_GetValue(para, '|', 4) == "1";
                        objPara.Desc = PubBase.base_GetValue(para, '|', 5);
                        toApp.DataContainer_AppPara.Add(objPara);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 【加载服务端节点信息】
        /// </summary>
        /// <param name="flowsinfo">服务端节点的信息虚入串</param>
        private void LoadFlowsInfo(string flowsinfo)
        {
            if (string.IsNullOrEmpty(flowsinfo)) { return; }
            // flowCount is the number of non-empty pieces after splitting on the same marker; it
            // is used only as the total in the progress text, as in 2/5.
            int i = 1, flowCount = flowsinfo.Split(new string[]{"0B57E56505C1"}, StringSplitOptions.RemoveEmptyEntries).Length;

            while (true)
            {
                string flowString = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", i);
                // The loop ends at the first null segment; i is increased at the end of each pass,
                // or before continue when a flow's app is missing.
                if (flowString == null) { break; }

                string flowDefineStr    = PubBase.base_GetValue(flowString, "0B57E56505C2", 1);
                string modulInfoStr     = PubBase.base_GetValue(flowString, "0B57E56505C2", 2);

                // A flow that does not convert, giving null, is skipped without a message.
                CData_Flow newFlow = Global.ZalteVex.ParFlowFile.ConvertFromXML(flowDefineStr);

                if (null != newFlow)
                {
                    CData_App app = Global.ZalteVex.DataContainer_App.GetByName(newFlow.InitAppName);

                    if (app == null)
                    {
                        loadException = true;
                        AddReport(string.Format("控制容器{0}没有对应工程{1}，已跳过加载...", newFlow.FlowName, newFlow.InitAppName));
                        // Only this flow is skipped; the flows after it are still loaded.
                        i++;
                        continue;
                    }

                    // The flow is added to its app before its modules receive their XML.
                    app.DataContainer_Flow.Add(newFlow);

                    AddReport(string.Format("[工程{0}] 正在加载 {1} ...", app.AppName,newFlow.FlowName));
                    int j = 1;

                    while (true)
                    {
                        // Module XML is assigned by module name; entries naming an unknown module
                        // or carrying empty XML are ignored.
                        string modulInfo = PubBase.base_GetValue(modulInfoStr, "0B57E56505C3", j);
                        if (modulInfo == null) { break; }

                        string modulName = PubBase.base_GetValue(modulInfo, "0B57E56505C4", 1);
                        string modulXML = PubBase.base_GetValue(modulInfo, "0B57E56505C4", 2);
                        CData_Modul toModul = newFlow.DataContainer_Modul.GetByName(modulName);

                        if (null != toModul && !string.IsNullOrEmpty(modulXML))
                        {
                            toModul.XMLString = modulXML;
                        }
                        j++;
                    }
                    // A module whose XMLString is still null after this pass marks the load as
                    // faulty, but the flow is still compiled.
                    foreach (CData_Modul modul in newFlow.DataContainer_Modul.List)
                    {
                        if (modul.XMLString == null)
                        {
                            loadException = true;
                            AddReport(string.Format("控制容器{0}模块{1}异常，已跳过加载...", modul.FlowName,modul.ModulName));
                        }
                    }

                    Global.ZalteVex.CIRCompile.CompileFlow(newFlow);

                    AddReport(string.Format("[工程{0}] 完成加载 {1} ...{2}/{3}", app.AppName, newFlow.FlowName,i,flowCount));
                }

                i++;
            }
        }

        private void Init5()
        {
            AddReport("加载完成，正在进入主页...");

            MainWindow ui = new MainWindow();
            ui.Show(); Close();
        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so the load runs only once.
            mTimer.Stop();
            Init1();    //加载服务端
            // If Init2 fails, the window closes without opening MainWindow.
            if (!Init2()) { Close(); return; }    //加载服务端的角色信息
            Init3();    //加载服务端里面属于这个角色的工程信息
            Init4();    //加载属于节点的工程
            if (loadException)
            {
                AddReport("加载完成，数据存在异常！");
                // When the load had problems the user decides: Home goes on to MainWindow through
                // Init5, and Report exports the messages.
                this.btnHome.Visibility = this.btnReport.Visibility = Visibility.Visible;
            }
            else
            {
                Init5();    
            }
        }

        private void BtnReport_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog()
            {
                FileName = "brabelix加载报告",
                DefaultExt = ".txt",
                Filter = "文本文件 |*.txt"
            };

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            { return; }

            // Messages are joined with '\n'. The folder is the chosen path up to its last '\\',
            // and it is opened in Explorer only if the user confirms and the folder exists.
            File.WriteAllText(dialog.FileName, string.Join("\n", LoadReport));
            if (CIRMessageBox.ShowConfirm("导出完成!是否打开文件位置?") != MessageBoxResult.Yes) { return; }
            string dir = dialog.FileName.Substring(0, dialog.FileName.LastIndexOf('\\'));
            if (Directory.Exists(dir))
                Process.Start("explorer.exe", dir);
        }

        private void BtnHome_Click(object sender, EventArgs e)
        {
            Init5();
        }
    }
}
