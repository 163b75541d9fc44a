/*
 * Sends svrid, appid and flowid with a trailing empty field for message 3104. On success it sets
 * mRecvInfo3104.flowstate to fstInit without reading the reply body.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3104 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3104.XYM = ERetCode.success;
                // The state is set from the success code alone. The receive info is not cleared,
                // so on failure flowstate keeps its earlier value.
                CommInfo.mRecvInfo3104.flowstate = EFlowState.fstInit;
            }
            else
            {
                CommInfo.mRecvInfo3104.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3104.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3104.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3104.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3104.flowid);
            temp.Append("|");
            // The doubled '|' ends the message with an empty field, for example "1|2|3||".
            temp.Append("|");
            SocketComm.SetSendMsg(3104, temp.ToString());
        }

        public Adapter3104(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
