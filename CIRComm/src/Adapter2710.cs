/*
 * Sends a request with message code 2710 built from a flow's names, type and uniqueid, and reads
 * back a new flow name and id from the reply body. On failure only XYM and retmsg are written, and
 * the reply object is not cleared.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 复制流程
    /// </summary>
    public class Adapter2710:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2710.XYM = ERetCode.success;
                CommInfo.mRecvInfo2710.retmsg = SocketComm.RetMsg;
                // Field 1 of the body is the new flow name and field 2 the new id. int.Parse
                // throws on a non-integer id, after XYM has already been set to success.
                CommInfo.mRecvInfo2710.newflowname = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody,'|',1);
                CommInfo.mRecvInfo2710.newflowid = int.Parse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody,'|',2));
            }
            else
            {
                CommInfo.mRecvInfo2710.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2710.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Seven fields, each followed by '|': svrid, appid, svrname, appname, flowname,
            // flowtype as its integer value, uniqueid. Unlike most requests here, no flowid is
            // sent.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2710.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2710.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2710.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2710.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2710.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append((int)CommInfo.mSendInfo2710.flowtype);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2710.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2710, sbSendMessage.ToString());
        }
        
        public Adapter2710(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
