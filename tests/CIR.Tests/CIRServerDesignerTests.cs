/*
 * Drives Designer transactions through the CIRComm adapters in Server mode, using the base class's
 * mServer, As, the C1 to C4 separators and the shared CommInfo buffers. Each helper fills one
 * static send buffer, runs its adapter and reads the matching receive buffer, so calls run one at
 * a time and a result holds only until the next call of that transaction. The tests walk a flow's
 * life: create, check out, save modules, check in, compile, publish and restore an archive, then
 * run and stop a job by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CIRComm;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The Designer's transactions through the adapters in Server mode against the scheduling-server stand-in,
    // started in-process on a free loopback port with its shipped data; each test gets a fresh server.
    [Collection("CIRComm")]
    public class CIRServerDesignerTests : StandInServerTest
    {
        /// <summary>
        /// Asks for one flow and returns the last list entry, that flow's outcome; the transaction
        /// succeeds even when the checkout is refused, so callers test isSuccess.
        /// </summary>
        private static CheckoutInfo CheckOut(int flowid)
        {
            CommInfo.mSendInfo2740.clear();
            CommInfo.mSendInfo2740.svrid = 2;
            CommInfo.mSendInfo2740.appid = 1;
            CommInfo.mSendInfo2740.flowIdList = new List<int> { flowid };
            CommInfo.mSendInfo2740.records = 1;
            CIRAdapters.MAdapter2740.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2740.XYM);
            return CommInfo.mRecvInfo2740.checkoutList.Last();
        }

        /// <summary>
        /// Returns XYM instead of asserting it, because a check-in by a user who does not hold the
        /// flow is expected to fail.
        /// </summary>
        private static ERetCode CheckIn(int flowid)
        {
            CommInfo.mSendInfo2741.clear();
            CommInfo.mSendInfo2741.svrid = 2;
            CommInfo.mSendInfo2741.appid = 1;
            CommInfo.mSendInfo2741.flowIdList.Add(flowid);
            CommInfo.mSendInfo2741.records = 1;
            CIRAdapters.MAdapter2741.Run(false);
            return CommInfo.mRecvInfo2741.XYM;
        }

        /// <summary>
        /// No clear() here: it sets server, application, flow, module name and XML, and any other
        /// field of the buffer keeps its earlier value.
        /// </summary>
        private static ERetCode SaveModule(int flowid, string modul, string xml)
        {
            CommInfo.mSendInfo2724.svrid = 2;
            CommInfo.mSendInfo2724.appid = 1;
            CommInfo.mSendInfo2724.flowid = flowid;
            CommInfo.mSendInfo2724.modulname = modul;
            CommInfo.mSendInfo2724.xmlinfo = xml;
            CIRAdapters.MAdapter2724.Run(false);
            return CommInfo.mRecvInfo2724.XYM;
        }

        /// <summary>
        /// As in CheckOut, transaction success is asserted and the flow's own compile outcome is
        /// returned for the test to judge.
        /// </summary>
        private static CompileInfo Compile(int flowid)
        {
            CommInfo.mSendInfo2611.clear();
            CommInfo.mSendInfo2611.svrid = 2;
            CommInfo.mSendInfo2611.appid = 1;
            CommInfo.mSendInfo2611.flowIdList.Add(flowid);
            CommInfo.mSendInfo2611.records = 1;
            CIRAdapters.MAdapter2611.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2611.XYM);
            return CommInfo.mRecvInfo2611.compileInfoList.Last();
        }

        /// <summary>The module's XML in flowXML C2 {module C4 xml C4 C3}* C1.</summary>
        private static string ModuleOf(string flowinfo, string modul)
        {
            // E.g. "hdr C2 main C4 <a/> C4 C3 sub C4 <b/> C4 C3 C1" splits into "hdr C2 main",
            // "<a/>", "C3 sub", "<b/>", "C3 C1"; the first module ends with C2 plus its name,
            // later ones with C3 plus it, and the XML is the next piece. An absent name gives -1 +
            // 1 = 0, the header piece.
            string[] p = flowinfo.Split(new[] { C4 }, StringSplitOptions.None);
            return p[Array.FindIndex(p, x => x.EndsWith(C2 + modul) || x.EndsWith(C3 + modul)) + 1];
        }

        [Fact]
        public void NewMainFlowIsSavedOnlyWhileCheckedOutAndReadBackAsMainByTheNextUser()
        {
            CommInfo.mSendInfo2710.clear();
            CommInfo.mSendInfo2710.svrid = 2;
            CommInfo.mSendInfo2710.appid = 1;
            CommInfo.mSendInfo2710.appname = "demo";
            CommInfo.mSendInfo2710.flowname = "night";
            CommInfo.mSendInfo2710.flowtype = ETCCType.Flow;
            CIRAdapters.MAdapter2710.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2710.XYM);
            int id = CommInfo.mRecvInfo2710.newflowid;
            // The test expects id 3, the next after flows 1 and 2 that the other tests use.
            Assert.Equal(3, id);
            // Checking in straight after creation succeeds; from then on the flow is not held, so
            // a save without a checkout is refused.
            Assert.Equal(ERetCode.success, CheckIn(id));

            string xml = "<serial><name>n</name><begin><name>nb</name></begin><sh><name>load</name></sh><end><name>ne</name></end></serial>";
            Assert.Equal(ERetCode.failed, SaveModule(id, "MainModul", xml));
            Assert.True(CheckOut(id).isSuccess);
            Assert.Equal(ERetCode.success, SaveModule(id, "MainModul", xml));
            Assert.Equal(ERetCode.success, CheckIn(id));

            // As switches the credentials for later requests; the second user checks the flow out
            // and sees what the first saved.
            As("operator", "operator");
            Assert.True(CheckOut(id).isSuccess);
            string info = CommInfo.mRecvInfo2740.flowinfo;
            // The part before the first C2 is the flow header XML; issubflow "N" is how a flow
            // created with type Flow reads back as a main flow.
            XElement flow = XElement.Parse(info.Split(new[] { C2 }, StringSplitOptions.None)[0]);
            Assert.Equal("night", (string)flow.Element("flowname"));
            Assert.Equal("N", (string)flow.Element("issubflow"));
            Assert.Equal(xml, ModuleOf(info, "MainModul"));

            As("admin", "admin");
            // While operator holds the checkout, admin's checkout is refused with a description
            // naming the holder, and admin's check-in fails.
            CheckoutInfo other = CheckOut(id);
            Assert.False(other.isSuccess);
            Assert.Contains("operator", other.checkoutDescription);
            Assert.Equal(ERetCode.failed, CheckIn(id));
        }

        [Fact]
        public void CompileReportsAnUnknownJobTypeUntilTheModuleIsFixed()
        {
            Assert.True(CheckOut(2).isSuccess);
            string bad = "<serial><name>w</name><begin><name>wb</name></begin><ftp><name>get</name></ftp><end><name>we</name></end></serial>";
            // The save is accepted despite the unknown job type; only compile reports it, naming
            // ftp in a message saying the job type cannot be recognised.
            Assert.Equal(ERetCode.success, SaveModule(2, "main", bad));
            CompileInfo res = Compile(2);
            Assert.False(res.isSuccess);
            Assert.Contains("不能识别作业类型ftp", res.compileDescription);

            Assert.Equal(ERetCode.success, SaveModule(2, "main", bad.Replace("ftp", "sh")));
            res = Compile(2);
            Assert.True(res.isSuccess);
            // Only the sh job counts: the begin and end nodes add nothing to compileJobCount.
            Assert.Equal(1, res.compileJobCount);
        }

        [Fact]
        public void PublishedVersionIsListedAndLoadedBackOverLaterChanges()
        {
            CommInfo.mSendInfo2612.svrid = 2;
            CommInfo.mSendInfo2612.appid = 1;
            CommInfo.mSendInfo2612.flowid = 2;
            CIRAdapters.MAdapter2612.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2612.XYM);
            // Publishing flow 2 reports update true and leaves exactly one archive, which 1581
            // lists for tccid "2".
            Assert.True(CommInfo.mRecvInfo2612.update);

            CommInfo.mSendInfo1581.tccid = "2";
            CIRAdapters.MAdapter1581.Run(false);
            string archive = Assert.Single(CommInfo.mRecvInfo1581.archives);

            Assert.True(CheckOut(2).isSuccess);
            // The module as published, kept before it is overwritten.
            string published = ModuleOf(CommInfo.mRecvInfo2740.flowinfo, "main");
            Assert.Equal(ERetCode.success, SaveModule(2, "main", "<serial><name>x</name></serial>"));
            CommInfo.mSendInfo2613.svrid = 2;
            CommInfo.mSendInfo2613.appid = 1;
            CommInfo.mSendInfo2613.flowid = 2;
            CommInfo.mSendInfo2613.archiveName = archive;
            // Loading the archive returns the published module, and the following CheckOut reads
            // the same, so the load replaced the later save on the server.
            CIRAdapters.MAdapter2613.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2613.XYM);
            Assert.Equal(published, ModuleOf(CommInfo.mRecvInfo2613.flowinfo, "main"));
            CheckOut(2);
            Assert.Equal(published, ModuleOf(CommInfo.mRecvInfo2740.flowinfo, "main"));
        }

        private static RecvInfo3902 JobState(int jobid)
        {
            CommInfo.mSendInfo3902.svrid = 2;
            CommInfo.mSendInfo3902.appid = 1;
            CommInfo.mSendInfo3902.flowid = 1;
            CommInfo.mSendInfo3902.jobid = jobid;
            CIRAdapters.MAdapter3902.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3902.XYM);
            return CommInfo.mRecvInfo3902;
        }

        [Fact]
        public void JobRunByHandHasNoFinalStateUntilStoppedAndIsLogged()
        {
            // Timeout.Infinite stops the run timer, so the job started below stays in jrsINIT
            // until the stop; the first JobState check relies on that.
            mServer.Store.Runs.Period = Timeout.Infinite;
            CommInfo.mSendInfo3901.clear();
            CommInfo.mSendInfo3901.svrid = 2;
            CommInfo.mSendInfo3901.appid = 1;
            CommInfo.mSendInfo3901.flowid = 1;
            CommInfo.mSendInfo3901.jobname = "extract";
            CommInfo.mSendInfo3901.paralist = "jobdate=20240301";
            CIRAdapters.MAdapter3901.Run(false);
            RecvInfo3901 run = CommInfo.mRecvInfo3901;
            Assert.Equal(ERetCode.success, run.XYM);
            // The parameter "jobdate=20240301" comes back as para "20240301"; program and agent
            // come from the flow's definition.
            Assert.Equal(new[] { "extract", "/opt/demo/bin/extract.sh", "20240301", "agent1" }, new[] { run.jobname, run.progname, run.para, run.agent });
            Assert.Equal(EJobRunState.jrsINIT, JobState(run.jobid).runstate);

            CommInfo.mSendInfo3206.clear();
            CommInfo.mSendInfo3206.svrid = 2;
            CommInfo.mSendInfo3206.appid = 1;
            CommInfo.mSendInfo3206.flowid = 1;
            CommInfo.mSendInfo3206.jobid = run.jobid;
            CommInfo.mSendInfo3206.jobname = "extract";
            // Flag "2" stops the job, after which its state reads jrsBRKERR.
            CommInfo.mSendInfo3206.flag = "2";
            CIRAdapters.MAdapter3206.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo3206.XYM);
            Assert.Equal(EJobRunState.jrsBRKERR, JobState(run.jobid).runstate);

            CommInfo.mSendInfo1122.svrid = 2;
            CommInfo.mSendInfo1122.appid = 1;
            CommInfo.mSendInfo1122.flowid = 1;
            CommInfo.mSendInfo1122.jobid = run.jobid;
            CommInfo.mSendInfo1122.jobname = "extract";
            CIRAdapters.MAdapter1122.Run(false);
            // The job log holds the start line ("job extract started running, agent agent1") and
            // the final state's name.
            Assert.Contains("作业extract开始运行, 代理agent1", CommInfo.mRecvInfo1122.filemsg);
            Assert.Contains("状态jrsBRKERR", CommInfo.mRecvInfo1122.filemsg);
        }
    }
}
