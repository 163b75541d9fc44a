/*
 * Sends a control node id and a flag with message code 8002, and maps the reply into a
 * control-node state and an info string. The send body is set before AdapterBase.SetRemotoSendInfo
 * runs, and the reply is read by splitting RecvBody on '|'.
 */
using System;


using ZalteVex;


namespace CIRComm
{
    public class Adapter8002:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                //解析应答消息体内容
                CommInfo.mRecvInfo8002.XYM = ERetCode.success;

                // Field 0 maps as follows: 1 is stopping, 2 is stopped, and any other integer is
                // a node error. A non-integer throws. The body is split again for each comparison.
                if (int.Parse(SocketComm.RecvBody.Split(new char[] { '|' })[0]) == 1)
                {
                    CommInfo.mRecvInfo8002.state = ECtlNodeState.cnsStopping;
                }
                else if (int.Parse(SocketComm.RecvBody.Split(new char[] { '|' })[0]) == 2)
                {
                    CommInfo.mRecvInfo8002.state = ECtlNodeState.cnsStop;
                }
                else 
                {
                    CommInfo.mRecvInfo8002.state = ECtlNodeState.cnsCTLNErr;
                }
                // Field 1 is the info text. A body with no '|' makes this index throw
                // IndexOutOfRangeException, after XYM and state have already been set.
                CommInfo.mRecvInfo8002.info = SocketComm.RecvBody.Split(new char[] { '|' })[1];
                CommInfo.mRecvInfo8002.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo8002.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8002.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            // The body is ctlnodeid|flag| using each value's ToString(); for example, node 5 with
            // flag 1 sends 5|1|.
            SocketComm.SetSendMsg(8002, CommInfo.mSendInfo8002.ctlnodeid.ToString() + "|" + CommInfo.mSendInfo8002.flag.ToString() + "|");
            base.SetRemotoSendInfo();
        }

        public Adapter8002(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
