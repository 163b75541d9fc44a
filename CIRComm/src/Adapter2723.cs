/*
 * Sends a request with message code 2723 naming a module of a flow plus a module description, and
 * records success or failure with SocketComm.RetMsg. The reply body is not read.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 复制模块信息
    /// </summary>
    public class Adapter2723:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // XYM is the only field that differs between the two branches, and the reply object is
            // not cleared first.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2723.XYM = ERetCode.success;
                CommInfo.mRecvInfo2723.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2723.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2723.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Nine fields, each followed by '|': svrid, appid, flowid, svrname, appname, flowname,
            // modulname, moduldesc, uniqueid. This is the 2721 layout with moduldesc inserted
            // before uniqueid.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2723.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.modulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.moduldesc);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2723.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2723, sbSendMessage.ToString());
        }

        public Adapter2723(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
