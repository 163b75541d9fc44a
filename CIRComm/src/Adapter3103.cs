/*
 * Sends svrid, appid, flowid and opflag for message 3103, followed by an extra empty field. On
 * success it sets a fixed message and a flow state chosen by the opflag that was sent. Because the
 * reply branch reads mSendInfo3103.opflag, that value must not change between building the request
 * and reading the reply.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// Adapter for message 3103: pauses a flow (opflag 1) or cancels a pause (opflag 0).
    /// </summary>
    public class Adapter3103 : AdapterBase
    {
        /// <summary>
        /// mRecvInfo3103 is not cleared, and the reply body is not read. An opflag other than 0 or
        /// 1 therefore gives success with retmsg and flowstate left from before.
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3103.XYM = ERetCode.success;
                if (CommInfo.mSendInfo3103.opflag == 1)
                {
                    CommInfo.mRecvInfo3103.retmsg = "暂停成功";
                    CommInfo.mRecvInfo3103.flowstate = EFlowState.fstPause;
                }
                else if (CommInfo.mSendInfo3103.opflag == 0)
                {
                    CommInfo.mRecvInfo3103.retmsg = "取消暂停成功";

                    CommInfo.mRecvInfo3103.flowstate = EFlowState.fstRunning;
                }
            }
            else
            {
                CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3103.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3103.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3103.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3103.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3103.opflag);
            temp.Append("|");
            // The second '|' leaves an empty last field, so opflag 1 for svrid 2, appid 4 and
            // flowid 6 gives "2|4|6|1||".
            temp.Append("|");
            SocketComm.SetSendMsg(3103, temp.ToString());
        }

        public Adapter3103(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
