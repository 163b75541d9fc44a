/*
 * Shows a splash picture and a status line while login-time setup finishes, then opens MainWindow
 * and closes itself. A timer started in the constructor lets the window come up first. Its first
 * tick stops the timer and runs Init1 to Init5 in order, each setting the status text. Local mode
 * only builds simulated data. Server mode loads and checks the user list, then loads SMS users and
 * the flows of every server control node. A failed user request closes the window without opening
 * MainWindow.
 */
using System;
using System.Windows;
using ZalteVex;
using CIRComm;
using FensaNia;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using System.Threading;
using System.Windows.Threading;

namespace Manager
{
    public partial class Welcome : Window
    {
        /// <summary>
        /// No interval is set, so the first tick follows as soon as the dispatcher is free after
        /// construction.
        /// </summary>
        DispatcherTimer mTimer; 
        private void Init1()
        {
            if (CIRGlobal.LoginType != ELoginType.Local)
                return;
            loader.Text = "初始化模拟数据... ...";
            CIRApplication.DoEvents();
            // Uses the simulation controller that LoginForm's InstanceZalteVex created for local
            // mode.
            LocalDealGlobal.SimulateCtl.InitSimulateData();

        }

        private bool Init2()
        {
            if (CIRGlobal.LoginType != ELoginType.Server)
                return true;
            loader.Text = "校验登录用户权限... ...";
            CIRApplication.DoEvents();
            Thread.Sleep((300));
            CIRAdapters.MAdapter8052.Run();
            // On failure the user list is not loaded, so the error is shown and the main window
            // does not open.
            if (CommInfo.mRecvInfo8052.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo8052.retmsg);
                return false;
            }
            Global.ZalteVex.ParGroupUser.LoadXML(CommInfo.mRecvInfo8052.userInfoXML);
            // CurrentUser is looked up by the name entered at login, within the user data just
            // loaded.
            Global.CurrentUser = Global.ZalteVex.CDataContainer_User.GetByName(CIRGlobal.LoginUser);
            return true;
        }

        private void Init3()
        {
            loader.Text = "初始化工程信息... ...";
            CIRApplication.DoEvents();
        }

        private void Init4()
        {
            loader.Text = "准备进入主页面... ...";
            CIRApplication.DoEvents();
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                CIRAdapters.MAdapter8062.Run();
                // A failed SMS-user request is ignored, and flows are loaded either way.
                if (CommInfo.mRecvInfo8062.XYM == ERetCode.success)
                {
                    Global.ZalteVex.ParSMSUser.LoadXML(CommInfo.mRecvInfo8062.SMSInfoXML);
                }
                LoadFlowsInfo();
            }
        }

        /// <summary>
        /// For each server-type control node, requests that node's flow configuration and merges
        /// every flow into its owning app. The reply holds numbered entries, read by index from 1
        /// until base_GetValue returns null, and each entry's inner XML becomes a flow. A flow
        /// whose app is found replaces any flow with the same app and name, so two nodes sending
        /// the same flow leave one copy. A flow whose XML does not convert, or whose app is
        /// unknown, is dropped.
        /// </summary>
        private void LoadFlowsInfo()
        {
            foreach (CData_CtlNode ctlNode in Global.ZalteVex.DataContainer_CtlNode.List)
            {
                if (ctlNode.CtlNodeType != ECtlNodeType.cntServer)
                    continue;
                CommInfo.mSendInfo1201.clear();
                CommInfo.mSendInfo1201.svrid = ctlNode.CtlID;
                CommInfo.mSendInfo1201.flowid = 0;
                CommInfo.mSendInfo1201.appid = 0;
                CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
                CommInfo.mSendInfo1201.uniqueid = CIRGlobal.UniqueID;
                CommInfo.mSendInfo1201.systype = Global.MCIRSysType;
                CIRAdapters.MAdapter1201.Run(false);
                if (CommInfo.mRecvInfo1201.XYM == ERetCode.success)
                {
                    string sXml = CommInfo.mRecvInfo1201.flowsinfo;
                    int i = 0;
                    while (true)
                    {
                        i++;
                        string sFlow = sXml.base_GetValue("0B57E56505C1", i);
                        if (sFlow == null)
                            break;
                        string sXML = sFlow.base_GetValue("0B57E56505C2", 1);
                        CData_Flow mData = Global.ZalteVex.ParFlowFile.ConvertFromXML(sXML);
                        if (mData != null)
                        {
                            CData_App mDataApp = Global.ZalteVex.DataContainer_App.GetByName(mData.InitAppName);
                            if (mDataApp != null)
                            {
                                CData_Flow data = Global.ZalteVex.GetDataObject_Flow(mData.InitAppName, mData.FlowName);
                                if (data != null)
                                    mDataApp.DataContainer_Flow.Delete(data);
                                mDataApp.DataContainer_Flow.Add(mData);
                            }
                        }
                    }
                }
            }
        }

        private void Init5()
        {
            loader.Text = "准备进入主页面... ...";
            CIRApplication.DoEvents();
            MainWindow mMainWindow = new MainWindow();
            mMainWindow.Show();
        }

        public Welcome()
        {
            InitializeComponent();

            DesignerWelcomePicture.Width = 500;
            DesignerWelcomePicture.Height = 335;
            DesignerWelcomePicture.Source = SImageManager.ImageManager.WelcomePicture(EWelcomePicture.Manager).Source;

            mTimer = new DispatcherTimer();
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Start();
        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the one-time setup from running again on a later tick.
            mTimer.Stop();
            Init1();
            if (!Init2())
            {
                Close();
                return;
            }
            Init3();
            Init4();
            Init5();
            // The splash closes only after MainWindow has been shown.
            Close();
        }
    }
}
