using System.Linq;
using System.Text.RegularExpressions;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1501 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// Answered locally from the simulation: each job that has run this round gives one record of its
        /// start, end and state, filtered like the server's query (statelist holds the state codes of the
        /// chosen monitor states); retmsg is set after clear() so that clear() cannot blank it.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1501.XYM = ERetCode.success;
            CommInfo.mRecvInfo1501.clear();
            SendInfo1501 q = CommInfo.mSendInfo1501;
            var states = Regex.Matches(q.statelist ?? "", @"-100|-90|-10|-[1-9]|4[0-6]|29|25|20|10|[125]").Cast<Match>().Select(c => c.Value).ToList();
            foreach (CData_Flow flow in LocalDealGlobal.ZalteVex.GetAllCData_Flow().Where(c => string.IsNullOrEmpty(q.tccname) || c.FlowName == q.tccname))
            {
                foreach (CData_Job job in flow.GetAllJob().Where(c => c.RunState != EJobRunState.jrsINIT && LocalDealGlobal.InTime(c.StartTime, q.begintime, q.endtime)
                    && (string.IsNullOrEmpty(q.jobname) || c.Name == q.jobname) && (string.IsNullOrEmpty(q.agentid) || c.RunAgent == q.agentid)
                    && (states.Count == 0 || MoniStateConvert.GetCtlJobState(MoniStateConvert.ConvertJobStateToMoniState(c.RunState)).Split(',').Any(states.Contains))))
                {
                    CommInfo.mRecvInfo1501.container.Add(new CDataJobHistory { TccName = flow.FlowName, JobName = job.Name, RunState = job.RunState, RunResult = job.RunResult.ToString(), InqTime = job.InQueTime, BeginTime = job.StartTime, EndTime = job.EndTime, RunAgent = job.RunAgent });
                }
            }
            CommInfo.mRecvInfo1501.count = CommInfo.mRecvInfo1501.container.List.Count;
            CommInfo.mRecvInfo1501.retmsg = "查询成功";
        }

        #endregion

    }
}
