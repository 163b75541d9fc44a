/*
 * Flows and modules are created, renamed, saved, deleted and copied, and project variables added,
 * changed and deleted, by filling the static CommInfo send objects, running the matching
 * CIRAdapters adapter and reading its receive object. Results are checked by a check-out that
 * splits the returned flow text into the definition XML and each module's code. Because every test
 * shares those static objects, the class sits in the "CIRComm" collection, so xUnit does not run
 * it in parallel with other classes in that collection. The remaining tests use files in a
 * per-test temporary directory or objects built in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CIRComm;
using Designer;
using Designer.UI.DialogWindow.ImportJob;
using FensaNia;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Designer's creating and editing paths that load without WPF: their transactions through the adapters against the
    // scheduling-server stand-in (the forms that send them are WPF), the CSV batch conversion, FensaNia's Excel helper,
    // the XML formatting and the job property rules.
    [Collection("CIRComm")]
    public class DesignerEditTests : StandInServerTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own directory; the "N"
        /// format gives 32 hex digits with no hyphens, which keeps the name a single path segment.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "cirdesigner" + Guid.NewGuid().ToString("N"));

        public DesignerEditTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public override void Dispose()
        {
            base.Dispose();
            // The recursive delete also removes the CSV and xlsx files that tests write here; it
            // runs after the base cleanup.
            Directory.Delete(mDir, true);
        }

        private static int NewFlow(string name, ETCCType type)
        {
            // Clearing first stops fields left by an earlier test from going into this request.
            CommInfo.mSendInfo2710.clear();
            CommInfo.mSendInfo2710.svrid = 2;
            CommInfo.mSendInfo2710.appid = 1;
            CommInfo.mSendInfo2710.appname = "demo";
            CommInfo.mSendInfo2710.flowname = name;
            CommInfo.mSendInfo2710.flowtype = type;
            CIRAdapters.MAdapter2710.Run(false);
            // The flow id is only returned after a successful reply, so callers never receive an
            // id from a failed create.
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2710.XYM);
            return CommInfo.mRecvInfo2710.newflowid;
        }

        /// <summary>
        /// Returns the name the server assigned, which can differ from the one asked for: an empty
        /// name comes back as "SubModul0" in the first test.
        /// </summary>
        private static string NewModule(int flowid, string flowname, string modul)
        {
            CommInfo.mSendInfo2720.clear();
            CommInfo.mSendInfo2720.svrid = 2;
            CommInfo.mSendInfo2720.appid = 1;
            CommInfo.mSendInfo2720.flowid = flowid;
            CommInfo.mSendInfo2720.flowname = flowname;
            CommInfo.mSendInfo2720.modulname = modul;
            CIRAdapters.MAdapter2720.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2720.XYM);
            return CommInfo.mRecvInfo2720.modulname;
        }

        /// <summary>
        /// Unlike the other helpers it does not call clear, so any field on the shared send object
        /// that is not set here keeps its value from an earlier call.
        /// </summary>
        private static void SaveModule(int flowid, string modul, string xml)
        {
            CommInfo.mSendInfo2724.svrid = 2;
            CommInfo.mSendInfo2724.appid = 1;
            CommInfo.mSendInfo2724.flowid = flowid;
            CommInfo.mSendInfo2724.modulname = modul;
            CommInfo.mSendInfo2724.xmlinfo = xml;
            CIRAdapters.MAdapter2724.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2724.XYM);
        }

        /// <summary>The flow read back by a check-out: its definition and its modules' code by name.</summary>
        private static XElement CheckOut(int flowid, out Dictionary<string, string> moduls)
        {
            // The check-out request carries a list of flow ids and a record count; here each is
            // one, so only the last checkoutList entry matters.
            CommInfo.mSendInfo2740.clear();
            CommInfo.mSendInfo2740.svrid = 2;
            CommInfo.mSendInfo2740.appid = 1;
            CommInfo.mSendInfo2740.flowIdList = new List<int> { flowid };
            CommInfo.mSendInfo2740.records = 1;
            CIRAdapters.MAdapter2740.Run(false);
            Assert.True(CommInfo.mRecvInfo2740.checkoutList.Last().isSuccess);
            // StringSplitOptions.None keeps empty parts, so index 0 is always the definition and
            // index 1 the module section; text without a C2 separator would make p[1] throw.
            string[] p = CommInfo.mRecvInfo2740.flowinfo.Split(new[] { C2 }, StringSplitOptions.None);
            // Each module entry is split on C4 into name and code, entries with no code are
            // dropped, and a repeated module name makes ToDictionary throw.
            moduls = p[1].Split(new[] { C3 }, StringSplitOptions.RemoveEmptyEntries).Select(m => m.Split(new[] { C4 }, StringSplitOptions.None))
                .Where(m => m.Length > 1).ToDictionary(m => m[0], m => m[1]);
            return XElement.Parse(p[0]);
        }

        [Fact]
        public void NewTimerAndModuleAreRenamedSavedAndReadBack()
        {
            int id = NewFlow("nightly", ETCCType.Timer);
            // The first module created with an empty name gets the generated name "SubModul0".
            Assert.Equal("SubModul0", NewModule(id, "nightly", ""));

            CommInfo.mSendInfo2712.svrid = 2;
            CommInfo.mSendInfo2712.appid = 1;
            CommInfo.mSendInfo2712.flowid = id;
            CommInfo.mSendInfo2712.newflowname = "nightly2";
            CommInfo.mSendInfo2712.oldflowname = "nightly";
            CIRAdapters.MAdapter2712.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2712.XYM);
            // The module rename is sent with the flow's new name, so it depends on the flow rename
            // above having succeeded.
            CommInfo.mSendInfo2722.svrid = 2;
            CommInfo.mSendInfo2722.appid = 1;
            CommInfo.mSendInfo2722.flowid = id;
            CommInfo.mSendInfo2722.flowname = "nightly2";
            CommInfo.mSendInfo2722.newmodulname = "load";
            CommInfo.mSendInfo2722.oldmodulname = "SubModul0";
            CIRAdapters.MAdapter2722.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2722.XYM);
            const string xml = "<serial><name>l</name><begin><name>lb</name></begin><sh><name>get</name></sh><end><name>le</name></end></serial>";
            // The code is saved under the module's new name, so the read-back also proves that the
            // rename took effect.
            SaveModule(id, "load", xml);

            Dictionary<string, string> moduls;
            XElement flow = CheckOut(id, out moduls);
            Assert.Equal("nightly2", (string)flow.Element("flowname"));
            // The explicit int conversion of an XElement parses its text, so a non-numeric
            // flowtype would throw rather than fail the comparison.
            Assert.Equal((int)ETCCType.Timer, (int)flow.Element("flowtype"));
            // Keys are compared in order, so the check-out must list MainModul before the module
            // added later.
            Assert.Equal(new[] { "MainModul", "load" }, moduls.Keys);
            Assert.Equal(xml, moduls["load"]);
        }

        [Fact]
        public void DeletingKeepsTheStartModuleAndRemovesTheRest()
        {
            int id = NewFlow("scratch", ETCCType.Flow);
            NewModule(id, "scratch", "tmp");
            CommInfo.mSendInfo2721.svrid = 2;
            CommInfo.mSendInfo2721.appid = 1;
            CommInfo.mSendInfo2721.flowid = id;
            CommInfo.mSendInfo2721.modulname = "MainModul";
            CIRAdapters.MAdapter2721.Run(false);
            // Deleting MainModul, the module a new flow starts with, is refused, while other
            // modules can be removed.
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo2721.XYM);
            // The same send object is reused without clear; only the module name changes between
            // the two deletes.
            CommInfo.mSendInfo2721.modulname = "tmp";
            CIRAdapters.MAdapter2721.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2721.XYM);
            Dictionary<string, string> moduls;
            CheckOut(id, out moduls);
            Assert.Equal(new[] { "MainModul" }, moduls.Keys);

            CommInfo.mSendInfo2711.svrid = 2;
            CommInfo.mSendInfo2711.appid = 1;
            CommInfo.mSendInfo2711.flowid = id;
            CIRAdapters.MAdapter2711.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2711.XYM);
            // Deleting the flow is checked against the server's store directly rather than through
            // another check-out.
            Assert.DoesNotContain(mServer.Store.Flows, f => f.Id == id);
        }

        // The sequence the copy dialog sends: a new flow, the start module under its own name (2710 made only MainModul),
        // its code, then the flow's settings naming that start module.
        [Fact]
        public void CopiedFlowHasTheSourceStartModuleAndCode()
        {
            Dictionary<string, string> source;
            // Flow 2 is read as the source; its start module's code is copied under the same
            // module name.
            XElement from = CheckOut(2, out source);
            string start = (string)from.Element("startmodule");
            int id = NewFlow("copy", ETCCType.Flow);
            Assert.Equal(start, NewModule(id, "copy", start));
            SaveModule(id, start, source[start]);
            CommInfo.mSendInfo2713.clear();
            CommInfo.mSendInfo2713.svrid = 2;
            CommInfo.mSendInfo2713.appid = 1;
            CommInfo.mSendInfo2713.flowid = id;
            CommInfo.mSendInfo2713.flowname = "copy";
            CommInfo.mSendInfo2713.flowdesc = (string)from.Element("desc");
            CommInfo.mSendInfo2713.startmodulname = start;
            // The explicit int conversions throw if maxjob or logsavedays is absent from the
            // source definition.
            CommInfo.mSendInfo2713.maxjob = (int)from.Element("maxjob");
            CommInfo.mSendInfo2713.logsavedays = (int)from.Element("logsavedays");
            CIRAdapters.MAdapter2713.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2713.XYM);

            Dictionary<string, string> copied;
            XElement to = CheckOut(id, out copied);
            Assert.Equal(start, (string)to.Element("startmodule"));
            Assert.Equal((string)from.Element("desc"), (string)to.Element("desc"));
            Assert.Equal(source[start], copied[start]);
        }

        /// <summary>
        /// Here appid is sent as text, unlike the integer appid of the flow requests; only
        /// PROJECT-scope entries are returned.
        /// </summary>
        private static List<StructPara> AppParas()
        {
            CommInfo.mSendInfo1104.clear();
            CommInfo.mSendInfo1104.appid = "1";
            CommInfo.mSendInfo1104.tccid = "";
            CommInfo.mSendInfo1104.paraname = "";
            CIRAdapters.MAdapter1104.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1104.XYM);
            return CommInfo.mRecvInfo1104.list.Where(p => p.ParaScope == ParaScope.PROJECT).ToList();
        }

        [Fact]
        public void ProjectVariableIsAddedChangedDeletedAndReadBack()
        {
            StructPara para = new StructPara { ParaName = "outdir", ParaValue = "/data/out", ParaType = ParaType.cont, Desc = "输出目录" };
            CommInfo.mSendInfo2736.appname = "demo";
            CommInfo.mSendInfo2736.structPara = para;
            CIRAdapters.MAdapter2736.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2736.XYM);
            // Sending the same variable a second time fails, so a name can be added only once.
            CIRAdapters.MAdapter2736.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo2736.XYM);

            // The same StructPara object is changed and sent as the update, so name and Desc stay
            // as added.
            para.ParaValue = "/data/out2";
            para.ParaType = ParaType.comm;
            CommInfo.mSendInfo2737.appname = "demo";
            CommInfo.mSendInfo2737.structPara = para;
            CIRAdapters.MAdapter2737.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2737.XYM);
            StructPara read = AppParas().Single(p => p.ParaName == "outdir");
            // Value, type and description are compared in one array so a mismatch shows all three.
            Assert.Equal(new object[] { "/data/out2", ParaType.comm, "输出目录" }, new object[] { read.ParaValue, read.ParaType, read.Desc });

            CommInfo.mSendInfo2738.appname = "demo";
            CommInfo.mSendInfo2738.paraname = "outdir";
            CIRAdapters.MAdapter2738.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2738.XYM);
            Assert.DoesNotContain(AppParas(), p => p.ParaName == "outdir");
        }

        /// <summary>
        /// Column names for the batch job file; the rows written later fill only the first four,
        /// leaving the rest empty.
        /// </summary>
        private const string BatchInfoHeader = "module,name,typename,progname,para,exppara,jobdesc,autorun,prevshell,nextshell,agentid,hostuser,datetype,"
            + "period,timingplan,lean,ostr,errdelay,ignoreerr,maxnum,cyclecount,cycleinterval,cyclebreak,issplit,splitcount,priority,timeout,virresource,"
            + "condition,successv,warnningv,errorv,failedv,monititle";

        // Two modules in the download template's columns: m1 a -> b, and m2 c that waits on m1's b through a done job.
        [Fact]
        public void CsvBatchConversionGivesOneModulePerModuleColumnWithItsRelations()
        {
            string info = Path.Combine(mDir, "jobinfo.csv"), rela = Path.Combine(mDir, "jobrela.csv");
            File.WriteAllLines(info, new[] { BatchInfoHeader, "m1,a,sh,a.sh", "m1,b,sh,b.sh", "m2,c,sh,c.sh" });
            File.WriteAllLines(rela, new[] { "module,jobname,prevmodule,prevjob", "m1,b,m1,a", "m2,c,m1,b" });

            BatchImport batch = new BatchImport(File.ReadAllLines(info), File.ReadAllLines(rela));
            batch.run();
            Dictionary<string, string> xml = batch.GetXmlList();

            Assert.Equal(new[] { "m1", "m2" }, xml.Keys);
            List<string> m1 = XElement.Parse(xml["m1"]).Descendants("name").Select(n => n.Value).ToList();
            // Document order of the name elements puts a before b, matching the relation row
            // "m1,b,m1,a".
            Assert.True(m1.IndexOf("a") < m1.IndexOf("b"));
            Assert.Equal("b.sh", XElement.Parse(xml["m1"]).Descendants("sh").Single(j => (string)j.Element("name") == "b").Element("progname").Value);
            XElement m2 = XElement.Parse(xml["m2"]);
            // A relation to a job in another module becomes a donejob in the waiting module, with
            // its lean naming the module and job.
            Assert.Equal("tccname=m1,jobname=b", (string)m2.Descendants("donejob").Single().Element("lean"));
            Assert.Contains(m2.Descendants("sh"), j => (string)j.Element("name") == "c");
        }

        // A cancelled conversion passes its interrupt on with IsBusy cleared. (The regular import's view model needs a
        // flow, whose variables' setter names a WPF message box, so Mono cannot build it.)
        [Fact]
        public void CancelledConversionIsNoLongerBusy()
        {
            // The header is set before the row is built, the same order used for ImportJobInfo
            // below.
            BatchJobInfo.CreateAttributs(BatchInfoHeader);
            ImportToExm conversion = new ImportToExm(new List<BatchJobInfo> { new BatchJobInfo("m1,a,sh,a.sh") }, new List<BatchJobRela>(), "m1", new System.Text.StringBuilder());
            // Any property change raised during run sets IsCancel, so the cancel happens at the
            // first change.
            conversion.PropertyChanged += (s, e) => conversion.IsCancel = true;
            Assert.Throws<CIRException>(() => conversion.run());
            Assert.False(conversion.IsBusy);
        }

        // The regular import's job row: a quoted description that holds a comma stays one column, so the columns after it
        // are read as written.
        [Fact]
        public void ImportedJobRowKeepsAQuotedCommaInItsColumn()
        {
            ImportJobInfo.CreateAttributs("name,jobdesc,typename,progname");
            ImportJobInfo info = new ImportJobInfo("a,\"load, then check\",sh,a.sh");
            Assert.Equal("a", info.Name);
            Assert.Equal("sh", info.TypeName);
            CData_Job job = new CData_Job();
            info.SetCDataJob(job);
            // The description reaches the job without its surrounding quotes.
            Assert.Equal("load, then check", job.Desc);
        }

        // LeadingOutExcel's public wrapper reports write errors through CIRMessageBox (a WPF return type, which Mono cannot
        // load), so each sheet is written by its row writer, one helper per sheet as the wrapper resets its counters.
        // A job's fields come back in the title columns' order; a cleared cell (x's para) gives no field.
        [Fact]
        public void ModuleCodeExportedToExcelReadsBackAsTheSameJobs()
        {
            var moduls = new Dictionary<string, string>
            {
                { "main", "<serial><name>main</name><begin><name>mb</name></begin><parallel><name>p</name><sh><name>x</name><jobdesc>提取</jobdesc><progname>x.sh</progname></sh>"
                    + "<sh><name>y</name><progname>y.sh</progname><maxnum>3</maxnum></sh></parallel><end><name>me</name></end></serial>" },
                { "sub", "<serial><name>sub</name><begin><name>sb</name></begin><end><name>se</name></end></serial>" },
            };
            // GetMethod returns null if no non-public instance method of that name exists, and
            // Invoke would then throw.
            MethodInfo writeSheet = typeof(ExcelHelper).GetMethod("LeadingOutExcel", BindingFlags.Instance | BindingFlags.NonPublic);
            XSSFWorkbook book = new XSSFWorkbook();
            foreach (var m in moduls)
            {
                ISheet sheet = book.CreateSheet(m.Key);
                // Row 0 is created empty before the writer runs, on each sheet.
                sheet.CreateRow(0);
                writeSheet.Invoke(new ExcelHelper(), new object[] { m.Value, sheet });
            }
            // Creating cell 5 on row 4 of "main" replaces whatever the writer put there with an
            // empty cell.
            book.GetSheet("main").GetRow(4).CreateCell(5);
            string file = Path.Combine(mDir, "flow.xlsx");
            using (FileStream fs = File.Create(file))
                book.Write(fs);

            Dictionary<string, string> back = new ExcelHelper().LeadingInXml(file);
            Assert.Equal(moduls.Keys, back.Keys);
            foreach (var m in moduls)
                Assert.True(XNode.DeepEquals(XElement.Parse(m.Value), XElement.Parse(back[m.Key])), back[m.Key]);
        }

        [Fact]
        public void FormattingModuleCodeIndentsItAndKeepsItsContent()
        {
            const string xml = "<serial><name>m</name><begin><name>b</name></begin><end><name>e</name></end></serial>";
            // Only FormatXML is used, so the other constructor arguments are passed as null or a
            // new compile info.
            string formatted = new CIRCompile(null, new CData_CompileInfo(), null, null).FormatXML(xml);
            // The second line must be the name element indented by two spaces; TrimEnd('\r') lets
            // both \n and \r\n line endings pass.
            Assert.Equal("  <name>m</name>", formatted.Split('\n')[1].TrimEnd('\r'));
            Assert.True(XNode.DeepEquals(XElement.Parse(xml), XElement.Parse(formatted)));
        }

        // What the property grid does with a job's period: each read builds a new SpellingPeriod on the job, and a value
        // over 50 characters is refused, leaving the job's own value.
        [Fact]
        public void PeriodPropertyRefusesAnOverlongValueAndInheritsTheGroups()
        {
            CData_Modul modul = new CData_Modul(new CDataContainer_Modul(null), "main", "<serial/>");
            CDataContainer_Job c = modul.DataContainer_Job;
            CData_Job root = new CData_Job { NodeAttr = EJobNodeAttr.jnaGroupNode, RunAttr = EJobRunAttr.jraSerial, TypeName = "serial" };
            root.Name = "main";
            CData_Job job = new CData_Job { NodeAttr = EJobNodeAttr.jnaJobNode, RunAttr = EJobRunAttr.jraJobNode, TypeName = "sh" };
            job.Name = "a";
            // The calls nest, so each Add's result is passed as the first argument of the next:
            // job is added under root, and root under the first node added.
            c.Add(c.Add(c.Add(null, null), root), job);
            // Only root has its own period value, which the job can later inherit.
            root.Period = new CAttrValue<string> { vflag = EValueFlag.vfSelf, value = "day" };

            SpellingPeriod property = new SpellingPeriod();
            property.SetValue(job);
            property.Flag = EValueFlag.vfSelf;
            // The value is stored trimmed: " week " becomes "week".
            property.Value = " week ";
            Assert.Equal("week", job.Period.value);
            // 51 characters is over the limit, so the job keeps "week".
            property.Value = new string('w', 51);
            Assert.Equal("week", job.Period.value);

            property = new SpellingPeriod();
            property.SetValue(job);
            property.Flag = EValueFlag.vfInherit;
            // A fresh property set to vfInherit gives the job root's "day" with the inherit flag;
            // the comparison depends on CAttrValue's equality.
            Assert.Equal(new CAttrValue<string> { vflag = EValueFlag.vfInherit, value = "day" }, job.Period);
        }
    }
}
