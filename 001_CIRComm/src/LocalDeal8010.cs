using ZalteVex;

namespace CIRComm
{
    public class LocalDeal8010 : ILocalDeal
    {

        public void run()
        {
            // This handler fills the 8043 reply, not an 8010 one.
            CommInfo.mRecvInfo8043.XYM = FensaNia.ERetCode.success;
            CommInfo.mRecvInfo8043.retmsg = "";
        }
    }
}
