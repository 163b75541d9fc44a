/*
 * Drives Monitor transactions in Server mode: 3101 starts flow "dayend", the base class's Steps
 * advance it, and the tests read it back through the tick channels (RunTick and RunTick2 for 1209,
 * 1202, 1121 and 1331) or through Run for commands, history and logs. All requests share the
 * static CommInfo buffers, so each helper reads its result right after its own call. Change
 * reports belong to session "s1": a 1202 with "ALL" sets the baseline that later "ADD" calls
 * compare against.
 */
using System;
using System.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The Monitor's transactions through its adapters in Server mode against the stand-in, whose timer is stopped so that
    // each Step() moves the started flows on by one step. Flow "dayend" (id 1) numbers its nodes as the Monitor does:
    // 1 main root, 2 dayend_begin, 3 extract, 4 include load, 5 dayend_end, 6 load root, 7 load_begin, 8 load_all,
    // 9 load_acct, 10 load_cust, 11 load_end.
    [Collection("CIRComm")]
    public class CIRServerMonitorTests : StandInServerTest
    {
        /// <summary>
        /// Starts flow 1 from the fresh server's unstarted state; each test calls it once before
        /// stepping.
        /// </summary>
        private static void StartDayend()
        {
            CommInfo.mSendInfo3101.clear();
            CommInfo.mSendInfo3101.svrid = 2;
            CommInfo.mSendInfo3101.appid = 1;
            CommInfo.mSendInfo3101.flowid = 1;
            CIRAdapters.MAdapter3101.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3101.XYM);
        }

        /// <summary>1202 on the tick channel: the dayend flow's header and its job records by name.</summary>
        private static string[] Refresh(string isall, out string head)
        {
            CommInfo.mSendInfo1202.clear();
            CommInfo.mSendInfo1202.svrid = 2;
            CommInfo.mSendInfo1202.uniqueid = "s1";
            CommInfo.mSendInfo1202.isall = isall;
            CIRAdapters.MAdapter1202.RunTick();
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1202.XYM);
            // Flows are separated by C1 and the one starting "demo|dayend|" is kept, or "" if
            // absent; its field 1 (by C2) is the header, field 2 the job records split by C3.
            string flow = Split(CommInfo.mRecvInfo1202.flowstateinfo, C1).FirstOrDefault(f => f.StartsWith("demo|dayend|")) ?? "";
            head = PubBase.base_GetValue(flow, C2, 1);
            return Split(PubBase.base_GetValue(flow, C2, 2), C3);
        }

        private static string JobState(string job)
        {
            CommInfo.mSendInfo1121.clear();
            CommInfo.mSendInfo1121.svrid = 2;
            CommInfo.mSendInfo1121.appid = 1;
            CommInfo.mSendInfo1121.tccidOrName = "dayend";
            CommInfo.mSendInfo1121.jobidOrName = job;
            // The state comes back as a code in string form, compared below with "10", "40" or the
            // int value of jrsBRKERR.
            CIRAdapters.MAdapter1121.RunTick2();
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1121.XYM);
            return CommInfo.mRecvInfo1121.iRunState;
        }

        [Fact]
        public void StartedFlowsJobsMoveOnStepByStepOnTheRefreshChannel()
        {
            StartDayend();
            Steps(1);
            CommInfo.mSendInfo1209.clear();
            CommInfo.mSendInfo1209.svrid = 2;
            CIRAdapters.MAdapter1209.RunTick();
            string flow = Split(CommInfo.mRecvInfo1209.flowstateinfo, C1).Single(f => f.StartsWith("demo|dayend|"));
            // After one step the job part lists node ids with codes in the class comment's
            // numbering: root and dayend_begin "10", extract and the include "1".
            Assert.Equal("demo|dayend|2|0|5|/opt/cir/sd01|30|", PubBase.base_GetValue(flow, C2, 1));
            Assert.StartsWith("1|10|&2|10|&3|1|&4|1|&", PubBase.base_GetValue(flow, C2, 2));
            // Eleven records, one for each node listed in the class comment.
            Assert.Equal(11, Split(PubBase.base_GetValue(flow, C2, 2), "&").Length);
            // The third field carries the flow's single parameter, batchno with value 01.
            Assert.Equal("batchno|01|", Split(PubBase.base_GetValue(flow, C2, 3), "0B57E56505C4").Single());

            string head;
            // The "ALL" call sets the baseline for session "s1", so the next "ADD" returns only
            // what one step changed: dayend_begin to "40" and extract to "10".
            Refresh("ALL", out head);
            Steps(1);
            var changed = Refresh("ADD", out head).Select(j => j.Split('|')).ToDictionary(j => j[1], j => j[2]);
            Assert.Equal(new[] { "dayend_begin", "extract" }, changed.Keys.OrderBy(k => k));
            Assert.Equal("40", changed["dayend_begin"]);
            Assert.Equal("10", changed["extract"]);

            Steps(3);
            // Three more steps reach the include and the whole load subflow; ordinal order puts
            // "dayend_load" first.
            Assert.Equal(new[] { "dayend_load", "extract", "load", "load_acct", "load_all", "load_begin", "load_cust", "load_end" },
                Refresh("ADD", out head).Select(j => j.Split('|')[1]).OrderBy(k => k, StringComparer.Ordinal));
            Steps(2);
            Refresh("ADD", out head);
            // After 1 + 1 + 3 + 2 = 7 steps the header's third field reads 7 and dayend_end reads
            // "40"; the history test uses Steps(7) to reach the same point.
            Assert.StartsWith("demo|dayend|7|", head);
            Assert.Equal("40", JobState("dayend_end"));
        }

        [Fact]
        public void BrokenJobFailsWithAMessageAndARerunStartsItAgain()
        {
            StartDayend();
            Steps(2);
            Assert.Equal("10", JobState("extract"));

            CommInfo.mSendInfo3206.clear();
            CommInfo.mSendInfo3206.svrid = 2;
            CommInfo.mSendInfo3206.appid = 1;
            CommInfo.mSendInfo3206.flowid = 1;
            CommInfo.mSendInfo3206.jobname = "extract";
            // Flag "1" breaks the running extract job; the identical second request fails because
            // the job is already broken.
            CommInfo.mSendInfo3206.flag = "1";
            CIRAdapters.MAdapter3206.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3206.XYM);
            Assert.Equal(((int)EJobRunState.jrsBRKERR).ToString(), JobState("extract"));
            CIRAdapters.MAdapter3206.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo3206.XYM);

            CommInfo.mSendInfo1331.uniqueid = "s1";
            // The break left one message for session "s1", reported with iscurrinfo False.
            CIRAdapters.MAdapter1331_Tick.RunTick();
            Assert.Equal(1, CommInfo.mRecvInfo1331_Tick.count);
            Assert.Equal(ECtlBool.False, CommInfo.mRecvInfo1331_Tick.iscurrinfo);

            // Two more steps leave the broken job unchanged; only the 3203 rerun moves it, and one
            // step later it reads "10" again.
            Steps(2);
            Assert.Equal(((int)EJobRunState.jrsBRKERR).ToString(), JobState("extract"));
            CommInfo.mSendInfo3203.clear();
            CommInfo.mSendInfo3203.svrid = 2;
            CommInfo.mSendInfo3203.appid = 1;
            CommInfo.mSendInfo3203.flowid = 1;
            CommInfo.mSendInfo3203.jobname = "extract";
            CIRAdapters.MAdapter3203.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3203.XYM);
            Steps(1);
            Assert.Equal("10", JobState("extract"));
        }

        [Fact]
        public void HistoryAndLogsReturnTheRecordedRunsOfTheDateRange()
        {
            StartDayend();
            // Seven steps take dayend to the end point reached in the first test.
            Steps(7);
            CommInfo.mSendInfo1501.begintime = DateTime.Today.ToString("yyyyMMdd") + "000000";
            CommInfo.mSendInfo1501.endtime = DateTime.Today.ToString("yyyyMMdd") + "235959";
            CommInfo.mSendInfo1501.tccname = "dayend";
            CommInfo.mSendInfo1501.jobname = "";
            CommInfo.mSendInfo1501.agentid = "";
            // The filter is the Running and Success codes joined; it returns extract, load_acct
            // and load_cust, each successful on agent1 today, while an Error-only filter returns
            // none.
            CommInfo.mSendInfo1501.statelist = MoniStateConvert.GetCtlJobState(EMoniJobStateType.Running) + MoniStateConvert.GetCtlJobState(EMoniJobStateType.Success);
            CIRAdapters.MAdapter1501.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1501.XYM);
            var runs = CommInfo.mRecvInfo1501.container.List;
            Assert.Equal(new[] { "extract", "load_acct", "load_cust" }, runs.Select(h => h.JobName));
            Assert.True(runs.All(h => h.RunState == EJobRunState.jrsSUCCESS && h.RunAgent == "agent1" && h.BeginTime.Date == DateTime.Today));

            CommInfo.mSendInfo1501.statelist = MoniStateConvert.GetCtlJobState(EMoniJobStateType.Error);
            CIRAdapters.MAdapter1501.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1501.container.List);

            CommInfo.mSendInfo1502.tccname = "dayend";
            CommInfo.mSendInfo1502.jobname = "extract";
            // Both bounds are today: the single log of extract shows its program with argument
            // 20240101, and yesterday's range finds nothing.
            CommInfo.mSendInfo1502.begintime = CommInfo.mSendInfo1502.endtime = DateTime.Today.ToString("yyyyMMdd");
            CIRAdapters.MAdapter1502.Run(false);
            var log = CommInfo.mRecvInfo1502.container.List.Single();
            Assert.Contains("程序: /opt/demo/bin/extract.sh 20240101", log.LogText);
            Assert.Equal(DateTime.Today, log.EndTime.Date);

            CommInfo.mSendInfo1502.begintime = CommInfo.mSendInfo1502.endtime = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
            CIRAdapters.MAdapter1502.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1502.container.List);
        }
    }
}
