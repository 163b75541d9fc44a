/*
 * Publishes the flow held in DesignerCommand.SelectedTcc through a 2612 request. On success it
 * refreshes the flow's archives with a 1581 request and shows one of two messages, depending on
 * the update flag in the reply. On failure it shows the server message. CanExecute enables the
 * command only when SelectedTcc is set.
 */
using System.Windows;
using FensaNia;
using ZalteVex;
using CIRComm;

namespace Designer
{
    public class FlowPublishCommand : DesignerCommand
    {
        protected override void RunWithReport()
        {
            // RunWithReport does not check for null itself; CanExecute is what keeps a null
            // SelectedTcc out.
            CData_Flow flowNeedToPublish = DesignerCommand.SelectedTcc;

            CIRComm.CommInfo.mSendInfo2612.clear();
            CIRComm.CommInfo.mSendInfo2612.svrid = flowNeedToPublish.Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2612.appid = flowNeedToPublish.Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2612.flowid = flowNeedToPublish.FlowID;
            CIRComm.CommInfo.mSendInfo2612.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRAdapters.MAdapter2612.Run();
            if (CommInfo.mRecvInfo2612.XYM == ERetCode.success)
            {
                CommInfo.mSendInfo1581.clear();
                CommInfo.mSendInfo1581.tccid = flowNeedToPublish.FlowID.ToString();
                CIRComm.CIRAdapters.MAdapter1581.Run();

                // A failed archive refresh leaves the current Archives as they are, and the
                // publish is still reported as done.
                if (CommInfo.mRecvInfo1581.XYM == ERetCode.success)
                {
                    flowNeedToPublish.Archives = CommInfo.mRecvInfo1581.archives;
                }

                // The update flag chooses between a message saying the publish went straight to
                // Monitor and one asking for a reload in Monitor.
                if (CommInfo.mRecvInfo2612.update)
                {
                    CIRMessageBox.ShowInfo("已成功发布到Monitor监控工作区！");
                }
                else
                {
                    CIRMessageBox.ShowInfo("已发布！请在Monitor中执行重载操作");
                }
            }
            else
            {
                CIRMessageBox.ShowAlert(CommInfo.mRecvInfo2612.retmsg);
            }
        }

        public override bool CanExecute
        {
            get
            {
                return (DesignerCommand.SelectedTcc != null);
            }
        }
    }
}
