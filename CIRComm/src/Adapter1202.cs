/*
 * Sends the 1202 request of svrid, uniqueid and isall, each ending in '|', and on success stores
 * the raw reply body as flowstateinfo. Unlike the other adapters, it uses SocketCommTick both to
 * set the message and to read the result.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter1202 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Here clear runs after base.GetRemotoRecvInfo, so the fields are reset just before
            // this reply is copied in.
            CommInfo.mRecvInfo1202.clear();
            if (SocketCommTick.RetCode == 0)
            {
                CommInfo.mRecvInfo1202.XYM = ERetCode.success;
                // The whole body is kept without splitting, so any parsing is left to the reader
                // of flowstateinfo.
                CommInfo.mRecvInfo1202.flowstateinfo = SocketCommTick.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo1202.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1202.retmsg = SocketCommTick.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo1202.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo1202.uniqueid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo1202.isall);
            temp.Append("|");

            SocketCommTick.SetSendMsg(1202, temp.ToString());
        }

        public Adapter1202(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
