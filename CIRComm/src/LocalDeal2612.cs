/*
 * Publishes a container locally. It finds the app and flow by id and recompiles and reloads the
 * flow through LocalDeal2601.ReloadFlow. Only on a successful compile does it archive the flow,
 * set success and flag the reply for update.
 */
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 2612本地处理
    /// </summary>
    public class LocalDeal2612 :ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 发布：按开发区文件编译并载入模拟模型，编译通过后归档一份，供1581/2613使用
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo2612.clear();
            CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo2612.appid);
            // A missing app gives a null flow here, so a missing app and a missing flow both
            // produce the same not-found message.
            CData_Flow flow = app == null ? null : app.DataContainer_Flow.GetByID(CommInfo.mSendInfo2612.flowid);
            if (flow == null)
            {
                CommInfo.mRecvInfo2612.retmsg = "未找到容器";
                return;
            }
            CompileInfo info = LocalDeal2601.ReloadFlow(flow);
            if (!info.isSuccess)
            {
                CommInfo.mRecvInfo2612.retmsg = "发布失败，" + info.compileDescription;
                return;
            }
            // A failed compile returns above, before ArchiveFlow is called, so only flows that
            // compiled get archived.
            LocalIOControl.ArchiveFlow(app.AppName, CommInfo.mSendInfo2612.flowid);
            CommInfo.mRecvInfo2612.XYM = ERetCode.success;
            CommInfo.mRecvInfo2612.retmsg = "发布成功！";
            CommInfo.mRecvInfo2612.update = true;
        }


        #endregion
    }
}
