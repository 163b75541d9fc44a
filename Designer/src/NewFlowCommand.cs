/*
 * Creating a new container is handed to the shared new-item-flow command. NewFlow holds a
 * server-then-local sequence that creates a container for a given app.
 */
using System;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 新建流程命令
    /// </summary>
    public class NewFlowCommand : DesignerCommand
    {
        #region 构造方法

        public NewFlowCommand()
        {
            this.WaitText = "正在创建新流程...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            Commands.CMDNewItemFlow.Run();
        }

        /// <summary>
        /// 新建容器
        /// </summary>
        private void NewFlow(CData_App app)
        {
            // The request carries an empty flow name and the Flow type. The server replies with
            // the name and id of the new container.
            CommInfo.mSendInfo2710.clear();
            CommInfo.mSendInfo2710.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo2710.svrid = app.CtlNode.CtlID;
            CommInfo.mSendInfo2710.svrname = app.CtlNode.Name;
            CommInfo.mSendInfo2710.appid = app.AppID;
            CommInfo.mSendInfo2710.appname = app.AppName;
            CommInfo.mSendInfo2710.flowname = string.Empty;
            CommInfo.mSendInfo2710.flowtype = ETCCType.Flow;

            CIRAdapters.MAdapter2710.Run();

            if (CommInfo.mRecvInfo2710.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("后台新增失败\r\n原因:" + CommInfo.mRecvInfo2710.retmsg);
                return;
            }

            // The local container is created from the server's name and the current user, and then
            // takes the server's id.
            String _Name = CommInfo.mRecvInfo2710.newflowname;
            CData_Flow mCData_Flow = app.DataContainer_Flow.CreateForNewFlowname(_Name, Global.CurrentUser, ETCCType.Flow);
            if (mCData_Flow == null)
            {
                // When this fails, the server-side container already exists; the client only shows
                // an error.
                CIRMessageBox.ShowError("后台新增成功，但前台新增失败");
                return;
            }
            mCData_Flow.FlowID = CommInfo.mRecvInfo2710.newflowid;
            mCData_Flow.IsCheckOut = true; //因为OM在新增时自动签出,所以这里自动设置签出(IsCheckout)
            // Each container created here starts with one module named MainModul.
            mCData_Flow.DataContainer_Modul.Create("MainModul");//新增主模块
        }

        #endregion 执行
    }
}
