/*
 * Local login check that succeeds without checking anything.
 */
using FensaNia;
using ZalteVex;

//交易码8051用户登录验证
namespace CIRComm
{
    public class LocalDeal8051 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8051.XYM = ERetCode.success;
        }
    }
}
