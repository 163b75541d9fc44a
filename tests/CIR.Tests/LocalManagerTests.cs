using System;
using System.IO;
using System.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Manager jobs J8-J10 in Local mode: what a save transaction keeps under CIRGlobal.EnvPath\taskctl is what the read returns.
    [Collection("CIRComm")]
    public class LocalManagerTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "localmgr" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly string mOldDir = LocalIOControl.etcFileDir;

        private const string Users = "<groupuser><groups><group><groupname>admin</groupname></group><group><groupname>dev</groupname></group></groups>"
            + "<users><user><username>admin</username><admin_pri>Y</admin_pri></user><user><username>bob</username><groupnames><groupname>dev</groupname></groupnames></user></users></groupuser>";

        public LocalManagerTests()
        {
            LocalIOControl.etcFileDir = mDir;
            Directory.CreateDirectory(mDir);
            AdapterType.Type = EAdapterType.Local;
            SocketComm.Username = SocketComm.Password = null;
        }

        public void Dispose()
        {
            LocalIOControl.etcFileDir = mOldDir;
            SocketComm.Username = SocketComm.Password = null;
            Directory.Delete(mDir, true);
        }

        private static ERetCode Save8051()
        {
            CommInfo.mSendInfo8051.userInfoXML = Users;
            CIRAdapters.MAdapter8051.Run(false);
            return CommInfo.mRecvInfo8051.XYM;
        }

        // J8/J9: before any save the local admin is there; the saved groups and users are what 8052 and the next 8030 login return.
        [Fact]
        public void SavedGroupsAndUsersAreReadBackBy8052And8030()
        {
            CIRAdapters.MAdapter8052.Run(false);
            var groups = new CDataContainer_Group(null);
            var users = new CDataContainer_User(null);
            new CIRParGroupUser(groups, users).LoadXML(CommInfo.mRecvInfo8052.userInfoXML);
            Assert.True(users.List.Single().IsAdmin);

            Assert.Equal(ERetCode.success, Save8051());
            CIRAdapters.MAdapter8052.Run(false);
            new CIRParGroupUser(groups, users).LoadXML(CommInfo.mRecvInfo8052.userInfoXML);
            Assert.Same(groups.GetByName("dev"), users.GetByName("bob").BelongGroups.Single());
            CIRAdapters.MAdapter8030.Run(false);
            Assert.Contains("<username>bob</username>", CommInfo.mRecvInfo8030.userinfo);
        }

        // J9 / change password: the login user's old password is checked, the new one is kept, also across a later 8051 save.
        [Fact]
        public void PasswordChangeNeedsTheOldPasswordAndIsKept()
        {
            Save8051();
            CommInfo.mSendInfo8057.username = SocketComm.Username = "bob";
            CommInfo.mSendInfo8057.password = "pw2";
            SocketComm.Password = "wrong";
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8057.XYM);

            SocketComm.Password = "";
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8057.XYM);

            Save8051();
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8057.XYM);
            SocketComm.Password = "pw2";
            CIRAdapters.MAdapter8057.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8057.XYM);
        }

        // J8: control privileges are kept per group.
        [Fact]
        public void ControlPrivilegesAreKeptPerGroup()
        {
            CommInfo.mSendInfo8059.groupname = "dev";
            CommInfo.mSendInfo8059.xml = "<allps><tccps><tccname>dayend</tccname><starttcc>off</starttcc></tccps></allps>";
            CIRAdapters.MAdapter8059.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8059.XYM);

            CommInfo.mSendInfo8058.groupname = "dev";
            CIRAdapters.MAdapter8058.Run(false);
            Assert.Contains("<tccname>dayend</tccname>", CommInfo.mRecvInfo8058.xml);
            CommInfo.mSendInfo8058.groupname = "ops";
            CIRAdapters.MAdapter8058.Run(false);
            Assert.Equal("<allps></allps>", CommInfo.mRecvInfo8058.xml);
        }

        // J10
        [Fact]
        public void SmsAndMailSettingsAreReadBack()
        {
            CommInfo.mSendInfo8068.clear();
            CommInfo.mSendInfo8068.sms_api_url = "http://sms.example/send";
            CommInfo.mSendInfo8068.mail_encode = "GBK";
            CIRAdapters.MAdapter8068.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8068.XYM);

            CIRAdapters.MAdapter8067.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8067.XYM);
            Assert.Equal("http://sms.example/send", CommInfo.mRecvInfo8067.sms_api_url);
            Assert.Equal("GBK", CommInfo.mRecvInfo8067.mail_encode);
        }

        // Message subscriptions: the types come from messages.xml; a user's own channels are saved and read back.
        [Fact]
        public void OwnMessageChannelsAreReadBackWithTheTypes()
        {
            File.WriteAllText(mDir + "messages.xml", "<messages><types><msg id=\"101\" type=\"1\" range=\"2\" level=\"2\" weixin=\"Y\" mobile=\"Y\" email=\"N\">失败作业</msg>"
                + "<msg id=\"201\" type=\"2\" range=\"2\" level=\"1\" weixin=\"Y\" mobile=\"N\" email=\"N\">超时作业</msg></types></messages>", System.Text.Encoding.Default);
            CIRAdapters.MAdapter8063.Run(false);
            Assert.Equal(2, CommInfo.mRecvInfo8063.MessageContainer.List.Count);
            Assert.Equal(ECtlBool.False, CommInfo.mRecvInfo8063.MessageContainer.List[0].Default_email);

            var own = new CDataMessageSubscribe { Msgid = EMsgID.M_UMSG_MSGID_Excp_JobFailed, Issubscribe = ECtlBool.False };
            own.Define_weixin = ECtlBool.False;
            own.Define_email = ECtlBool.True;
            CommInfo.mSendInfo8065.username = "bob";
            CommInfo.mSendInfo8065.MessageContainer = new CDataMessageContainer();
            CommInfo.mSendInfo8065.MessageContainer.Add(own);
            CIRAdapters.MAdapter8065.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8065.XYM);

            CommInfo.mSendInfo8064.username = "bob";
            CIRAdapters.MAdapter8064.Run(false);
            var list = CommInfo.mRecvInfo8064.MessageContainer.List;
            CDataMessageSubscribe back = list.Single(m => m.Msgid == EMsgID.M_UMSG_MSGID_Excp_JobFailed);
            Assert.Equal(ECtlBool.False, back.Issubscribe);
            Assert.Equal(new[] { ECtlBool.False, ECtlBool.True, ECtlBool.True }, new[] { back.Define_weixin, back.Define_mobile, back.Define_email });
            Assert.Equal(ECtlBool.True, list.Single(m => m.Msgid != EMsgID.M_UMSG_MSGID_Excp_JobFailed).Issubscribe);
        }
    }
}
