/*
 * Answers 1639 locally with a success code and a cleared reply. It then stores a sequence built
 * from a fixed text and sets the success message.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1639 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CommInfo.mRecvInfo1639.XYM = ERetCode.success;
            CommInfo.mRecvInfo1639.clear();
            // 本地没有运行记录：答以不含容器的时序（0 个容器）
            CommInfo.mRecvInfo1639.DataSequence = new ZalteVex.Advanced.ZalteVexSequence("0|");
            CommInfo.mRecvInfo1639.retmsg = "查询成功";
        }

        #endregion

    }
}
