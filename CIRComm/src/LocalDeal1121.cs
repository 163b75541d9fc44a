/*
 * Answers 1121 locally by setting only the success code on the shared reply.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1121 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CommInfo.mRecvInfo1121.XYM = ERetCode.success;
        }

        #endregion
    }
}
