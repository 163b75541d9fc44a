/*
 * Sends a control configuration XML with message code 8001 and reports whether the request
 * succeeded. Unlike most adapters here, SetRemotoSendInfo sets the message before calling the base
 * method.
 */
using ZalteVex;


namespace CIRComm
{
    /// <summary>
    /// 保存控制配置文件
    /// </summary>
    public class Adapter8001 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo8001.XYM = ERetCode.success;
                // On success retmsg is fixed text, not SocketComm.RetMsg.
                CommInfo.mRecvInfo8001.retmsg = "保存成功";
            }
            else
            {
                CommInfo.mRecvInfo8001.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8001.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8001, "0|" + CommInfo.mSendInfo8001.ctlconfxml);
            base.SetRemotoSendInfo();
        }

        public Adapter8001(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
