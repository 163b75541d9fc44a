/*
 * Requests a configuration file with message code 8003 using the fixed body 0||, and on success
 * stores the whole reply body in cfgfile.
 */
using ZalteVex;


namespace CIRComm
{
    /// <summary>
    /// 远程获取配置文件
    /// </summary>
    public class Adapter8003:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo8003.XYM = ERetCode.success;
                CommInfo.mRecvInfo8003.cfgfile = SocketComm.RecvBody;
            }
            else
            {
                // Failure sets only XYM: retmsg is not copied, and cfgfile keeps its earlier
                // value.
                CommInfo.mRecvInfo8003.XYM = ERetCode.failed;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8003, "0||");
            base.SetRemotoSendInfo();
        }

        public Adapter8003(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
