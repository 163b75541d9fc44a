/*
 * Requests code 8041 with the fixed body "0|". On success it keeps the whole reply body as cdkey
 * in CommInfo.mRecvInfo8041.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8041 : AdapterBase
    {
        public Adapter8041(ILocalDeal localDeal)
            : base(localDeal)
        {

        }
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8041.XYM = ERetCode.success;
                CommInfo.mRecvInfo8041.cdkey = SocketComm.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo8041.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8041.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append("0|");
            SocketComm.SetSendMsg(8041, _SendMsg.ToString());
            // Here the base send step runs after the message has been set. The 1130 to 3210
            // adapters do the reverse and call it first.
            base.SetRemotoSendInfo();
        }
    }
}
