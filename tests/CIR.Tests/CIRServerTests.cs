/*
 * Drives the CIRAdapters request adapters end to end in Server mode. Each test fills the static
 * CommInfo send record for a numbered message, calls Run(false) on the matching adapter, and reads
 * the matching CommInfo receive record, whose XYM field carries the ERetCode. Login (8030) and
 * Export (1201) wrap the two calls used most, so a test can save through one adapter and read the
 * result back through another. CommInfo records are static and shared, so helpers clear a send
 * record before filling it. The "CIRComm" collection keeps these tests from running in parallel
 * with other classes that touch the same records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The adapters in Server mode (cipher "B") against the scheduling-server stand-in, started in-process on a
    // free loopback port with its shipped data; each test gets a fresh server.
    [Collection("CIRComm")]
    public class CIRServerTests : StandInServerTest
    {
        /// <summary>
        /// Logs on with the Admin system type and returns the receive record. Callers can then
        /// check the return code and the configuration, user list, privileges and licence the
        /// server sent back.
        /// </summary>
        private static RecvInfo8030 Login()
        {
            // The send record is static and shared by every test, so clear() drops fields a
            // previous call left behind.
            CommInfo.mSendInfo8030.clear();
            CommInfo.mSendInfo8030.systype = ECIRSysType.Admin;
            // Gives the adapter a new privilege object in place of the one filled by the previous
            // logon.
            CommInfo.mRecvInfo8030.privilege = new CIRPrivileges();
            CIRAdapters.MAdapter8030.Run(false);
            return CommInfo.mRecvInfo8030;
        }

        /// <summary>
        /// Exports flow data for server 2 with the flowcfg environment. Tests pass flowid 0 and get
        /// both shipped flows back. Type App returns the projects text and any other type returns
        /// the flows text. A failed export fails the calling test here instead of later at a parse.
        /// </summary>
        private static string Export(int flowid, EExportType type)
        {
            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = 2;
            CommInfo.mSendInfo1201.flowid = flowid;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
            CommInfo.mSendInfo1201.exportType = type;
            CIRAdapters.MAdapter1201.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1201.XYM);
            return type == EExportType.App ? CommInfo.mRecvInfo1201.appsinfo : CommInfo.mRecvInfo1201.flowsinfo;
        }

        /// <summary>
        /// After the admin logon, the held configuration lists the three control nodes in order,
        /// one app named demo, and the server node running. The licence reports unregistered and
        /// not expired, with its instance id and three current nodes.
        /// </summary>
        [Fact]
        public void ManagerLoginReadsTheHeldConfigurationWithUsersAndNoLicence()
        {
            RecvInfo8030 r = Login();

            Assert.Equal(ERetCode.success, r.XYM);
            XDocument ctl = XDocument.Parse(r.ctlconf);
            Assert.Equal(new[] { "cirem", "cirsvr", "agent1" }, ctl.Root.Element("def-ctlnode").Elements("ctlnode").Select(n => (string)n.Element("name")));
            Assert.Equal("demo", (string)ctl.Root.Descendants("app").Single().Element("name"));
            Assert.Equal(ECtlNodeState.cnsRun, r.svrnode_state);
            Assert.Contains("<username>operator</username>", r.userinfo);
            // The user list may carry user names, but no password field may reach the client.
            Assert.DoesNotContain("password", r.userinfo);
            Assert.True(r.privilege.Admin_pri);
            Assert.False(r.license.IsRegisted);
            Assert.False(r.license.IsExpired);
            Assert.Equal(ECtlBool.False, r.license.IsAdvance);
            Assert.Equal("CIRSTANDIN01", r.license.Instid);
            Assert.Equal(3, r.license.Currnodes);

            // Logging on again after As with the operator credentials gives monitor rights without
            // admin rights.
            As("operator", "operator");
            r = Login();
            Assert.Equal(ERetCode.success, r.XYM);
            Assert.False(r.privilege.Admin_pri);
            Assert.True(r.privilege.Monitor_pri);
        }

        /// <summary>
        /// A wrong password and an unknown user are both refused. Only the first case also checks
        /// the refusal message text.
        /// </summary>
        [Fact]
        public void WrongPasswordOrUnknownUserIsRefused()
        {
            As("admin", "wrong");
            Assert.Equal(ERetCode.failed, Login().XYM);
            Assert.Equal("用户名或密码错误", CommInfo.mRecvInfo8030.retmsg);
            As("nobody", "admin");
            Assert.Equal(ERetCode.failed, Login().XYM);
        }

        [Fact]
        public void StartUpReadsUsersSmsUsersAndTheFlowsOfTheExecuteNode()
        {
            // Neither 8052 nor 8062 has its send record filled, and they return the full user and
            // SMS user lists.
            CIRAdapters.MAdapter8052.Run(false);
            CIRAdapters.MAdapter8062.Run(false);
            string flows = Export(0, EExportType.Tcc);

            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8052.XYM);
            Assert.Equal(new[] { "admin", "operator" }, XDocument.Parse(CommInfo.mRecvInfo8052.userInfoXML).Root.Element("users").Elements("user").Select(u => (string)u.Element("username")));
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8062.XYM);
            Assert.Equal("13800000001", (string)XDocument.Parse(CommInfo.mRecvInfo8062.SMSInfoXML).Root.Element("smsuser").Element("telecode"));
            // The flows text has one record per C1-separated chunk. Within a record, the part
            // before the first C2 is the flow's XML header, and module bodies follow as module
            // name, C4 and body.
            string[] recs = flows.Split(new[] { C1 }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "dayend", "weekly" }, recs.Select(f => (string)XElement.Parse(f.Split(new[] { C2 }, StringSplitOptions.None)[0]).Element("flowname")));
            Assert.Contains("main" + C4 + "<serial>", recs[0]);
        }

        [Fact]
        public void SavedConfigurationIsReadBackAtLoginAndProjectsKeepTheirParameters()
        {
            XDocument ctl = XDocument.Parse(Login().ctlconf);
            // Single throws if agent1 is missing or appears twice, which fails the test before
            // anything is sent. SetElementValue adds or replaces only that node's desc.
            ctl.Root.Descendants("ctlnode").Single(n => (string)n.Element("name") == "agent1").SetElementValue("desc", "新代理");
            CommInfo.mSendInfo8001.ctlconfxml = ctl.ToString();

            // The same filled send record is sent twice, once after As with the operator
            // credentials and once with the admin ones. Only the second save is accepted.
            As("operator", "operator");
            CIRAdapters.MAdapter8001.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8001.XYM);

            As("admin", "admin");
            CIRAdapters.MAdapter8001.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8001.XYM);
            Assert.Contains("<desc>新代理</desc>", Login().ctlconf);
            // Saving the control configuration leaves the project parameters alone, so jobdate
            // still has its shipped value in the App export.
            Assert.Contains("jobdate|20240101|date|0|作业日期|", Export(0, EExportType.App));
        }

        [Fact]
        public void StoppedNodeShowsInTheNodeStatesAndTheEmNodeCannotBeOperated()
        {
            // Flag 2 sent for node 3 leaves that node in cnsStop.
            CommInfo.mSendInfo8002.clear();
            CommInfo.mSendInfo8002.ctlnodeid = 3;
            CommInfo.mSendInfo8002.flag = 2;
            CIRAdapters.MAdapter8002.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8002.XYM);
            Assert.Equal(ECtlNodeState.cnsStop, CommInfo.mRecvInfo8002.state);

            // Clearing the receive record ensures InfoList comes from this call and is not a
            // leftover from an earlier one.
            CommInfo.mRecvInfo8010.clear();
            CIRAdapters.MAdapter8010.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8010.XYM);
            var info = CommInfo.mRecvInfo8010.InfoList;
            // The ids come back as 1, 2, 3 in order, so info[2] is the stopped node 3 and info[1]
            // is node 2, still running. Node 3 reports server id 2 and lastnode 2.
            Assert.Equal(new[] { 1, 2, 3 }, info.Select(i => i.id));
            Assert.Equal(ECtlNodeState.cnsStop, info[2].state);
            Assert.Equal(ECtlNodeState.cnsRun, info[1].state);
            Assert.Equal(2, info[2].svrid);
            Assert.Equal(2, info[2].lastnode);

            // The same stop request for node 1 is refused.
            CommInfo.mSendInfo8002.ctlnodeid = 1;
            CIRAdapters.MAdapter8002.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8002.XYM);
        }

        [Fact]
        public void ImportedFlowIsExportedAndCompiledByTheModuleRules()
        {
            // Builds the flow text in the shape the export returns: the XML header, C2, the module
            // name, C4, the module body, C4, C3 and a closing C2. The body puts begin, ftp and end
            // jobs inside one serial group.
            string flow = "<def-flow><appid>9</appid><appname>demo</appname><flowid>7</flowid><flowname>night</flowname><startmodule>main</startmodule>"
                + "<def-module><module><name>main</name></module></def-module></def-flow>" + C2
                + "main" + C4 + "<serial><name>n</name><begin><name>nb</name></begin><ftp><name>get</name></ftp><end><name>ne</name></end></serial>" + C4 + C3 + C2;
            CommInfo.mSendInfo2750.clear();
            CommInfo.mSendInfo2750.svrid = 2;
            CommInfo.mSendInfo2750.flowinfo = flow;
            CIRAdapters.MAdapter2750.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2750.XYM);
            // The import ignores appid 9 and flowid 7 from the header and assigns appid 1 and
            // flowid 3. Exporting id 3 then shows the new id in the header.
            Assert.Equal(1, CommInfo.mRecvInfo2750.appid);
            Assert.Equal(3, CommInfo.mRecvInfo2750.flowid);
            XElement back = XElement.Parse(Export(3, EExportType.Tcc).Split(new[] { C2 }, StringSplitOptions.None)[0]);
            Assert.Equal("night", (string)back.Element("flowname"));
            Assert.Equal(3, (int)back.Element("flowid"));

            CommInfo.mSendInfo2601.clear();
            CommInfo.mSendInfo2601.svrid = 2;
            // Compiles flows 1 and 3, with records set to 2 to match the two ids. Flow 1 compiles
            // into three jobs. The imported flow fails, and its description names the ftp job type
            // as not recognised.
            CommInfo.mSendInfo2601.flowIdList = new List<int> { 1, 3 };
            CommInfo.mSendInfo2601.records = 2;
            CIRAdapters.MAdapter2601.Run(false);
            var res = CommInfo.mRecvInfo2601.compileInfoList;
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2601.XYM);
            Assert.True(res[0].isSuccess);
            Assert.Equal(3, res[0].compileJobCount);
            Assert.Equal("night", res[1].flowName);
            Assert.False(res[1].isSuccess);
            Assert.Contains("不能识别作业类型ftp", res[1].compileDescription);
        }

        [Fact]
        public void ImportedProjectsAndParametersAreExportedWithTheProjects()
        {
            CommInfo.mSendInfo2751.clear();
            // Each project is a C1-terminated chunk. It holds name and description separated by
            // pipes, then C2, then pipe-separated parameter fields closed by C3. demo is imported
            // again with a new jobdate value.
            CommInfo.mSendInfo2751.appsinfo = "etl|数据仓库|" + C2 + "batch|01|cont|0|批次|" + C3 + C1 + "demo|演示工程|" + C2 + "jobdate|20240301|date|0|作业日期|" + C3 + C1;
            CIRAdapters.MAdapter2751.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo2751.XYM);

            string apps = Export(0, EExportType.App);
            // The existing project demo comes back first and the new etl after it. demo's jobdate
            // now holds the imported value, and the shipped 20240101 is gone.
            Assert.Equal(new[] { "demo", "etl" }, apps.Split(new[] { C1 }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Split('|')[0]));
            Assert.Contains("jobdate|20240301|date|0|", apps);
            Assert.DoesNotContain("20240101", apps);
            Assert.Contains("batch|01|cont|0|批次|", apps);

            // A parameter type the server does not recognise makes the whole import fail.
            CommInfo.mSendInfo2751.appsinfo = "bad|" + C2 + "x|1|nosuchtype|0||" + C3 + C1;
            CIRAdapters.MAdapter2751.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo2751.XYM);
        }

        [Fact]
        public void UnregisteredServerGivesItsKeyAndRefusesEveryRegistrationCode()
        {
            // The key returned by 8041 starts with the instance id and a dash. 8042 then refuses
            // an arbitrary licence text, and a later logon still reports the server unregistered.
            CIRAdapters.MAdapter8041.Run(false);
            Assert.StartsWith("CIRSTANDIN01-", CommInfo.mRecvInfo8041.cdkey);

            CommInfo.mSendInfo8042.licence = "any licence text";
            CIRAdapters.MAdapter8042.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8042.XYM);

            Assert.False(Login().license.IsRegisted);
        }

        [Fact]
        public void SavedUsersAreReadBackAndANewUserLogsInWithItsNameAsPassword()
        {
            CIRAdapters.MAdapter8052.Run(false);
            XDocument users = XDocument.Parse(CommInfo.mRecvInfo8052.userInfoXML);
            // The new user dev is added to the list read by 8052 without any password element. The
            // saved list is written back whole with 8051.
            users.Root.Element("users").Add(new XElement("user", new XElement("username", "dev"), new XElement("admin_pri", "N"),
                new XElement("groupnames", new XElement("groupname", "ops"))));
            CommInfo.mSendInfo8051.userInfoXML = users.ToString();
            CIRAdapters.MAdapter8051.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8051.XYM);

            CIRAdapters.MAdapter8052.Run(false);
            Assert.Contains("<username>dev</username>", CommInfo.mRecvInfo8052.userInfoXML);
            // The existing logon still succeeds after the list is replaced. dev can then log on
            // with its own name as its password.
            Assert.Equal(ERetCode.success, Login().XYM);
            As("dev", "dev");
            Assert.Equal(ERetCode.success, Login().XYM);
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOneAndOnlyAdminsChangeOthers()
        {
            // 8057 gives operator the password newpw. After the change the old password is refused
            // and the new one accepted.
            CommInfo.mSendInfo8057.clear();
            CommInfo.mSendInfo8057.username = "operator";
            CommInfo.mSendInfo8057.password = "newpw";
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8057.XYM);

            As("operator", "operator");
            Assert.Equal(ERetCode.failed, Login().XYM);
            As("operator", "newpw");
            Assert.Equal(ERetCode.success, Login().XYM);

            // With the operator credentials still in use, changing admin's password is refused.
            CommInfo.mSendInfo8057.username = "admin";
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8057.XYM);
        }

        [Fact]
        public void SavedControlPrivilegesOfAGroupAreReadBack()
        {
            // Group ops starts with control privileges for flow weekly. 8059 replaces them with a
            // single entry for dayend, which 8058 reads back. An unknown group fails.
            CommInfo.mSendInfo8058.groupname = "ops";
            CIRAdapters.MAdapter8058.Run(false);
            Assert.Equal("weekly", (string)XElement.Parse(CommInfo.mRecvInfo8058.xml).Element("tccps").Element("tccname"));

            CommInfo.mSendInfo8059.groupname = "ops";
            CommInfo.mSendInfo8059.xml = "<allps><tccps><tccname>dayend</tccname><starttcc>off</starttcc></tccps></allps>";
            CIRAdapters.MAdapter8059.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8059.XYM);
            CIRAdapters.MAdapter8058.Run(false);
            Assert.Equal("dayend", (string)XElement.Parse(CommInfo.mRecvInfo8058.xml).Element("tccps").Element("tccname"));

            CommInfo.mSendInfo8058.groupname = "nosuchgroup";
            CIRAdapters.MAdapter8058.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8058.XYM);
        }

        [Fact]
        public void SavedSubscriptionsReplaceTheUsersOwnDefinitions()
        {
            // Five message types are listed, and the second has its default email flag off.
            CIRAdapters.MAdapter8063.Run(false);
            Assert.Equal(5, CommInfo.mRecvInfo8063.MessageContainer.List.Count);
            Assert.Equal(ECtlBool.False, CommInfo.mRecvInfo8063.MessageContainer.List[1].Default_email);

            // Saves one own definition for operator, for the job-timeout message, unsubscribed and
            // with its own channel flags. 8064 returns that entry with the saved flags and the
            // type's default mobile flag False, while job-failed stays subscribed.
            var own = new CDataMessageSubscribe { Msgid = EMsgID.M_UMSG_MSGID_Warnning_JobOutTime, Issubscribe = ECtlBool.False };
            own.Define_weixin = ECtlBool.False;
            own.Define_mobile = ECtlBool.True;
            own.Define_email = ECtlBool.True;
            CommInfo.mSendInfo8065.clear();
            CommInfo.mSendInfo8065.username = "operator";
            CommInfo.mSendInfo8065.MessageContainer = new CDataMessageContainer();
            CommInfo.mSendInfo8065.MessageContainer.Add(own);
            CIRAdapters.MAdapter8065.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8065.XYM);

            CommInfo.mSendInfo8064.username = "operator";
            CIRAdapters.MAdapter8064.Run(false);
            var list = CommInfo.mRecvInfo8064.MessageContainer.List;
            Assert.Equal(ECtlBool.True, list.Single(m => m.Msgid == EMsgID.M_UMSG_MSGID_Excp_JobFailed).Issubscribe);
            CDataMessageSubscribe back = list.Single(m => m.Msgid == EMsgID.M_UMSG_MSGID_Warnning_JobOutTime);
            Assert.Equal(ECtlBool.False, back.Issubscribe);
            Assert.Equal(new[] { ECtlBool.False, ECtlBool.True, ECtlBool.True }, new[] { back.Define_weixin, back.Define_mobile, back.Define_email });
            Assert.Equal(ECtlBool.False, back.Default_mobile);
        }

        [Fact]
        public void SavedSmsAndMailSettingsAreReadBack()
        {
            // 8068 saves the SMS and mail gateway settings. 8067 returns all six fields unchanged.
            CommInfo.mSendInfo8068.sms_api_url = "http://sms.example/send";
            CommInfo.mSendInfo8068.sms_api_type = "get";
            CommInfo.mSendInfo8068.sms_encode = "GBK";
            CommInfo.mSendInfo8068.mail_api_url = "smtp://mail.example";
            CommInfo.mSendInfo8068.mail_api_type = "smtp";
            CommInfo.mSendInfo8068.mail_encode = "UTF-8";
            CIRAdapters.MAdapter8068.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8068.XYM);

            CIRAdapters.MAdapter8067.Run(false);
            var r = CommInfo.mRecvInfo8067;
            Assert.Equal(ERetCode.success, r.XYM);
            Assert.Equal(new[] { "http://sms.example/send", "get", "GBK", "smtp://mail.example", "smtp", "UTF-8" },
                new[] { r.sms_api_url, r.sms_api_type, r.sms_encode, r.mail_api_url, r.mail_api_type, r.mail_encode });
        }
    }
}
