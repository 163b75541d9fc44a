namespace CIRComm
{
    public class LocalDeal3169 : ILocalDeal
    {
        public void run()
        {
            // Always reports success and does no local work.
            CommInfo.mRecvInfo3169.XYM = ERetCode.success;
        }
    }
}
