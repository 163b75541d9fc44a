/*
 * Sends request 2612 as svrid|appid|flowid|uniqueid| and sets CommInfo.mRecvInfo2612.update from
 * the reply.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter2612 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo2612.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo2612.XYM = ERetCode.success;
                CommInfo.mRecvInfo2612.retmsg = SocketComm.RetMsg;

                // update is true only when field 1 is exactly "0". Any other text, including an
                // empty field, gives false.
                CommInfo.mRecvInfo2612.update = (SocketComm.RecvBody.base_GetValue('|', 1) == "0") ? true : false;

            }

            else if ((int)ERetCode.failed == SocketComm.RetCode)
            {
                // A return code that is neither success nor failed matches no branch, so after
                // clear nothing is set.
                CommInfo.mRecvInfo2612.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2612.retmsg = SocketComm.RetMsg;
                CommInfo.mRecvInfo2612.update = false;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(CommInfo.mSendInfo2612.svrid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2612.appid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2612.flowid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2612.uniqueid);
            sendInfo.Append("|");

            SocketComm.SetSendMsg(2612, sendInfo.ToString());
        }

        public Adapter2612(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }

}
