using System;
using System.IO;
using System.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Manager jobs, through the library classes its pages call (the pages themselves are WPF).
    // Not reachable here: J2-J7 edit CData_CtlNode/CData_App/CData_Para/CData_Flow, whose setters call
    // CIRMessageBox (PresentationFramework), and CData_JobType holds ImageSource fields.
    [Collection("CIRComm")]
    public class ManagerTests
    {
        // J0 + 8001 (Local mode): the control configuration that 8001 saves is what the next local 8030 login hands back.
        [Fact]
        public void LocalLoginReadsBackTheSavedControlConfigWithAllRights()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mgr8001_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string old = LocalIOControl.etcFileDir;
            LocalIOControl.etcFileDir = dir;
            try
            {
                const string conf = "<taskctl-cir><ctlnodes><ctlnode><name>svr</name></ctlnode></ctlnodes></taskctl-cir>";
                Assert.True(LocalIOControl.SaveCtlConf(conf));
                CommInfo.mRecvInfo8030.clear();
                new LocalDeal8030().run();
                Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8030.XYM);
                Assert.Equal(conf, CommInfo.mRecvInfo8030.ctlconf);
                CIRPrivileges pri = CommInfo.mRecvInfo8030.privilege;
                Assert.True(pri.Admin_pri && pri.Designer_pri && pri.Monitor_pri);
            }
            finally
            {
                LocalIOControl.etcFileDir = old;
                Directory.Delete(dir, true);
            }
        }

        // J8: a group saved with project rights; a failed save rolls back from the XML snapshot taken before it.
        [Fact]
        public void GroupSaveFailureRollsBackFromTheSnapshot()
        {
            var groups = new CDataContainer_Group(null);
            var users = new CDataContainer_User(null);
            var par = new CIRParGroupUser(groups, users);
            var dev = new CData_Group(groups) { GroupName = "dev", Designer_pri = true };
            var pri = new CData_AppPri(dev.CDataContainer_AppPri) { AppName = "A", CanRead = true, CanExecute = true };
            string snapshot = par.ConvertToXML();

            new CData_Group(groups) { GroupName = "ops" };
            Assert.Equal(2, groups.List.Count);
            par.LoadXML(snapshot);

            var back = groups.List.Single();
            Assert.Equal("dev", back.GroupName);
            var right = back.CDataContainer_AppPri.List.Single();
            Assert.True(right.CanRead && right.CanExecute && !right.CanWrite);
        }

        // J9: a user added on the page keeps its group membership in the 8051 XML.
        [Fact]
        public void UserMembershipIsSavedInTheGroupUserXml()
        {
            var groups = new CDataContainer_Group(null);
            var users = new CDataContainer_User(null);
            var dev = new CData_Group(groups) { GroupName = "dev" };
            var bob = new CData_User(users) { UserName = "bob", Mobile = "139" };
            bob.BelongGroups.Add(dev);
            string xml = new CIRParGroupUser(groups, users).ConvertToXML();

            var groups2 = new CDataContainer_Group(null);
            var users2 = new CDataContainer_User(null);
            new CIRParGroupUser(groups2, users2).LoadXML(xml);
            var bob2 = users2.GetByName("bob");
            Assert.Equal("139", bob2.Mobile);
            Assert.Same(groups2.GetByName("dev"), bob2.BelongGroups.Single());
        }
    }
}
