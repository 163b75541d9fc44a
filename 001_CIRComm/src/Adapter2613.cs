using System.Text;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// Request 2613 returns the whole reply body as flow info. It has no clear() call, so fields
    /// not written on a given path keep their earlier values.
    /// </summary>
    public class Adapter2613 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (this.SocketComm.RetCode == (int)ERetCode.success)
            {
                this.CommInfo.mRecvInfo2613.XYM = ERetCode.success;
                this.CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
                // On success the raw body is kept unparsed.
                this.CommInfo.mRecvInfo2613.flowinfo = this.SocketComm.RecvBody;
            }
            else if ((int)ERetCode.failed == SocketComm.RetCode)
            {
                this.CommInfo.mRecvInfo2613.XYM = ERetCode.failed;
                this.CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
            else if ((int)ERetCode.nodata == SocketComm.RetCode)
            {
                this.CommInfo.mRecvInfo2613.XYM = ERetCode.nodata;
                this.CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
            else
            {
                // Any code other than success, failed or nodata is reported as noloadflow.
                this.CommInfo.mRecvInfo2613.XYM = ERetCode.noloadflow;
                this.CommInfo.mRecvInfo2613.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // Sends server, app, flow, archive name and unique id, each followed by '|'.
            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(this.CommInfo.mSendInfo2613.svrid);
            sendInfo.Append("|");
            sendInfo.Append(this.CommInfo.mSendInfo2613.appid);
            sendInfo.Append("|");
            sendInfo.Append(this.CommInfo.mSendInfo2613.flowid);
            sendInfo.Append("|");
            sendInfo.Append(this.CommInfo.mSendInfo2613.archiveName);
            sendInfo.Append("|");
            sendInfo.Append(this.CommInfo.mSendInfo2613.uniqueid);
            sendInfo.Append("|");

            this.SocketComm.SetSendMsg(2613, sendInfo.ToString());
        }

        public Adapter2613(ILocalDeal localDeal)
            : base(localDeal)
        { 
        
        }
    
    }


}
