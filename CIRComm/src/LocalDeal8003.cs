/*
 * Returns the model's control configuration, converted to XML, as the cfgfile text with a success
 * code.
 */
using FensaNia;

/// <summary>
/// 管理员取系统控制参数
/// </summary>
namespace CIRComm
{
    public class LocalDeal8003 : ILocalDeal
    {

        public void run()
        {
            string cfgfile = LocalDealGlobal.ZalteVex.ParCTLConfig.ConvertToXml();

			CommInfo.mRecvInfo8003.cfgfile = cfgfile;
            CommInfo.mRecvInfo8003.XYM = ERetCode.success;
        }
    }
}
