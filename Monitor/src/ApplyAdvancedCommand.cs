/*
 * Lets the user switch on the advanced features. It stops with a notice if the license already has
 * them, asks for confirmation, runs MAdapter8045, and then reports success or the retmsg returned
 * in CommInfo.mRecvInfo8045.
 */
using FensaNia;
using CIRComm;

namespace Monitor
{
    public class ApplyAdvancedCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (CIRGlobal.License.IsAdvance == ECtlBool.True)
            {
                CIRMessageBox.ShowInfo("您已经开通Monitor高级功能！请重启客户端立即体验！");
                return;
            }

            if (CIRMessageBox.ShowConfirm("确认开通Monitor高级功能吗？") == System.Windows.MessageBoxResult.No)
            {
                // Only the cancelled path sets EndText; the notice and result paths leave it
                // unchanged.
                EndText = "操作取消";
                return;
            }
            // The outcome is read from CommInfo.mRecvInfo8045 after Run returns, so Run must have
            // filled that shared structure by then.
            CIRAdapters.MAdapter8045.Run();
            if (CommInfo.mRecvInfo8045.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo("已成功为您开通Monitor高级功能！请重启客户端立即体验！");
            }
            else
            {
                CIRMessageBox.ShowAlert("开通失败！原因：" + CommInfo.mRecvInfo8045.retmsg);
            }

        }
    }
}
