/*
 * Answers 1611 locally with an empty result: success code, cleared reply, then the success
 * message.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1611 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CommInfo.mRecvInfo1611.XYM = ERetCode.success;
            CommInfo.mRecvInfo1611.clear();
            CommInfo.mRecvInfo1611.retmsg = "查询成功";
        }

        #endregion

    }
}
