/*
 * Answers 1632 locally with an empty result: success code, cleared reply, then the success
 * message.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1632 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CommInfo.mRecvInfo1632.XYM = ERetCode.success;
            CommInfo.mRecvInfo1632.clear();
            CommInfo.mRecvInfo1632.retmsg = "查询成功";
        }

        #endregion

    }
}
