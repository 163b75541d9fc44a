/*
 * Sends a service id and a unique id under code 1209 and stores the raw reply as flowstateinfo in
 * CommInfo.mRecvInfo1209. Unlike the other adapters here, it uses SocketCommTick instead of
 * SocketComm both for sending and for reading RetCode, RecvBody and RetMsg.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter1209 : AdapterBase
    {
        public Adapter1209(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo1209.clear();

            if (SocketCommTick.RetCode == 0)
            {
                CommInfo.mRecvInfo1209.XYM = ERetCode.success;
                // The body is stored whole, with no field splitting here.
                CommInfo.mRecvInfo1209.flowstateinfo = SocketCommTick.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo1209.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1209.retmsg = SocketCommTick.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append(CommInfo.mSendInfo1209.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1209.uniqueid);
            _SendMsg.Append("|");
            SocketCommTick.SetSendMsg(1209, _SendMsg.ToString());
        }
    }
}
