/*
 * Reports the request as handled, but with a failed run state and a message that running jobs is
 * not available locally.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3902 : CIRComm.ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo3902.XYM = ERetCode.success;

            CommInfo.mRecvInfo3902.runstate = EJobRunState.jrsFAILED;
            CommInfo.mRecvInfo3902.result = "本地未提供作业运行功能";
        }
    }
}
