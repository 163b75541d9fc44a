/*
 * Builds the 1201 request from mSendInfo1201 as a string of fields, each ending in '|', and after
 * the reply fills mRecvInfo1201 according to the export type that was requested. SetRemotoSendInfo
 * also reads mSendInfo8030.systype, so the 8030 send info has to be filled first.
 * GetRemotoRecvInfo reads mSendInfo1201.exportType, so the send info must still hold this
 * request's values when the reply is parsed.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter1201 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            // The receive info is cleared first, so a field that this export type does not write
            // (flowsinfo for App, appsinfo for Tcc) stays cleared instead of holding an earlier
            // reply.
            CommInfo.mRecvInfo1201.clear();
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1201.XYM = ERetCode.success;
                // App puts marker section 1 into appsinfo and Tcc puts section 1 into flowsinfo.
                // All, or any other value, reads section 1 as appsinfo and section 2 as flowsinfo.
                switch (CommInfo.mSendInfo1201.exportType)
                {
                    case EExportType.App:
                        CommInfo.mRecvInfo1201.appsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 1);
                        break;
                    case EExportType.Tcc:
                        CommInfo.mRecvInfo1201.flowsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 1);
                        break;
                    case EExportType.All:
                        CommInfo.mRecvInfo1201.appsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 1);
                        CommInfo.mRecvInfo1201.flowsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 2);
                        break;
                    default:
                        CommInfo.mRecvInfo1201.appsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 1);
                        CommInfo.mRecvInfo1201.flowsinfo = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C0", 2);
                        break;
                }
            }
            else
            {
                CommInfo.mRecvInfo1201.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1201.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // envflag and exportType go out as their integer enum values. For example, svrid 3,
            // appid 7, flowid 9, envflag 1, uniqueid U, Designer and exportType 2 give
            // "3|7|9|1|U|2|2|".
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo1201.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo1201.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo1201.flowid);
            temp.Append("|");
            temp.Append((int)CommInfo.mSendInfo1201.envflag);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo1201.uniqueid);
            temp.Append("|");
            // The server type comes from the 8030 request's system type: Admin=1, Designer=2, Monitor=3,
            // anything else "0". The 8030 send info must therefore be set before this request is
            // built.
            string strsvrtype = "0";
            if (CommInfo.mSendInfo8030.systype == ECIRSysType.Admin)
                strsvrtype = "1";
            else if (CommInfo.mSendInfo8030.systype == ECIRSysType.Designer)
                strsvrtype = "2";
            else if (CommInfo.mSendInfo8030.systype == ECIRSysType.Monitor)
                strsvrtype = "3";
            temp.Append(strsvrtype);
            temp.Append("|");
            temp.Append((int)CommInfo.mSendInfo1201.exportType);
            temp.Append("|");
            SocketComm.SetSendMsg(1201, temp.ToString());
        }

        public Adapter1201(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
