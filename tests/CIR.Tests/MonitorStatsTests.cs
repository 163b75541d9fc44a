/*
 * Checks the Monitor's message, log and statistics replies after a run of flow dayend on the base
 * class's server, mServer. RunDayend drives that run with the same adapter pattern the commands
 * use (clear the shared send object, fill it, run, read the shared reply), and Steps advances the
 * server's run between commands. Most tests first produce one day's records: a start, a break of
 * extract by admin and a rerun to the end. The same query is then made for today and for
 * yesterday, and the empty yesterday result shows that the date filter takes effect. Some tests
 * instead read node use while extract is still running on agent1.
 */
using System;
using System.Linq;
using CIRComm;
using FensaNia;
using Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The Monitor's statistics, messages and logs through its adapters in Server mode against the stand-in (timer stopped).
    // The tests run flow "dayend" (svr 2, app 1, flow 1), with job extract broken once by admin and (mostly) rerun to the end.
    // The view models that query do so with Run(), whose progress report and message boxes need WPF: they are not reached.
    // Nor are 1631 (time window, global overview) and 1639 (job sequence): their replies build items with WPF-typed fields.
    [Collection("CIRComm")]
    public class MonitorStatsTests : StandInServerTest
    {
        /// <summary>
        /// Dates as yyyyMMdd strings, the form the requests' date fields take; no test runs
        /// anything on Yesterday, so queries for it must come back empty.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToString("yyyyMMdd"), Yesterday = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");

        public MonitorStatsTests()
        {
            // xUnit builds a new instance for each test, so each test starts with session "s1" on
            // 1331; nothing in this file clears 1331, so the id stays set for the message queries.
            CommInfo.mSendInfo1331.uniqueid = "s1";
        }

        private static void RerunExtract()
        {
            // Reruns the broken extract; callers step the server afterwards so the rerun can
            // proceed.
            CommInfo.mSendInfo3203.clear();
            CommInfo.mSendInfo3203.svrid = 2;
            CommInfo.mSendInfo3203.appid = 1;
            CommInfo.mSendInfo3203.flowid = 1;
            CommInfo.mSendInfo3203.jobname = "extract";
            CIRAdapters.MAdapter3203.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3203.XYM);
        }

        /// <summary>Starts dayend and steps until extract runs; then breaks it (stop there when breakOnly), reruns it and steps to the end.</summary>
        private void RunDayend(bool breakOnly = false)
        {
            CommInfo.mSendInfo3101.clear();
            CommInfo.mSendInfo3101.svrid = 2;
            CommInfo.mSendInfo3101.appid = 1;
            CommInfo.mSendInfo3101.flowid = 1;
            // Unlike the start in the control tests, no parameters or rate are set, and the reply
            // is not checked here.
            CIRAdapters.MAdapter3101.Run(false);
            // Two steps bring the run to extract, which 3206 with flag "1" then breaks; the
            // operate log records this as done by admin.
            Steps(2);
            CommInfo.mSendInfo3206.clear();
            CommInfo.mSendInfo3206.svrid = 2;
            CommInfo.mSendInfo3206.appid = 1;
            CommInfo.mSendInfo3206.flowid = 1;
            CommInfo.mSendInfo3206.jobname = "extract";
            CommInfo.mSendInfo3206.flag = "1";
            CIRAdapters.MAdapter3206.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3206.XYM);
            if (breakOnly) return;
            RerunExtract();
            // Eight steps carry the rerun extract and the remaining jobs to the end of the flow,
            // which the counts in the later tests depend on.
            Steps(8);
        }

        private static int UnreadCount()
        {
            // The unread count is read through the tick variant of 1331, not the list request.
            CIRAdapters.MAdapter1331_Tick.RunTick();
            return CommInfo.mRecvInfo1331_Tick.count;
        }

        [Fact]
        public void MessageOfTheFailedJobIsListedAndNoLongerUnreadOnceRead()
        {
            RunDayend(true);
            // Only the break has happened, so the single message is the exception for extract.
            CIRAdapters.MAdapter1331.Run(false);
            CDataMessageInfo msg = CommInfo.mRecvInfo1331.List.Single();
            Assert.Equal(EMsgType.Excp, msg.Msgtype);
            // as the message details read them: container, job, then project
            Assert.Equal(new[] { "dayend", "extract", "demo" }, new[] { msg.Index1, msg.Index2, msg.Index3 });
            Assert.Equal(1, UnreadCount());

            CommInfo.mSendInfo3001.clear();
            CommInfo.mSendInfo3001.uniqueid = "s1";
            // 3001 marks the message read by its number with value 1; the count then drops to 0.
            CommInfo.mSendInfo3001.ReadList.Add(msg.Msgno, 1);
            CIRAdapters.MAdapter3001.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3001.XYM);
            Assert.Equal(0, UnreadCount());
        }

        [Fact]
        public void OperateLogListsTheUsersOperationsOfTheDatesAndUser()
        {
            RunDayend();
            CommInfo.mSendInfo1511.clear();
            CommInfo.mSendInfo1511.begindate = CommInfo.mSendInfo1511.enddate = Today;
            CIRAdapters.MAdapter1511.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1511.XYM);
            var ops = CommInfo.mRecvInfo1511.container.List;
            // The newest entry comes first: the rerun, then the break, then the start, whose text
            // is checked only by its prefix.
            Assert.Equal(new[] { "作业extract重做", "作业extract: 作业被人工中断" }, ops.Take(2).Select(o => o.OperInfo));
            Assert.StartsWith("容器dayend启动", ops[2].OperInfo);
            Assert.True(ops.All(o => o.Username == "admin" && o.Index2 == "dayend" && o.OperTime.Date == DateTime.Today));

            // An operuser with no operations empties the list; operuser is reset to empty before
            // the date check, so only the date changes there.
            CommInfo.mSendInfo1511.operuser = "operator";
            CIRAdapters.MAdapter1511.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1511.container.List);
            CommInfo.mSendInfo1511.operuser = "";
            CommInfo.mSendInfo1511.begindate = CommInfo.mSendInfo1511.enddate = Yesterday;
            CIRAdapters.MAdapter1511.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1511.container.List);
        }

        [Fact]
        public void DayReportCountsTheDaysRunsTheFailureAndItsRerunByHand()
        {
            RunDayend();
            CommInfo.mSendInfo1640.rpdate = Today;
            CIRAdapters.MAdapter1640.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1640.XYM);
            ZalteVexDayReport rpt = CommInfo.mRecvInfo1640.dayReport;
            // Count_job 4 and Count_success 3, with extract's break counted once as Count_joberr
            // and its rerun once as Count_mandeal.
            Assert.Equal(new[] { 4, 3, 1, 1, 1 }, new[] { rpt.Main.Count_job, rpt.Main.Count_success, rpt.Main.Count_buss, rpt.Main.Count_joberr, rpt.Main.Count_mandeal });
            Assert.Equal("extract", rpt.Errlist.Single().Jobname);
            ZalteVexDayReportExp exp = rpt.Explist.Single();
            Assert.Equal(EExpJobUserDealType.M_DRPT_MANDELA_FLAG_REDO, exp.Dealflag);
            Assert.Equal(new[] { "admin", "系统管理员" }, new[] { exp.Dealuser, exp.Dealname });
            ZalteVexDayReportTcc tcc = rpt.Tcclist.Single();
            // Progress 75 equals 3 successes out of 4 jobs as a percentage; object arrays let the
            // mixed types be compared in one assert.
            Assert.Equal(new object[] { "dayend", 4, 75f, 1 }, new object[] { tcc.Bussname, tcc.Count_job, tcc.Progress, tcc.Errnum });

            CommInfo.mSendInfo1640.rpdate = Yesterday;
            CIRAdapters.MAdapter1640.Run(false);
            // A report still comes back for yesterday, with Count_job 0 and no flow entries.
            Assert.Equal(0, CommInfo.mRecvInfo1640.dayReport.Main.Count_job);
            Assert.Empty(CommInfo.mRecvInfo1640.dayReport.Tcclist);
        }

        [Fact]
        public void TimeWindowSettingsSaveTheKeyJobsAndTheGridShowsTheFlowsRuns()
        {
            RunDayend();
            CommInfo.mSendInfo3010.clear();
            CommInfo.mSendInfo3010.bussname = "dayend";
            // The key point pairs a flow name with a job name; 1630 reads the setting back for the
            // same bussname.
            CommInfo.mSendInfo3010.List = new System.Collections.Generic.List<ZalteVexTimeWindowBussPoint> { new ZalteVexTimeWindowBussPoint { Tccname = "dayend", Jobname = "extract" } };
            CIRAdapters.MAdapter3010.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3010.XYM);
            CommInfo.mSendInfo1630.clear();
            CommInfo.mSendInfo1630.bussname = "dayend";
            CIRAdapters.MAdapter1630.Run(false);
            // Entries with Isdef False are the points set through 3010, here extract alone.
            Assert.Equal(new[] { "extract" }, CommInfo.mRecvInfo1630.List.Where(p => p.Isdef == ECtlBool.False).Select(p => p.Jobname));

            CommInfo.mSendInfo1632.bussname = CommInfo.mSendInfo1632.flowname = "dayend";
            CIRAdapters.MAdapter1632.Run(false);
            // The grid view model takes the raw 1632 list and yields one dayend run; EndTime has a
            // value because the flow ran to its end.
            var runs = new TimeWindowGridViewModel(CommInfo.mRecvInfo1632.List).List;
            Assert.Equal("dayend", runs.Single().FlowName);
            Assert.Equal(DateTime.Today, runs.Single().EndTime.Value.Date);
        }

        [Fact]
        public void ScheduleDistributionCountsTheJobRunsOfEachDay()
        {
            RunDayend();
            // With two days, today comes first; today's twelve two-hour buckets sum to 4 job runs
            // and yesterday's to 0.
            CommInfo.mSendInfo1611.lastdays = 2;
            CIRAdapters.MAdapter1611.Run(false);
            var days = CommInfo.mRecvInfo1611.container.List;
            Assert.Equal(new[] { Today, Yesterday }, days.Select(d => d.Date));
            Func<CDataSchedule, int> sum = d => d.H_00_02 + d.H_02_04 + d.H_04_06 + d.H_06_08 + d.H_08_10 + d.H_10_12 + d.H_12_14 + d.H_14_16
                + d.H_16_18 + d.H_18_20 + d.H_20_22 + d.H_22_24;
            Assert.Equal(new[] { 4, 0 }, days.Select(sum));
        }

        [Fact]
        public void TopCostRanksTheLongRunsOfTheDates()
        {
            RunDayend();
            // Moving load_acct's recorded Begin back five minutes adds 300 seconds to its run,
            // putting it over minticks "60"; it is the only run returned, with CurrTC between 300
            // and 310.
            mServer.Store.Runs.Recs.Single(r => r.Job == "load_acct").Begin -= TimeSpan.FromMinutes(5);
            CommInfo.mSendInfo1612.clear();
            CommInfo.mSendInfo1612.begindate = CommInfo.mSendInfo1612.enddate = Today;
            CommInfo.mSendInfo1612.tccname = "dayend";
            CommInfo.mSendInfo1612.minticks = "60";
            CommInfo.mSendInfo1612.maxrecords = "10";
            CIRAdapters.MAdapter1612.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1612.XYM);
            CDataTopCost top = CommInfo.mRecvInfo1612.container.List.Single();
            Assert.Equal("load_acct", top.JobName);
            Assert.InRange(top.CurrTC, 300, 310);

            CommInfo.mSendInfo1612.begindate = CommInfo.mSendInfo1612.enddate = Yesterday;
            CIRAdapters.MAdapter1612.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1612.container.List);
        }

        [Fact]
        public void AbnormalJobsCountTheFailuresOfTheDatesAndFlow()
        {
            RunDayend();
            CommInfo.mSendInfo1621.clear();
            CommInfo.mSendInfo1621.begindate = CommInfo.mSendInfo1621.enddate = Today;
            CIRAdapters.MAdapter1621.Run(false);
            CDataTopException exc = CommInfo.mRecvInfo1621.container.List.Single();
            // The one break of extract gives dayend a single abnormal job with ErrCount 1.
            Assert.Equal(new object[] { "dayend", "extract", 1 }, new object[] { exc.TccName, exc.JobName, exc.ErrCount });

            // begindate and enddate stay set to today, so only the flow filter changes, and a flow
            // with no failures returns nothing.
            CommInfo.mSendInfo1621.tccname = "weekly";
            CIRAdapters.MAdapter1621.Run(false);
            Assert.Empty(CommInfo.mRecvInfo1621.container.List);
        }

        [Fact]
        public void NodeTopologyShowsTheTreeAndTheJobsRunningOnTheAgent()
        {
            // After the break, the rerun and one step, extract is running on agent1 when the node
            // queries go out.
            RunDayend(true);
            RerunExtract();
            Steps(1);
            CIRAdapters.MAdapter1109.Run(false);
            var nodes = CommInfo.mRecvInfo1109.container.Nodes;
            // The tree comes back in this order; agent1's ParentNo equals cirsvr's No as a string.
            Assert.Equal(new[] { "cirem", "cirsvr", "agent1" }, nodes.Select(n => n.Name));
            Assert.Equal(nodes[1].No.ToString(), nodes[2].ParentNo);
            CommInfo.mSendInfo1330.clear();
            // An empty agentid returns a row for every node; each node's Currrunnum is found by
            // name and is 1 only on agent1, where extract runs.
            CommInfo.mSendInfo1330.agentid = "";
            CIRAdapters.MAdapter1330.Run(false);
            Assert.Equal(new[] { "0", "0", "1" }, nodes.Select(n => CommInfo.mRecvInfo1330.List.Single(c => c.Agentid == n.Name).Currrunnum));
        }

        [Fact]
        public void GlobalOverviewReadsRunningJobsAndNodeUseOnItsOwnChannel()
        {
            RunDayend(true);
            RerunExtract();
            Steps(1);
            SocketComm.Password = "wrong"; // the overview's refresh must not use the main channel
            // RunTick2 still succeeds with the main channel's wrong password, and its job list
            // holds dayend's running extract.
            CIRAdapters.MAdapter1157_Tick.RunTick2();
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1157.XYM);
            Assert.Equal("extract", CommInfo.mRecvInfo1157.List.Single(j => j.Tccname == "dayend").Jobname);
            CommInfo.mSendInfo1330.clear();
            CommInfo.mSendInfo1330.agentid = "agent1";
            // With agentid set, the node use reply holds only agent1.
            CIRAdapters.MAdapter1330_Tick.RunTick2();
            Assert.Equal("1", CommInfo.mRecvInfo1330.List.Single().Currrunnum);
        }

        [Fact]
        public void AdvancedFunctionsAreRefusedOnAnUnregisteredServer()
        {
            // 8045 returns failed, and retmsg holds the fixed text the assert checks for.
            CIRAdapters.MAdapter8045.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8045.XYM);
            Assert.Contains("未注册", CommInfo.mRecvInfo8045.retmsg);
        }

        [Fact]
        public void LocalJobSequenceIsEmptyNotMissing()
        {
            // DataSequence is set to null first, so the asserts show that the Local Run built an
            // empty sequence.
            AdapterType.Type = EAdapterType.Local;
            CommInfo.mRecvInfo1639.DataSequence = null;
            CIRAdapters.MAdapter1639.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1639.XYM);
            Assert.Empty(CommInfo.mRecvInfo1639.DataSequence.TccList);
        }
    }
}
