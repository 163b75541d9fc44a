/*
 * Sends a stop request for one flow, as svrid, appid, flowid and stoptype, and turns the numeric
 * result in the reply into a flow state. XYM becomes success on a zero return code alone. result,
 * retmsg and flowstate are set only when the first reply field parses as an integer.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3102 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // mRecvInfo3102 is not cleared first. If the reply's first field is not numeric,
            // result, retmsg and flowstate keep their earlier values while XYM says success.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3102.XYM = ERetCode.success;

                // The -2 start value is overwritten by TryParse in every case and is copied to
                // result only after a successful parse, so it never reaches result.
                int typetemp = -2;
                if (int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out typetemp))
                {
                    CommInfo.mRecvInfo3102.result = typetemp;
                    CommInfo.mRecvInfo3102.retmsg = SocketComm.RetMsg;
                    // The result -1 maps to fstQuitting, 0 maps to fstQuit, and a positive value
                    // also maps to fstQuitting. Values below -1 leave the state unchanged.
                    if (typetemp == -1)
                    {
                        CommInfo.mRecvInfo3102.flowstate = EFlowState.fstQuitting;
                        //暂停中，不可以自动调度
                    }
                    else if (typetemp == 0)
                    {
                        CommInfo.mRecvInfo3102.flowstate = EFlowState.fstQuit;
                        //停止，不可以自动调度
                    }
                    else if (typetemp > 0)
                    {
                        CommInfo.mRecvInfo3102.flowstate = EFlowState.fstQuitting;
                        //停止中，不可以自动调度
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo3102.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3102.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3102.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3102.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3102.flowid);
            temp.Append("|");
            // stoptype is sent as given; the stored state is decided afterwards by the reply's
            // result, not by this value.
            temp.Append(CommInfo.mSendInfo3102.stoptype);
            temp.Append("|");
            SocketComm.SetSendMsg(3102, temp.ToString());
        }

        public Adapter3102(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
