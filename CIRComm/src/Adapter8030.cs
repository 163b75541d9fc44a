/*
 * Builds the 8030 request from the system type alone and parses a long reply into mRecvInfo8030.
 * The parsed data covers a unique id, license details, server node state, version, privileges,
 * license and maintenance limits, and two marker-separated data blocks. The reply has six '|'
 * fields, then a fixed 500-character license key, then a status part of further '|' fields.
 * Several status fields are ':'-separated triples of limit, current and overdue values.
 * mSendInfo8030.systype is also read by the 1201 request, so it has to be set before either
 * request is built.
 */
using System;
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8030 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Cleared after base.GetRemotoRecvInfo and before parsing, so a failure starts from
            // cleared values and sets only XYM, retmsg and, for code 50, svrnode_state.
            CommInfo.mRecvInfo8030.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8030.XYM = ERetCode.success;
                // Body fields 1 to 6 hold uniqueid, license type, license state, client, license
                // number and instance id, in that order.
                CommInfo.mRecvInfo8030.uniqueid = PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                int ti;
                // ti is reused for every numeric field. TryParse writes it even on failure, but it
                // is copied only after a successful parse, so a bad field keeps the property's
                // previous value.
                if (int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 2), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Lictype = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.mLicstate = ti;
                }
                CommInfo.mRecvInfo8030.license.Client = PubBase.base_GetValue(SocketComm.RecvBody, '|', 4);
                CommInfo.mRecvInfo8030.license.Licno = PubBase.base_GetValue(SocketComm.RecvBody, '|', 5);
                CommInfo.mRecvInfo8030.license.Instid = PubBase.base_GetValue(SocketComm.RecvBody, '|', 6);
                // The key is the next 500 characters after the sixth '|', trimmed. The body must
                // hold at least 500 characters past that '|', or Substring throws.
                CommInfo.mRecvInfo8030.license.Lickey = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 6) + 1,  500).Trim();
                // The status part starts 502 characters past the sixth '|', skipping the key and
                // one more character. With the sixth '|' at index 40, the key spans 41 to 540,
                // index 541 is skipped and status begins at 542.
                string strsvrstatus = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 6) + 502);
                if (int.TryParse(PubBase.base_GetValue(strsvrstatus, '|', 1), out ti))
                {
                    CommInfo.mRecvInfo8030.svrnode_state = (ECtlNodeState)ti;
                }
                CommInfo.mRecvInfo8030.svr_verno = PubBase.base_GetValue(strsvrstatus, '|', 2);
                CommInfo.mRecvInfo8030.license.IsAdvance = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(strsvrstatus, '|', 3));



                //功能权限信息(格式：YNYNYNYN)多个权限用冒号区分
                string PrivilegeStr = PubBase.base_GetValue(strsvrstatus, '|', 4);
                // A username of exactly admin replaces the privilege field sent by the server with
                // "YYY" before it is loaded.
                if (SocketComm.Username == "admin")
                {
                    PrivilegeStr = "YYY";
                }
                CommInfo.mRecvInfo8030.privilege.loadChannelPrivilege(PrivilegeStr);
                //licdetail
                string svrlicinfo = PubBase.base_GetValue(strsvrstatus, '|', 5);
                // Status field 5 is a ':' triple of end date, current date and overdue days; its
                // third part is read further down with the other overdue counts.
                CommInfo.mRecvInfo8030.license.Enddate = PubBase.base_GetValue(svrlicinfo, ':', 1);
                CommInfo.mRecvInfo8030.license.Currdate = PubBase.base_GetValue(svrlicinfo, ':', 2);
                //licjobs
                string svrlicjobs = PubBase.base_GetValue(strsvrstatus, '|', 6);
                // Fields 6, 7 and 8 follow the same limit:current:overdue pattern for jobs,
                // control nodes and users. For example, "100:42:0" gives Maxjobs 100 and Currjobs
                // 42.
                if (int.TryParse(PubBase.base_GetValue(svrlicjobs, ':', 1), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Maxjobs = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicjobs, ':', 2), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Currjobs = ti;
                }

                //licnodes
                string svrlicnodes = PubBase.base_GetValue(strsvrstatus, '|', 7);
                if (int.TryParse(PubBase.base_GetValue(svrlicnodes, ':', 1), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Maxctlnodes = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicnodes, ':', 2), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Currnodes = ti;
                }
                //licusers
                string svrlicusers = PubBase.base_GetValue(strsvrstatus, '|', 8);
                if (int.TryParse(PubBase.base_GetValue(svrlicusers, ':', 1), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Maxusers = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicusers, ':', 2), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Currusers = ti;
                }
                CommInfo.mRecvInfo8030.license.LicDescription = PubBase.base_GetValue(strsvrstatus, '|', 9);

                //maintenanceinfo
                string svrmaintenance = PubBase.base_GetValue(strsvrstatus, '|', 10);
                // Field 10 is a maintenance triple of end date, current date and overdue days.
                CommInfo.mRecvInfo8030.license.EnddateMA = PubBase.base_GetValue(svrmaintenance, ':', 1);
                CommInfo.mRecvInfo8030.license.CurrdateMA = PubBase.base_GetValue(svrmaintenance, ':', 2);
                if (int.TryParse(PubBase.base_GetValue(svrmaintenance, ':', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.OverduedaysMA = ti;
                }


                // The third parts of the user, job, node and license triples are parsed here,
                // after the maintenance block, into the overdue counts.
                if (int.TryParse(PubBase.base_GetValue(svrlicusers, ':', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Overdueusers = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicjobs, ':', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Overduejobs = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicnodes, ':', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Overduenodes = ti;
                }
                if (int.TryParse(PubBase.base_GetValue(svrlicinfo, ':', 3), out ti))
                {
                    CommInfo.mRecvInfo8030.license.Overduedays = ti;
                }
                string strmacode = PubBase.base_GetValue(strsvrstatus, '|', 11);
                // MACode is overwritten only when the field is non-empty, so an empty field keeps
                // the existing code.
                if (!String.IsNullOrEmpty(strmacode))
                {
                    CommInfo.mRecvInfo8030.license.MACode = strmacode;
                }

                string strcreatestarttime = PubBase.base_GetValue(strsvrstatus, '|', 12);
                // BeginDate takes field 12 as it is, even when that field is empty.
                CommInfo.mRecvInfo8030.license.BeginDate = strcreatestarttime;

                // Field 13 holds two blocks separated by a marker string, the control
                // configuration and the user information, both stored unparsed.
                string strdatalist = PubBase.base_GetValue(strsvrstatus, '|', 13);
                //ctlconf
                CommInfo.mRecvInfo8030.ctlconf = PubBase.base_GetValue(strdatalist, "0B57E56505C1", 1);
                //userinfo
                CommInfo.mRecvInfo8030.userinfo = PubBase.base_GetValue(strdatalist, "0B57E56505C1", 2);


            }
            else
            {
                CommInfo.mRecvInfo8030.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8030.retmsg = SocketComm.RetMsg;
                // Return code 50 (network error) additionally marks the server node state, so
                // callers can tell it apart from other failures.
                if (SocketComm.RetCode == 50)
                {
                    CommInfo.mRecvInfo8030.svrnode_state = ECtlNodeState.cnsNetErr;
                }
            }

        }
        protected override void SetRemotoSendInfo()
        {
            StringBuilder temp = new StringBuilder();
            // System type codes are Admin=1, Designer=2 and Monitor=3. Any other type sends an empty first
            // field.
            if (CommInfo.mSendInfo8030.systype == ECIRSysType.Admin)
            {
                temp.Append(1);
            }
            else if (CommInfo.mSendInfo8030.systype == ECIRSysType.Designer)
            {
                temp.Append(2);
            }
            else if (CommInfo.mSendInfo8030.systype == ECIRSysType.Monitor)
            {
                temp.Append(3);
            }

            //fileversion
            temp.Append("|");
            temp.Append("8.0");
            //lictype
            temp.Append("|");
            temp.Append("010");
            //busi
            temp.Append("|");
            // For Designer the body is "2|8.0|010|"; any other type gives "|8.0|010|".
            SocketComm.SetSendMsg(8030, temp.ToString());
            // base.SetRemotoSendInfo runs after SetSendMsg here, the reverse of the order used in
            // the 1201 to 3206 adapters, so whatever the base does happens after the message is
            // set.
            base.SetRemotoSendInfo();
        }
        public Adapter8030(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
