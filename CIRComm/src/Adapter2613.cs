/*
 * Sends request 2613 with svrid, appid, flowid, archiveName and uniqueid, joined by '|'. The
 * reply's return code is mapped into CommInfo.mRecvInfo2613. On success the raw body is stored as
 * flowinfo. Failed and nodata are copied as is, and any other code becomes noloadflow. No clear is
 * called, so flowinfo from an earlier success stays in place after a later non-success reply.
 */
using System.Text;
using FensaNia;

namespace CIRComm
{
    public class Adapter2613 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo2613.XYM = ERetCode.success;
                CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
                // The body is stored unparsed; reading it is left to whoever uses flowinfo.
                CommInfo.mRecvInfo2613.flowinfo = SocketComm.RecvBody;
            }
            else if ((int)ERetCode.failed == SocketComm.RetCode)
            {
                CommInfo.mRecvInfo2613.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
            else if ((int)ERetCode.nodata == SocketComm.RetCode)
            {
                CommInfo.mRecvInfo2613.XYM = ERetCode.nodata;
                CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
            else
            {
                // Every code other than success, failed and nodata lands here, including values
                // the enum does not name.
                CommInfo.mRecvInfo2613.XYM = ERetCode.noloadflow;
                CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(CommInfo.mSendInfo2613.svrid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2613.appid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2613.flowid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2613.archiveName);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2613.uniqueid);
            sendInfo.Append("|");

            SocketComm.SetSendMsg(2613, sendInfo.ToString());
        }

        public Adapter2613(ILocalDeal localDeal)
            : base(localDeal)
        { 
        
        }
    
    }


}
