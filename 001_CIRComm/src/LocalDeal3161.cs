namespace CIRComm
{
    public class LocalDeal3161 : ILocalDeal
    {
        public void run()
        {
            // Always reports success and does no local work.
            CommInfo.mRecvInfo3161.XYM = ERetCode.success;
        }
    }
}
