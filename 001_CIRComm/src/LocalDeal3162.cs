namespace CIRComm
{
    public class LocalDeal3162 : ILocalDeal
    {
        public void run()
        {
            // Always reports success and does no local work.
            CommInfo.mRecvInfo3162.XYM = ERetCode.success;
        }
    }
}
