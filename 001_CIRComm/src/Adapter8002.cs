using System;


using ZalteVex;


namespace CIRComm
{
    /// <summary>
    /// Reads control-node state. The reply body must hold at least two "|" fields, or the index [1]
    /// throws.
    /// </summary>
    public class Adapter8002:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (this.SocketComm.RetCode == 0)
            {
                //解析应答消息体内容
                this.CommInfo.mRecvInfo8002.XYM = ERetCode.success;

                // Field 0 maps as follows: 1 is stoping, 2 is stoped, and any other integer is
                // abnormal. A non-integer throws. The body is split again for each comparison.
                if (int.Parse(this.SocketComm.RecvBody.Split(new char[] { '|' })[0]) == 1)
                {
                    this.CommInfo.mRecvInfo8002.state = ECtlNodeState.stoping;
                }
                else if (int.Parse(this.SocketComm.RecvBody.Split(new char[] { '|' })[0]) == 2)
                {
                    this.CommInfo.mRecvInfo8002.state = ECtlNodeState.stoped;
                }
                else 
                {
                    this.CommInfo.mRecvInfo8002.state = ECtlNodeState.abnormal;
                }
                this.CommInfo.mRecvInfo8002.info = this.SocketComm.RecvBody.Split(new char[] { '|' })[1];
                this.CommInfo.mRecvInfo8002.retmsg = this.SocketComm.RetMsg;
            }
            else
            {
                this.CommInfo.mRecvInfo8002.XYM = ERetCode.failed;
                this.CommInfo.mRecvInfo8002.retmsg = this.SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            // Body: ctlnodeid|flag|. The message is set before the base call.
            this.SocketComm.SetSendMsg(8002, this.CommInfo.mSendInfo8002.ctlnodeid.ToString() + "|" + this.CommInfo.mSendInfo8002.flag.ToString() + "|");
            base.SetRemotoSendInfo();
        }

        public Adapter8002(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
