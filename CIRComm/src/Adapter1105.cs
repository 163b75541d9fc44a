/*
 * Sends a query with message code 1105 built from CommInfo.mSendInfo1105, and turns the reply into
 * JobInfo records in CommInfo.mRecvInfo1105. SetRemotoSendInfo maps the data-environment flag to a
 * number, joins the request fields with a '|' after each one, and hands the body to SocketComm.
 * GetRemotoRecvInfo checks SocketComm's return code. On success it reads a record count from the
 * body and then parses that many '&'-separated records of '|'-separated fields. The adapter reuses
 * one list across calls and publishes that same instance, so each new reply rewrites the list a
 * caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ZalteVex;
using CIRUI;

namespace CIRComm
{
    /// <summary>
    /// 查询作业组列表
    /// </summary>
    public class Adapter1105:AdapterBase
    {
        /// <summary>
        /// Reused on every reply: it is cleared at the start of GetRemotoRecvInfo, and this same
        /// instance is stored in mRecvInfo1105.list, so results read earlier through that property
        /// are replaced rather than kept.
        /// </summary>
        List<JobInfo> mJobInfoList = new List<JobInfo>();
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // This clear runs even when the reply fails, and the failure branch does not reassign
            // list, so if list still points at this instance it is now empty.
            mJobInfoList.Clear();

            if (SocketComm.RetCode==0)
            {
                //解析应答消息体内容
                CommInfo.mRecvInfo1105.XYM = ERetCode.success;
                CommInfo.mRecvInfo1105.retmsg = SocketComm.RetMsg;
                // The record count comes from field 4 of the '|'-separated body. int.Parse throws
                // if that field is not an integer, and a count of 0 skips the loop and publishes
                // an empty list.
                int iCnt = int.Parse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 4));
                //完整查询结果集合信息
                string strSvrRetMsg = SocketComm.RecvBody.Substring(FensaNia.PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 6)+1);
                // Runs iCnt times and picks '&' chunks 1 to iCnt by position; for example, iCnt 2
                // reads the first two chunks, and any further chunks are ignored.
                for (int i = 1; i <= iCnt;i++)
			    {
			        //完整单条任务信息
                    string strSvrOneResult = FensaNia.PubBase.base_GetValue(strSvrRetMsg,'&',i);
                    JobInfo objOneSubJob = new JobInfo(); 
                    // Each record is read by position: 1 jobid, 2 jobname, 3 lastjobname, 4
                    // jobattr, 5 jobtype, 6 runstate, 7 retvalue, 8 and 9 times, 10 and 11
                    // durations, 12 jobdesc. jobid, runstate, retvalue and both durations go
                    // through int.Parse and throw on non-integer text.
                    objOneSubJob.jobid=int.Parse(FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',1));
                    objOneSubJob.jobname=FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',2);
                    objOneSubJob.lastjobname=FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',3);
                    objOneSubJob.jobattr = FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',4);
                    objOneSubJob.jobtype=FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',5);
                    // The integer is cast with no range check, so a code that matches no
                    // EJobRunState member is kept as a raw value.
                    objOneSubJob.runstate=(EJobRunState)int.Parse(FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',6));
                    objOneSubJob.retvalue=int.Parse(FensaNia.PubBase.base_GetValue(strSvrOneResult,'|',7));
                    // The out argument overwrites DateTime.Now whatever happens; only the returned
                    // flag decides whether starttime is assigned, and on false starttime stays as
                    // the new JobInfo set it.
                    DateTime dttStarttime = DateTime.Now;
                    if (FensaNia.PubBase.base_GetSvrDateTime(FensaNia.PubBase.base_GetValue(strSvrOneResult, '|', 8), out dttStarttime))
                    {
                        objOneSubJob.starttime = dttStarttime;
                    }
                    DateTime dttEndtime = System.DateTime.Now;
                    if (FensaNia.PubBase.base_GetSvrDateTime(FensaNia.PubBase.base_GetValue(strSvrOneResult, '|', 9), out dttEndtime))
                    {
                        objOneSubJob.endtime = dttEndtime;
                    }
                    // Durations are whole seconds; for example, a field 10 of 90 gives a lasttc of
                    // 1 minute 30 seconds.
                    objOneSubJob.lasttc = TimeSpan.FromSeconds(int.Parse(FensaNia.PubBase.base_GetValue(strSvrOneResult, '|', 10)));
                    objOneSubJob.avgtc = TimeSpan.FromSeconds(int.Parse(FensaNia.PubBase.base_GetValue(strSvrOneResult, '|', 11)));
                    objOneSubJob.jobdesc = FensaNia.PubBase.base_GetValue(strSvrOneResult, '|', 12);

                    this.mJobInfoList.Add(objOneSubJob);

			    }
                // Assigned only after every record parses. If a parse throws mid-loop, this line
                // is skipped while mJobInfoList keeps the records added so far.
                CommInfo.mRecvInfo1105.list = this.mJobInfoList;
            }
            else
            {
                // A nonzero return code parses no body; only XYM and retmsg are written.
                CommInfo.mRecvInfo1105.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1105.retmsg = SocketComm.RetMsg; 
            }
        }

        protected override void SetRemotoSendInfo()
        {
           
            base.SetRemotoSendInfo();
            // Environment code: flowcfg 1, work 2, hostory 3, enterp 4, and any other value 0; for
            // example, work sends 2 as the fifth field.
            int DataEenTp = 0;
            if (CommInfo.mSendInfo1105.DataEnvFlag == EDataEnvFlag.flowcfg) { DataEenTp = 1; }
            if (CommInfo.mSendInfo1105.DataEnvFlag == EDataEnvFlag.work) { DataEenTp = 2; }
            if (CommInfo.mSendInfo1105.DataEnvFlag == EDataEnvFlag.hostory) { DataEenTp = 3; }
            if (CommInfo.mSendInfo1105.DataEnvFlag == EDataEnvFlag.enterp) { DataEenTp = 4; }
            // Six fields, each followed by '|': svrid, appid, flowid, groupname, environment code,
            // bussdate; for example, 1, 2, 3, G, work, B gives 1|2|3|G|2|B|.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo1105.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1105.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1105.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1105.groupname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(DataEenTp);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1105.bussdate);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(1105, sbSendMessage.ToString());
          
        }

        /// <summary>
        /// Passes the local handler to AdapterBase; beyond that, only the list field initializer
        /// runs.
        /// </summary>
        public Adapter1105(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
