using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3230 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo3230.XYM = ERetCode.success;
            // clear runs after XYM is set, so it must leave XYM alone for success to be returned.
            CommInfo.mRecvInfo3230.clear();

            CommInfo.mRecvInfo3230.retmsg = "查询成功";
        }
    }
}
