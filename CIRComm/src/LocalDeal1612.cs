/*
 * Answers 1612 locally with a cleared reply, a success code and the message 查询成功.
 */
namespace CIRComm
{
    public class LocalDeal1612 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo1612.XYM = ERetCode.success;
            CommInfo.mRecvInfo1612.clear();

            CommInfo.mRecvInfo1612.retmsg = "查询成功";
        }
    }
}
