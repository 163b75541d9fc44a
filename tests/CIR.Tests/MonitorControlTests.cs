/*
 * Drives the Monitor's flow and job commands, the 1201 sync, the 1104 variable query, the 1123 log
 * and the 1601/3230 lock list through the CIRAdapters objects, in Server mode against the base
 * class's server, mServer. Most requests follow one pattern: clear the shared
 * CommInfo.mSendInfoNNNN, fill it, call Run(false), then read CommInfo.mRecvInfoNNNN. These
 * objects are reached through the class CommInfo and shared, so the class sits in the CIRComm
 * collection and xUnit runs none of that collection's tests at the same time. Effects are read
 * back through Dayend, which takes the dayend flow's record from a full 1202 refresh, so each
 * command is checked as the server reports it afterwards and not only by its own reply.
 */
using System;
using System.Linq;
using CIRComm;
using FensaNia;
using Monitor.UI;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The Monitor's flow and job commands, attribute, log and list views, through the adapters and requests they send, in
    // Server mode against the stand-in (timer stopped). Local mode cannot be reached here: its model (CData_Flow) loads WPF.
    [Collection("CIRComm")]
    public class MonitorControlTests : StandInServerTest
    {
        /// <summary>The dayend flow's record of a full 1202 refresh (the refresher's request): its head, or one job's fields.</summary>
        private static string[] Dayend(string job = null)
        {
            // Clearing first drops fields an earlier request left in the shared send object; svrid
            // 2 and session "s1" are the server and session the other requests here use.
            CommInfo.mSendInfo1202.clear();
            CommInfo.mSendInfo1202.svrid = 2;
            CommInfo.mSendInfo1202.uniqueid = "s1";
            CommInfo.mSendInfo1202.isall = "ALL";
            CIRAdapters.MAdapter1202.RunTick();
            // Records are split on C1 and dayend of project demo is picked by its prefix; First
            // throws if the reply lacks it, failing the test at this point.
            string flow = Split(CommInfo.mRecvInfo1202.flowstateinfo, C1).First(f => f.StartsWith("demo|dayend|"));
            // With no job, the field base_GetValue gives for index 1 is the head, split on '|';
            // callers compare [2] after start, pause, resume and stop, and [4] after 3151.
            if (job == null) return PubBase.base_GetValue(flow, C2, 1).Split('|');
            // Otherwise field 2 holds the job records, split on C3 and each on '|'; element [1] is
            // the job name, and Single throws unless exactly one job has that name.
            return Split(PubBase.base_GetValue(flow, C2, 2), C3).Select(j => j.Split('|')).Single(j => j[1] == job);
        }

        /// <summary>The start the run dialog confirms and FlowStartCommand sends.</summary>
        private static void Start()
        {
            // The parameter is sent as "batchno=07,"; the first test finds it in the 1202 record
            // as "batchno|07|".
            CommInfo.mSendInfo3101.clear();
            CommInfo.mSendInfo3101.svrid = 2;
            CommInfo.mSendInfo3101.appid = 1;
            CommInfo.mSendInfo3101.flowid = 1;
            CommInfo.mSendInfo3101.virualrate = 1;
            CommInfo.mSendInfo3101.strparas = "batchno=07,";
            // The reply is read from mRecvInfo3101 right after Run(false); the assert makes every
            // caller start from a running flow.
            CIRAdapters.MAdapter3101.Run(false);
            Assert.Equal(EFlowState.fstRunning, CommInfo.mRecvInfo3101.flowstate);
        }

        /// <summary>
        /// Sends 3103 for dayend and returns the state the reply reports; in the first test opflag
        /// 1 gives fstPause and 0 gives fstRunning.
        /// </summary>
        private static EFlowState Pause(int opflag)
        {
            CommInfo.mSendInfo3103.clear();
            CommInfo.mSendInfo3103.svrid = 2;
            CommInfo.mSendInfo3103.appid = 1;
            CommInfo.mSendInfo3103.flowid = 1;
            CommInfo.mSendInfo3103.opflag = opflag;
            CIRAdapters.MAdapter3103.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3103.XYM);
            return CommInfo.mRecvInfo3103.flowstate;
        }

        /// <summary>
        /// Sends 3205 for one dayend job with the given flag; after flag "1", 1601 lists that job
        /// as locked.
        /// </summary>
        private static void Lock(string job, string flag)
        {
            CommInfo.mSendInfo3205.clear();
            CommInfo.mSendInfo3205.svrid = 2;
            CommInfo.mSendInfo3205.appid = 1;
            CommInfo.mSendInfo3205.flowid = 1;
            CommInfo.mSendInfo3205.jobname = job;
            CommInfo.mSendInfo3205.flag = flag;
            CIRAdapters.MAdapter3205.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3205.XYM);
        }

        /// <summary>
        /// Sends 3208 to set one job's enable value; the tests send OnceDisable and Disabled.
        /// </summary>
        private static void Enable(string job, EJobEnable enable)
        {
            CommInfo.mSendInfo3208.clear();
            CommInfo.mSendInfo3208.svrid = 2;
            CommInfo.mSendInfo3208.appid = 1;
            CommInfo.mSendInfo3208.flowid = 1;
            CommInfo.mSendInfo3208.jobname = job;
            CommInfo.mSendInfo3208.enable = enable;
            CIRAdapters.MAdapter3208.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3208.XYM);
        }

        [Fact]
        public void FlowStartedPausedResumedReparallelledAndStoppedChangesItsState()
        {
            // Head field 2 follows the flow: "2" after start and resume, "1" after pause, "6"
            // after the forced stop.
            Start();
            Assert.Equal("2", Dayend()[2]);
            Assert.Contains("batchno|07|", CommInfo.mRecvInfo1202.flowstateinfo);
            Assert.Equal(EFlowState.fstPause, Pause(1));
            Assert.Equal("1", Dayend()[2]);
            Assert.Equal(EFlowState.fstRunning, Pause(0));
            Assert.Equal("2", Dayend()[2]);

            CommInfo.mSendInfo3151.clear();
            CommInfo.mSendInfo3151.svrid = 2;
            CommInfo.mSendInfo3151.appid = 1;
            CommInfo.mSendInfo3151.flowid = 1;
            CommInfo.mSendInfo3151.parallel = 3;
            // The parallel count of 3 set here reappears at head field 4.
            CIRAdapters.MAdapter3151.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3151.XYM);
            Assert.Equal("3", Dayend()[4]);

            CommInfo.mSendInfo3162.clear();
            // 3162 takes a list of stop orders addressed by tccid, here "1" for dayend, and
            // returns one result per order.
            CommInfo.mSendInfo3162.List.Add(new SendInfo3162Model { tccid = "1", stoptype = ESendInfo3162Type.force });
            CIRAdapters.MAdapter3162.Run(false);
            Assert.Equal(ECtlResult.Success, CommInfo.mRecvInfo3162.Results.Single().result);
            Assert.Equal("6", Dayend()[2]);
        }

        [Fact]
        public void ServerSyncReturnsEveryFlowWithItsModules()
        {
            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = 2;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.work;
            CommInfo.mSendInfo1201.uniqueid = "s1";
            CommInfo.mSendInfo1201.systype = ECIRSysType.Monitor;
            // The sync asks for the work environment as the Monitor system type; flowsinfo splits
            // like the 1202 reply, on C1 and then C2, C3 and C4.
            CIRAdapters.MAdapter1201.Run(false);

            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1201.XYM);
            var flows = Split(CommInfo.mRecvInfo1201.flowsinfo, C1);
            // The server holds two flows; dayend is found by its flowname tag, and its module
            // names are field 1 of each C3 item split on C4, main then load.
            Assert.Equal(2, flows.Length);
            string dayend = flows.Single(f => f.Contains("<flowname>dayend</flowname>"));
            Assert.Equal(new[] { "main", "load" }, Split(PubBase.base_GetValue(dayend, C2, 2), C3).Select(m => PubBase.base_GetValue(m, C4, 1)));
        }

        [Fact]
        public void JobOperationsChangeTheJobsStateOnTheServer()
        {
            Start();
            // Two steps advance the server's run before the job commands go out.
            mServer.Store.Runs.Step();
            mServer.Store.Runs.Step();

            // load_acct gets three commands (3205 flag "1", 3209 flag "0", 3302 priority 50) and
            // load_cust one, so each value can be found at its own position in the job record.
            Lock("load_acct", "1");
            Enable("load_cust", EJobEnable.OnceDisable);
            CommInfo.mSendInfo3209.clear();
            CommInfo.mSendInfo3209.svrid = 2;
            CommInfo.mSendInfo3209.appid = 1;
            CommInfo.mSendInfo3209.flowid = 1;
            CommInfo.mSendInfo3209.jobname = "load_acct";
            CommInfo.mSendInfo3209.flag = "0";
            CIRAdapters.MAdapter3209.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3209.XYM);
            CommInfo.mSendInfo3302.clear();
            CommInfo.mSendInfo3302.flowid = 1;
            CommInfo.mSendInfo3302.jobname = "load_acct";
            CommInfo.mSendInfo3302.priority = 50;
            // 3302 carries only the flowid, job name and priority, unlike the other job commands,
            // which also set svrid and appid.
            CIRAdapters.MAdapter3302.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3302.XYM);

            string[] acct = Dayend("load_acct");
            // Job record fields 10, 11, 12 and 20 are compared with the values sent; priority 50
            // comes back at field 20, and load_cust's OnceDisable shows as "2" at field 10.
            Assert.Equal(new[] { "1", "1", "0", "50" }, new[] { acct[10], acct[11], acct[12], acct[20] });
            Assert.Equal("2", Dayend("load_cust")[10]);

            CommInfo.mSendInfo3210.clear();
            CommInfo.mSendInfo3210.svrid = 2;
            CommInfo.mSendInfo3210.appid = 1;
            CommInfo.mSendInfo3210.flowid = 1;
            CommInfo.mSendInfo3210.jobname = "load_acct";
            // 3210 goes to the job locked above; only the fixed text in retmsg is checked, not the
            // return code.
            CIRAdapters.MAdapter3210.Run(false);
            Assert.Contains("锁定", CommInfo.mRecvInfo3210.retmsg);

            CommInfo.mSendInfo3204.clear();
            CommInfo.mSendInfo3204.svrid = 2;
            CommInfo.mSendInfo3204.appid = 1;
            CommInfo.mSendInfo3204.flowid = 1;
            CommInfo.mSendInfo3204.jobname = "extract";
            CIRAdapters.MAdapter3204.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3204.XYM);
            // After 3204, extract's state, at field 2 of its job record, is the integer value of
            // jrsFORCEOK.
            Assert.Equal(((int)EJobRunState.jrsFORCEOK).ToString(), Dayend("extract")[2]);
        }

        [Fact]
        public void LineageListsTheJobsBeforeAndAfterTheJob()
        {
            // Built without a server: the result of Add(null, null) is the parent of the serial
            // job main, and its three sh children are added in order.
            var jobs = new CDataContainer_Job(null);
            var root = jobs.Add(jobs.Add(null, null), new CData_Job { TypeName = "serial", Name = "main" });
            foreach (string n in new[] { "extract", "transform", "load" })
                jobs.Add(root, new CData_Job { TypeName = "sh", Name = n });

            // For the middle job of the serial container, the job just before it is its parent and
            // the job just after it is its child.
            var vm = new JobLineageViewModel(jobs.GetByName("transform"));

            Assert.Equal(new[] { "extract" }, vm.ParentDG.Select(m => m.Job.Name));
            Assert.Equal(new[] { "load" }, vm.ChildrenDG.Select(m => m.Job.Name));
        }

        [Fact]
        public void SavedProjectVariableReadsBackInTheVariableQuery()
        {
            CommInfo.mSendInfo2736.clear();
            CommInfo.mSendInfo2736.svrid = 2;
            CommInfo.mSendInfo2736.appname = "demo";
            // The variable is saved by project name demo but read back by appid "1", the same
            // project that the flow commands address.
            CommInfo.mSendInfo2736.structPara = new StructPara { ParaName = "region", ParaValue = "north", ParaType = ParaType.comm, Desc = "地区" };
            CIRAdapters.MAdapter2736.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2736.XYM);

            CommInfo.mSendInfo1104.clear();
            CommInfo.mSendInfo1104.svrid = 2;
            CommInfo.mSendInfo1104.appid = "1";
            // tccid and paraname are sent empty; the test then picks region out of the returned
            // list by name.
            CommInfo.mSendInfo1104.tccid = string.Empty;
            CommInfo.mSendInfo1104.paraname = string.Empty;
            CommInfo.mSendInfo1104.dataflag = EDataEnvFlag.work;
            CIRAdapters.MAdapter1104.Run(false);

            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1104.XYM);
            StructPara p = CommInfo.mRecvInfo1104.list.Single(x => x.ParaName == "region");
            Assert.Equal(new[] { "north", "地区" }, new[] { p.ParaValue, p.Desc });
            // Saved through 2736, the variable comes back with ParaScope.PROJECT.
            Assert.Equal(ParaScope.PROJECT, p.ParaScope);
        }

        [Fact]
        public void DispatchingLogHoldsTheFlowsControlEvents()
        {
            // Start and pause write two control events; filemsg is split on newlines and must hold
            // exactly those two, with the start first.
            Start();
            Pause(1);
            CommInfo.mSendInfo1123.clear();
            CommInfo.mSendInfo1123.svrid = 2;
            CommInfo.mSendInfo1123.appid = 1;
            CommInfo.mSendInfo1123.flowid = 1;
            CommInfo.mSendInfo1123.dataflag = EDataEnvFlag.work;
            CIRAdapters.MAdapter1123.Run(false);

            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1123.XYM);
            string[] lines = Split(CommInfo.mRecvInfo1123.filemsg, "\n");
            Assert.Equal(2, lines.Length);
            Assert.Contains("启动", lines[0]);
            Assert.Contains("暂停", lines[1]);
        }

        [Fact]
        public void DisabledAndLockedListFollowsLockDisableAndTheBatchCancel()
        {
            Lock("load_acct", "1");
            Enable("load_cust", EJobEnable.Disabled);
            CIRAdapters.MAdapter1601.Run(false);
            var list = CommInfo.mRecvInfo1601.container.List;
            // 1601 reports both flags for each job; each filter must match exactly one name.
            Assert.Equal(new[] { "load_acct" }, list.Where(j => j.IsLocked).Select(j => j.JobName));
            Assert.Equal(new[] { "load_cust" }, list.Where(j => j.IsDisabled).Select(j => j.JobName));

            CommInfo.mSendInfo3230.clear();
            // dealtype "1" is sent with the locked entry taken from the 1601 reply; the test
            // expects Retcode 0 on the single result.
            CommInfo.mSendInfo3230.dealtype = "1";
            CommInfo.mSendInfo3230.container.Add(list.Single(j => j.IsLocked));
            CIRAdapters.MAdapter3230.Run(false);
            Assert.Equal(0, CommInfo.mRecvInfo3230.List.Single().Retcode);

            CIRAdapters.MAdapter1601.Run(false);
            // After the batch cancel only the disabled job is still listed, so the lock on
            // load_acct is gone and load_cust is unchanged.
            Assert.Equal(new[] { "load_cust" }, CommInfo.mRecvInfo1601.container.List.Select(j => j.JobName));
        }
    }
}
