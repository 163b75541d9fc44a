/*
 * These tests drive the ZalteVex data, compile and parser classes directly, without starting a
 * server. Each test that needs a job tree calls Module(), which builds and numbers a new module,
 * so no test sees another's edits. The checks cover predecessor lists and grid placement from the
 * compiler, naming and placement rules of the job container, guards on renaming and retyping jobs,
 * the attribute enable table, the group and user XML round trip, parser errors, and flow name
 * checks.
 */
using System.Linq;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Only classes free of WPF types are reached here: CData_Flow, CData_Para, CData_App and the job types
    // (CData_JobType holds ImageSource fields, ZalteVex_CompileErrInfo an Image field) cannot load under Mono.
    public class ZalteVexTests
    {
        /// <summary>
        /// Builds a job that is not yet in any container; its NodeID stays unset until Module
        /// numbers the whole tree.
        /// </summary>
        private static CData_Job Job(string type, string name, EJobNodeAttr attr, EJobRunAttr run)
        {
            var job = new CData_Job { NodeAttr = attr, RunAttr = run, TypeName = type };
            job.Name = name;
            return job;
        }

        // main: begin b -> sh a -> parallel p (sh x, sh y) -> end e, numbered 1..7 in tree order
        private static CData_Modul Module()
        {
            var modul = new CData_Modul(new CDataContainer_Modul(null), "main", "<serial/>");
            var c = modul.DataContainer_Job;
            // c.Add(null, null) creates the tree's empty top node, and the serial group "main"
            // sits beneath it as the parent of every other job.
            var root = c.Add(c.Add(null, null), Job("serial", "main", EJobNodeAttr.jnaGroupNode, EJobRunAttr.jraSerial));
            c.Add(root, Job("begin", "b", EJobNodeAttr.jnaJobNode, EJobRunAttr.jraJobNode));
            c.Add(root, Job("sh", "a", EJobNodeAttr.jnaJobNode, EJobRunAttr.jraJobNode));
            var p = c.Add(root, Job("parallel", "p", EJobNodeAttr.jnaGroupNode, EJobRunAttr.jraParallel));
            c.Add(p, Job("sh", "x", EJobNodeAttr.jnaJobNode, EJobRunAttr.jraJobNode));
            c.Add(p, Job("sh", "y", EJobNodeAttr.jnaJobNode, EJobRunAttr.jraJobNode));
            c.Add(root, Job("end", "e", EJobNodeAttr.jnaJobNode, EJobRunAttr.jraJobNode));
            // AllNodes walks in tree order, so main=1, b=2, a=3, p=4, x=5, y=6, e=7; the GXLean
            // assertions below depend on these numbers.
            int id = 1;
            c.AllNodes().ForEach(j => j.NodeID = id++);
            return modul;
        }

        [Fact]
        public void RelationCompileGivesPredecessorsAndPlacesNodesInColumns()
        {
            var modul = Module();
            // Only the relation and position pass is run, so the other constructor arguments can
            // stay null.
            new CIRCompile(null, new CData_CompileInfo(), null, null).CompileModulGXAndPos(modul);
            var c = modul.DataContainer_Job;

            // GXLean lists predecessor NodeIDs, each followed by a comma: a follows b (2), x and y
            // both follow a (3), e follows x and y (5,6), and begin has none.
            Assert.Equal("", c.GetByName("b").GXLean);
            Assert.Equal("2,", c.GetByName("a").GXLean);
            Assert.Equal("3,", c.GetByName("x").GXLean);
            Assert.Equal("3,", c.GetByName("y").GXLean);
            Assert.Equal("5,6,", c.GetByName("e").GXLean);

            // Offset.x is the column: the parallel group p gets no column of its own, so x and y
            // share column 2. Their rows are 2 apart, a sits midway between them, and e lines up
            // with a.
            Assert.Equal(new[] { 0, 1, 2, 2, 3 }, new[] { "b", "a", "x", "y", "e" }.Select(n => c.GetByName(n).Offset.x));
            int ya = c.GetByName("a").Offset.y, yx = c.GetByName("x").Offset.y, yy = c.GetByName("y").Offset.y;
            Assert.Equal(2, yy - yx);
            Assert.Equal(ya, (yx + yy) / 2);
            Assert.Equal(ya, c.GetByName("e").Offset.y);
        }

        [Fact]
        public void JobContainerNamesInsertsMovesAndDeletesByItsRules()
        {
            var c = Module().DataContainer_Job;
            var a = c.FindNodeByJob(c.GetByName("a"));

            // Bottom inserts right after the anchor and Top right before it. Generated names take
            // a per-kind counter: main_JobNode0 comes first and main_JobNode1 second, while the
            // serial group starts its own count at main_SerialNode0.
            var after = c.Add(a, EJobInsertWay.Bottom, "sh");
            var before = c.Add(a, EJobInsertWay.Top, "sh");
            Assert.Equal("main_JobNode0", after.Data.Name);
            Assert.Equal("main_JobNode1", before.Data.Name);
            var group = c.Add(a, EJobInsertWay.Bottom, "serial");
            Assert.Equal("main_SerialNode0", group.Data.Name);
            Assert.Equal(EJobNodeAttr.jnaGroupNode, group.Data.NodeAttr);
            // Center puts the new job inside the group and makes it the container's selected job.
            var inner = c.Add(group, EJobInsertWay.Center, "sh");
            Assert.Same(group.Data, inner.Data.ParentJob);
            Assert.Same(inner.Data, c.SelectedJob);
            // Because each Bottom insert lands directly after a, the later group main_SerialNode0
            // comes before the earlier main_JobNode0 in tree order.
            Assert.Equal(new[] { "b", "main_JobNode1", "a", "main_SerialNode0", "main_JobNode2", "main_JobNode0", "p" },
                c.AllNodes().Select(j => j.Name).Skip(1).Take(7));

            // MoveTo reports success; a Top move places y just before a, and a Center move
            // reparents it into the group.
            Assert.True(c.MoveTo(c.FindNodeByJob(c.GetByName("y")), a, EJobInsertWay.Top));
            Assert.Equal("main_JobNode1,y,a", string.Join(",", c.AllNodes().Select(j => j.Name).Skip(2).Take(3)));
            Assert.True(c.MoveTo(c.FindNodeByJob(c.GetByName("y")), group, EJobInsertWay.Center));
            Assert.Same(group.Data, c.GetByName("y").ParentJob);

            // Deleting the begin job or the top-level group is ignored without an exception, and
            // both are still found afterwards.
            c.Delete(c.GetByName("b"));
            c.Delete(c.GetByName("main"));
            Assert.NotNull(c.GetByName("b"));
            Assert.NotNull(c.GetByName("main"));
            // The group held main_JobNode2 and y. After y is deleted with true, the group is gone
            // and main_JobNode2 sits directly under main in the group's former place.
            c.Delete(c.GetByName("y"), true);
            Assert.Null(c.GetByName("main_SerialNode0"));
            Assert.Same(c.GetByName("main"), c.GetByName("main_JobNode2").ParentJob);
            Assert.Equal("a,main_JobNode2,main_JobNode0", string.Join(",", c.AllNodes().Select(j => j.Name).Skip(3).Take(3)));
        }

        [Fact]
        public void InsertBesideTheTopLevelGroupGivesNull()
        {
            var c = Module().DataContainer_Job;
            var main = c.FindNodeByJob(c.GetByName("main"));
            // The top-level group cannot get siblings, so both outer insert ways return null
            // rather than throwing.
            Assert.Null(c.Add(main, EJobInsertWay.Bottom, "sh"));
            Assert.Null(c.Add(main, EJobInsertWay.Top, "sh"));
        }

        [Fact]
        public void DiscardingEditsRestoresTheLoadedXmlAfterTheTextWasCleared()
        {
            var modul = new CData_Modul(new CDataContainer_Modul(null), "main", "<serial/>");
            // Blanking the text in between must not replace the text captured at construction.
            // Setting IsSave to false still brings back "<serial/>".
            modul.XMLString = "";
            modul.XMLString = "<serial><sh/></serial>";
            Assert.True(modul.IsXMLChanged);
            modul.IsSave = false;
            Assert.Equal("<serial/>", modul.XMLString);
        }

        [Fact]
        public void JobRenameRefusesDuplicatesAndInvalidNamesAndBeginEndStayFixed()
        {
            var c = Module().DataContainer_Job;
            var a = c.GetByName("a");
            // A name already used by x and a name starting with a digit are both rejected without
            // an exception, so the old name stays. A valid new name is accepted and indexed for
            // lookup.
            a.Name = "x";
            Assert.Equal("a", a.Name);
            a.Name = "1job";
            Assert.Equal("a", a.Name);
            a.Name = "job_a";
            Assert.Same(a, c.GetByName("job_a"));

            // A job cannot be turned into a begin job, and a begin job cannot be turned into
            // anything else.
            a.TypeName = "begin";
            Assert.Equal("sh", a.TypeName);
            var b = c.GetByName("b");
            b.TypeName = "sh";
            Assert.Equal("begin", b.TypeName);
        }

        [Fact]
        public void AttributeTableDecidesWhichAttributesAJobTypeUses()
        {
            var t = new CData_JobAttrEnable();
            // The flow type and attribute name match regardless of case. An unregistered job type
            // such as mytype has no attributes enabled.
            Assert.True(t.checkEnable("flow", "sh", "progname"));
            Assert.False(t.checkEnable("flow", "begin", "progname"));
            Assert.True(t.checkEnable("FLOW", "sh", "Period"));
            Assert.False(t.checkEnable("timer", "sh", "period"));
            Assert.False(t.checkEnable("flow", "mytype", "para"));

            // Registering mytype with progname switched off leaves its other attributes, such as
            // para, enabled even under timer.
            t.resetEnable("mytype", "progname", false);
            Assert.False(t.checkEnable("flow", "mytype", "progname"));
            Assert.True(t.checkEnable("timer", "mytype", "para"));
        }

        [Fact]
        public void AttributeTableFindsATypeNamedWithCapitals()
        {
            var t = new CData_JobAttrEnable();
            t.resetEnable("MyType", "progname", false);
            Assert.True(t.checkEnable("flow", "MyType", "para"));
            Assert.False(t.checkEnable("flow", "MyType", "progname"));
        }

        [Fact]
        public void GroupUserFileRoundTripsWithItsFlagRules()
        {
            // admin_pri "N" reads false and an empty designer_pri reads true, while the absent
            // monitor_pri reads false. The flags accept only an uppercase Y, so write "y" and the
            // user's admin_pri "y" read false. The mobbile tag fills Mobile, and the unknown group
            // ghost is dropped from bob's groups.
            const string xml = "<groupuser><groups><group><groupname>dev</groupname><desc>d</desc><admin_pri>N</admin_pri><designer_pri></designer_pri>"
                + "<apps_pri><app_pri><appname>A</appname><read>Y</read><write>y</write></app_pri></apps_pri></group></groups>"
                + "<users><user><username>bob</username><mobbile>139</mobbile><admin_pri>y</admin_pri><groupnames><groupname>dev</groupname><groupname>ghost</groupname></groupnames></user></users></groupuser>";
            var groups = new CDataContainer_Group(null);
            var users = new CDataContainer_User(null);
            var par = new CIRParGroupUser(groups, users);
            par.LoadXML(xml);

            var dev = groups.GetByName("dev");
            Assert.False(dev.Admin_pri);
            Assert.True(dev.Designer_pri);
            Assert.False(dev.Monitor_pri);
            var pri = dev.CDataContainer_AppPri.List.Single();
            Assert.True(pri.CanRead);
            Assert.False(pri.CanWrite);
            var bob = users.List.Single();
            Assert.False(bob.IsAdmin);
            Assert.Equal("139", bob.Mobile);
            Assert.Same(dev, bob.BelongGroups.Single());

            // A second load replaces the containers' contents instead of appending to them, so the
            // saved text is stable and each list still holds one entry.
            string saved = par.ConvertToXML();
            par.LoadXML(saved);
            Assert.Equal(saved, par.ConvertToXML());
            Assert.Single(groups.List);
            Assert.Single(users.List);
        }

        [Fact]
        public void ParsersRejectMalformedXmlWithCIRException()
        {
            // An unclosed root element is reported as a CIRException: the group/user parser uses
            // etyCIRSysErr, and the control config parser gives a fixed message.
            var ex = Assert.Throws<CIRException>(() => new CIRParGroupUser(new CDataContainer_Group(null), new CDataContainer_User(null)).LoadXML("<groupuser>"));
            Assert.Equal(EExcptionType.etyCIRSysErr, ex.ExcptionType);
            var cfg = new CIRParCTLConfig(new CDataContainer_CtlNode(null), null, new CDataContainer_App(null));
            Assert.Equal("初始化XML信息失败", Assert.Throws<CIRException>(() => cfg.ConvertFromXML("<taskctl-cir>")).Message);
        }

        [Fact]
        public void FlowContainerRejectsEmptyAndOverlongNames()
        {
            var flows = new CDataContainer_Flow(null);
            // An empty name yields etyDataIsNull and a 41-character name yields etyFlowInfoErr.
            // Neither failed call leaves a flow in the list.
            Assert.Equal(EExcptionType.etyDataIsNull, Assert.Throws<CIRException>(() => flows.CreateForNewFlowname("", null, ETCCType.Flow)).ExcptionType);
            Assert.Equal(EExcptionType.etyFlowInfoErr, Assert.Throws<CIRException>(() => flows.CreateForNewFlowname(new string('f', 41), null, ETCCType.Flow)).ExcptionType);
            Assert.Empty(flows.List);
        }
    }
}
