/*
 * Finds the jobs on the other side of a custom event: receivers for a send job and senders for a
 * receive job, matched on Para.value. For the Monitor system type, both values are also resolved
 * through GetParaRunValue, and a pair matches if either the resolved or the raw text is equal.
 * Both lookups return null, not an empty list, when the job has the wrong type or an empty
 * parameter.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// Pairs sendevent jobs with recvevent jobs across the whole model. It reaches the root through
    /// node, node container and ZalteVex.
    /// </summary>
    public class CDataContainer_EventInfo
    {
        /// <summary>
        /// Owning control node. Its Parent.Parent is the ZalteVex root that supplies job types and
        /// all jobs, and its parameters are the first place variables are looked up.
        /// </summary>
        private CData_CtlNode mParent;

        /// <summary>
        /// 获取作业接收事件
        /// </summary>
        /// <param name="myJob"></param>
        /// <returns></returns>
        public List<CData_Job> GetReceiveJobs(CData_Job myJob,ECIRSysType sysType)
        {
            if (!myJob.TypeName.Equals(mParent.Parent.Parent.DataContainer_JobType.Sendevent.TypeName))
            {
                return null;
            }

            if (string.IsNullOrEmpty(myJob.Para.value))
            {
                return null;
            }

            // Scans every job in the model on each call, so the cost grows with the whole model.
            List<CData_Job> lstJobReceive = mParent.Parent.Parent.GetAllCData_Job().FindAll(
                c => c.TypeName.Equals(mParent.Parent.Parent.DataContainer_JobType.Recvevent.TypeName));
            // For Monitor, jobs match on the resolved variable value as well as the raw text.
            // Other system types compare the raw text only.
            if (sysType == ECIRSysType.Monitor)
            {
                //变量兼容
                return lstJobReceive.FindAll(c => string.Equals(GetParaRunValue(c), GetParaRunValue(myJob)) || c.Para.value == myJob.Para.value);
            }
            else
            {
                return lstJobReceive.FindAll(c => c.Para.value == myJob.Para.value);
            }
        }

        /// <summary>
        /// 获取作业发送事件
        /// </summary>
        /// <param name="myJob"></param>
        /// <returns></returns>
        public List<CData_Job> GetSendJobs(CData_Job myJob, ECIRSysType sysType)
        {
            if (!myJob.TypeName.Equals(mParent.Parent.Parent.DataContainer_JobType.Recvevent.TypeName))
            {
                return null;
            }

            if (string.IsNullOrEmpty(myJob.Para.value))
            {
                return null;
            }

            List<CData_Job> lstJobSend = mParent.Parent.Parent.GetAllCData_Job().FindAll(
                c => c.TypeName.Equals(mParent.Parent.Parent.DataContainer_JobType.Sendevent.TypeName));
            // Unlike GetReceiveJobs, having no candidates at all gives null here rather than an
            // empty list.
            if (lstJobSend == null || lstJobSend.Count == 0)
            {
                return null;
            }
            if (sysType==ECIRSysType.Monitor)
            {
                //变量兼容
                return lstJobSend.FindAll(c => string.Equals(GetParaRunValue(c), GetParaRunValue(myJob)) || string.Equals(c.Para.value, myJob.Para.value));
            }
            else
            {
                return lstJobSend.FindAll(c => string.Equals(c.Para.value, myJob.Para.value));
            }
        }

        Regex reg = new Regex(@"\$\(\w+\)");    //正则：$(变量名)
        /// <summary>
        /// Replaces each $(name) token with a parameter value, looking first in the owning control
        /// node, then the job's app, then its flow. The first hit wins and unknown names stay as
        /// written. Example: "evt_$(DAY)" with node parameter DAY = 01 gives "evt_01".
        /// </summary>
        private string GetParaRunValue(CData_Job job)
        {
            //获取变量
            string strPara = job.Para.value;
            if (string.IsNullOrEmpty(strPara))
            {
                return strPara;
            }
            MatchCollection mc = reg.Matches(strPara);
            if (mc == null || mc.Count == 0)
            {
                return strPara;
            }

            //匹配控制节点变量/应用变量/流程变量
            CData_Flow flow = job.Parent.Parent.Parent.Parent;
            CData_App app = flow.Parent.Parent;
            CData_CtlNode ctlnode = this.mParent;
            foreach (var value in mc)
            {
                string strName = value.ToString();
                // Strips the leading "$(" and the trailing ")": for "$(DAY)", whose length is 6,
                // Substring(2, 3) gives "DAY".
                string strVarName = strName.Substring(2, strName.Length - 3);
                CData_Para para = ctlnode.DataContainer_CtlNodePara.GetByName(strVarName);
                if (para != null)
                {
                    // Replace swaps every occurrence of the token, so a name repeated in the text
                    // is resolved in one step.
                    strPara = strPara.Replace(strName, para.ParaValue);
                    continue;
                }
                para = app.DataContainer_AppPara.GetByName(strVarName);
                if (para != null)
                {
                    strPara = strPara.Replace(strName, para.ParaValue);
                    continue;
                }
                para = flow.DataContainer_FlowPara.GetByName(strVarName);
                if (para != null)
                {
                    strPara = strPara.Replace(strName, para.ParaValue);
                    continue;
                }
            }
            return strPara;
        }

        public CDataContainer_EventInfo(CData_CtlNode parent)
        {
            this.mParent = parent;
        }
    }
}
