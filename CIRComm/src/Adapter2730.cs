/*
 * Builds the 2730 request, which names a server, application and flow by both id and name, plus
 * uniqueid and a parameter list. The reply yields only success or failure with the server's
 * message. After a count of the list, each parameter is written as name, value, type, encryption
 * flag and description, each followed by '|', and the group is closed by '&'.
 */
using System;
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter2730 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Both branches copy RetMsg, so the caller sees the server text on success too.
            // mRecvInfo2730 is not cleared, so its other fields keep earlier values.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2730.XYM = ERetCode.success;
                CommInfo.mRecvInfo2730.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2730.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2730.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder temp = new StringBuilder();
            temp.Append(CommInfo.mSendInfo2730.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.svrname);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.appname);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.flowname);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2730.uniqueid);
            temp.Append("|");
            // The count is taken from paralist.Count, so it matches the number of groups that
            // follow. paralist must not be null.
            temp.Append(CommInfo.mSendInfo2730.paralist.Count);
            temp.Append("|");
            for (int j = 0; j < CommInfo.mSendInfo2730.paralist.Count; j++)
            {
                temp.Append(CommInfo.mSendInfo2730.paralist[j].ParaName);
                temp.Append("|");
                temp.Append(CommInfo.mSendInfo2730.paralist[j].ParaValue);
                temp.Append("|");
                temp.Append(CommInfo.mSendInfo2730.paralist[j].Type);
                temp.Append("|");
                // IsEncryption is sent as 1 or 0. For example, parameter P with value 5, type T,
                // encrypted and described D becomes "P|5|T|1|D|&".
                if (CommInfo.mSendInfo2730.paralist[j].IsEncryption)
                {
                    temp.Append("1");
                }
                else
                {
                    temp.Append("0");
                }
                temp.Append("|");
                temp.Append(CommInfo.mSendInfo2730.paralist[j].Desc);
                temp.Append("|");
                temp.Append("&");
            }
            SocketComm.SetSendMsg(2730, temp.ToString());
        }
        public Adapter2730(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
