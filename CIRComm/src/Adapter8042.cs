/*
 * Sends the licence text from CommInfo.mSendInfo8042 as the whole body under code 8042. It records
 * the result flag together with SocketComm.RetMsg.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8042 : AdapterBase
    {
        public Adapter8042(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8042.XYM = ERetCode.success;
                // Both branches store RetMsg rather than the reply body, so retmsg holds the
                // status text whether or not the call succeeded.
                CommInfo.mRecvInfo8042.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo8042.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8042.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append(CommInfo.mSendInfo8042.licence);

            SocketComm.SetSendMsg(8042, _SendMsg.ToString());
            base.SetRemotoSendInfo();
        }

    }
}
