/*
 * Tests of the CIRComm adapters in two modes. With AdapterType Local they read and write files
 * under a per-test temporary folder that the constructor points LocalIOControl at. With
 * AdapterType Server each test opens a loopback listener and starts Serve on a pool thread to take
 * one request, then calls an adapter's Run on the test thread, which connects, sends and parses
 * the reply into CommInfo. CommInfo, SocketComm and the adapter settings are static, so the
 * constructor sets credentials and channel and Dispose puts mode and cipher back. The "CIRComm"
 * collection keeps xUnit from running these classes in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // The simulation model (ZalteVex.ZalteVex) loads WPF when built (job type icons, message boxes), so
    // under Mono only the LocalDeals that need no model are reached here; the rest of the tests drive
    // the adapters over the wire against a loopback listener.
    [Collection("CIRComm")]
    public class CIRCommTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance, so the file tests do not see each other's flows
        /// and Dispose can delete the whole tree.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "circomm" + Guid.NewGuid().ToString("N"));

        public CIRCommTests()
        {
            Directory.CreateDirectory(mDir);
            // Points local-mode storage at the temporary folder; the local login test copies the
            // shipped ctlconf.xml there before running.
            LocalIOControl.etcFileDir = mDir + @"\taskctl\";
            // These credentials and channel 2 reappear in the request bodies asserted below, e.g.
            // "...|admin|pw|2|...".
            SocketComm.Username = "admin";
            SocketComm.Password = "pw";
            SocketComm.Channel = 2;
        }

        public void Dispose()
        {
            // Static state is put back so that a server-mode test does not leave later tests
            // dialling a closed port or using its cipher.
            AdapterType.Type = EAdapterType.Local;
            SocketDefine.CurrentEncryptType = EncryptType.encrypted1;
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void LocalLoginReturnsTheShippedConfigurationAndGivesTheLocalAdminEveryChannel()
        {
            // Reads the shipped configuration in the system default encoding and saves it into the
            // temporary folder, so the local login has one to return; the same text is expected
            // back unchanged.
            string shipped = File.ReadAllText(Path.Combine(CIRGlobal.EnvPath, "taskctl", "ctlconf.xml"), Encoding.Default);
            Assert.True(LocalIOControl.SaveCtlConf(shipped));
            AdapterType.Type = EAdapterType.Local;
            // A fresh privilege object, so the three flags asserted true must have been set by
            // this Run and not left over from an earlier test.
            CommInfo.mRecvInfo8030.privilege = new CIRPrivileges();

            CIRAdapters.MAdapter8030.Run(false);

            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8030.XYM);
            Assert.Equal(shipped, CommInfo.mRecvInfo8030.ctlconf);
            CIRPrivileges pri = CommInfo.mRecvInfo8030.privilege;
            Assert.True(pri.Admin_pri && pri.Designer_pri && pri.Monitor_pri);
            Assert.Equal(ECtlBool.True, CommInfo.mRecvInfo8030.license.IsAdvance);
        }


        [Fact]
        public void LocalRegistrationIsRefusedAndTheLicenceStaysUnregistered()
        {
            AdapterType.Type = EAdapterType.Local;
            // Local mode refuses registration whatever text is sent, and the licence flag stays
            // false.
            CommInfo.mSendInfo8042.licence = "any licence text";

            CIRAdapters.MAdapter8042.Run(false);

            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8042.XYM);
            Assert.False(CIRGlobal.License.IsRegisted);
        }

        [Fact]
        public void LocalFilesKeepEachFlowInItsNumberedFolderWithItsModules()
        {
            // Flows 12 and 3 are stored under their ids padded to four digits, which is what
            // GetFlowNameList reports.
            Assert.True(LocalIOControl.SaveFlowConf("demo", 12, "<flow12/>"));
            Assert.True(LocalIOControl.SaveModule("demo", 12, "MainModul", "<serial/>"));
            Assert.True(LocalIOControl.SaveFlowConf("demo", 3, "<flow3/>"));

            // The list is each name followed by '|', e.g. "0003|0012|", so splitting yields a
            // trailing empty string; that is why "" sorts first in the expected array.
            Assert.Equal(new[] { "", "0003", "0012" }, LocalIOControl.GetFlowNameList("demo").Split('|').OrderBy(c => c));
            Assert.Equal("<flow12/>", LocalIOControl.ReadFlowConf("demo", 12));
            // Renaming moves the content: the old name then reads as null and the new one returns
            // the saved "<serial/>".
            Assert.True(LocalIOControl.RenameModule("demo", 12, "MainModul", "Main2"));
            Assert.Null(LocalIOControl.ReadModule("demo", 12, "MainModul"));
            Assert.Equal("<serial/>", LocalIOControl.ReadModule("demo", 12, "Main2"));
            // Deleting flow 12 leaves only "0003|"; a second delete of the same id reports false.
            Assert.True(LocalIOControl.DeleFlowConf("demo", 12));
            Assert.Equal("0003|", LocalIOControl.GetFlowNameList("demo"));
            Assert.False(LocalIOControl.DeleFlowConf("demo", 12));
        }

        [Fact]
        public void ServerLoginOverCipherBParsesTheLicenceAndOnlyAdminGetsEveryChannel()
        {
            // A 500-character key field; the parsed Lickey is "K", so the adapter trims the
            // padding.
            string key = "K".PadRight(500);
            // Pipe-separated licence and node fields, e.g. Overduedays 30 is the third part of
            // "20991231:20250101:30" and Overduejobs 95 the third of "100:5:95"; the configuration
            // XML and the user XML follow, split at the marker between them.
            string body = "U1|23|0|ACME|L9|I7|" + key + "|11|8.1|0|NNN|20991231:20250101:30|100:5:95|10:2:8|20:3:17|full|20991231:20250101:40|MA1|20240101|"
                + "<taskctl-cir/>0B57E56505C1<groupuser/>";
            TcpListener listener = Listen();
            AdapterType.Type = EAdapterType.Server;
            SocketDefine.CurrentEncryptType = EncryptType.encrypted1;
            CommInfo.mSendInfo8030.systype = ECIRSysType.Monitor;

            // The reply starts with its charset name padded to eleven characters, then return code
            // 0 and a message; code 0 gives XYM success, code 7 in the other tests gives failed.
            Task<string[]> server = Serve(listener, EncryptType.encrypted1, "UTF-8      |0|登录成功|1||||||" + body);
            CIRAdapters.MAdapter8030.Run(false);
            // Result waits for the server task, so the request is inspected only after the reply
            // was delivered and parsed.
            string[] req = server.Result;

            // A request in cipher encrypted1 carries flag "B" and a header exactly 30 characters
            // wide.
            Assert.Equal("B", req[0]);
            Assert.Equal(30, req[1].Length);
            Assert.NotEqual(req[2], req[1].Trim());             // the length travels enciphered
            // The body is GBK text with transaction 8030 and the constructor's user, password and
            // channel 2.
            Assert.Equal("GBK|8030||1|admin|pw|2|||3|8.0|010|", req[3]);
            RecvInfo8030 r = CommInfo.mRecvInfo8030;
            Assert.Equal(ERetCode.success, r.XYM);
            Assert.Equal("U1", r.uniqueid);
            Assert.Equal("K", r.license.Lickey);
            Assert.Equal(ECtlNodeState.cnsRun, r.svrnode_state);
            Assert.Equal(ECtlBool.True, r.license.IsAdvance);
            Assert.True(r.license.IsRegisted);
            Assert.Equal(30, r.license.Overduedays);
            Assert.Equal(95, r.license.Overduejobs);
            Assert.Equal("<taskctl-cir/>", r.ctlconf);
            Assert.Equal("<groupuser/>", r.userinfo);
            Assert.True(r.privilege.Admin_pri && r.privilege.Designer_pri && r.privilege.Monitor_pri);

            // The second login changes both the user and the "NNN" field to "NNY"; with that reply
            // only Monitor_pri is granted, not Admin_pri.
            SocketComm.Username = "op";
            server = Serve(listener, EncryptType.encrypted1, "UTF-8      |0||1||||||" + body.Replace("|NNN|", "|NNY|"));
            CIRAdapters.MAdapter8030.Run(false);
            server.Wait();
            listener.Stop();
            Assert.False(CommInfo.mRecvInfo8030.privilege.Admin_pri);
            Assert.True(CommInfo.mRecvInfo8030.privilege.Monitor_pri);
        }

        [Fact]
        public void CipherAFrameCarriesRepliesLongerThanOnePackageAndServerFailures()
        {
            // 150000 characters plus a newline make the reply longer than one package, and the
            // whole text must still arrive intact.
            string flows = "<flow>" + new string('x', 150000) + "\n</flow>";
            TcpListener listener = Listen();
            AdapterType.Type = EAdapterType.Server;
            SocketDefine.CurrentEncryptType = EncryptType.unencrypted;
            CommInfo.mSendInfo8030.systype = ECIRSysType.Admin;
            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = 2;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
            CommInfo.mSendInfo1201.uniqueid = "U1";
            CommInfo.mSendInfo1201.exportType = EExportType.All;

            // After the header fields comes "demo|" as appsinfo, then a marker, then the flow
            // text.
            Task<string[]> server = Serve(listener, EncryptType.unencrypted, "UTF-8      |0|ok|1||||||demo|0B57E56505C0" + flows);
            CIRAdapters.MAdapter1201.Run(false);
            string[] req = server.Result;

            Assert.Equal("A", req[0]);
            // Cipher A sends the length as plain digits right-aligned in 30 characters, so the
            // header equals req[2] padded on the left.
            Assert.Equal(req[2].PadLeft(30), req[1]);
            Assert.Equal("GBK|1201||1|admin|pw|2|||2|0|0|1|U1|1|3|", req[3]);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1201.XYM);
            Assert.Equal("demo|", CommInfo.mRecvInfo1201.appsinfo);
            // Newlines come back as "\r\n", so the expected text is the sent one with that
            // replacement.
            Assert.Equal(flows.Replace("\n", "\r\n"), CommInfo.mRecvInfo1201.flowsinfo);

            // Code 7 with a message and no data: XYM becomes failed and retmsg carries the
            // server's text ("container does not exist").
            server = Serve(listener, EncryptType.unencrypted, "UTF-8      |7|容器不存在|0||||||");
            CIRAdapters.MAdapter1201.Run(false);
            server.Wait();
            listener.Stop();
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo1201.XYM);
            Assert.Equal("容器不存在", CommInfo.mRecvInfo1201.retmsg);
        }

        [Fact]
        public void ResourceSearchRefusedByTheServerReadsAsFailedAfterAFoundOne()
        {
            TcpListener listener = Listen();
            AdapterType.Type = EAdapterType.Server;
            SocketDefine.CurrentEncryptType = EncryptType.unencrypted;
            CommInfo.mSendInfo1190.seachinfo = "load";

            // One record named "load" is returned first, so List is not empty before the refused
            // search.
            Task<string[]> server = Serve(listener, EncryptType.unencrypted, "UTF-8      |0|ok|1||||||1|load|7|1|load|1|2|3&");
            CIRAdapters.MAdapter1190.Run(false);
            server.Wait();
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo1190.XYM);
            Assert.Equal("load", CommInfo.mRecvInfo1190.List.Single().Name);

            server = Serve(listener, EncryptType.unencrypted, "UTF-8      |7|查询失败|0||||||");
            CIRAdapters.MAdapter1190.Run(false);
            server.Wait();
            listener.Stop();
            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo1190.XYM);
            Assert.Equal("查询失败", CommInfo.mRecvInfo1190.retmsg);
            // The refused search leaves List empty, so a failed reply does not keep the earlier
            // search's record.
            Assert.Empty(CommInfo.mRecvInfo1190.List);
        }

        [Fact]
        public void LoginToAnUnreachableServerFailsAsANetworkError()
        {
            // Starting and stopping a listener yields a loopback port that nothing listens on, so
            // the connect is refused.
            TcpListener listener = Listen();
            listener.Stop();
            AdapterType.Type = EAdapterType.Server;

            CIRAdapters.MAdapter8030.Run(false);

            Assert.Equal(ERetCode.failed, CommInfo.mRecvInfo8030.XYM);
            Assert.Equal(ECtlNodeState.cnsNetErr, CommInfo.mRecvInfo8030.svrnode_state);
            // The failure message names the port that was dialled.
            Assert.Contains(SocketComm.Port.ToString(), CommInfo.mRecvInfo8030.retmsg);
        }

        private static TcpListener Listen()
        {
            // Port 0 lets the OS pick a free port; it is copied into SocketComm so the adapters
            // dial this listener.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            SocketComm.IP = "127.0.0.1";
            SocketComm.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return listener;
        }

        // One connection: returns the request's flag, 30-byte length header, body length and body
        // text (deciphered with CIREncrypt for "B"), then answers one frame in the given cipher.
        private static Task<string[]> Serve(TcpListener listener, string flag, string reply)
        {
            // Runs on a pool thread so the listener can accept and answer while the adapter's Run
            // is under way on the test thread; each call handles exactly one connection, so every
            // Run needs its own Serve.
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string reqflag = Encoding.ASCII.GetString(Read(stream, 1));
                    string head = Encoding.ASCII.GetString(Read(stream, 30));
                    byte[] len = Encoding.ASCII.GetBytes(head.Trim());
                    // For "B" the length digits are enciphered too and are deciphered before
                    // parsing; for "A" they are plain ASCII.
                    int n = int.Parse(Encoding.ASCII.GetString(reqflag == "B" ? new CIREncrypt().Decrypt(len) : len));
                    byte[] req = Read(stream, n);
                    string text = Encoding.Default.GetString(reqflag == "B" ? new CIREncrypt().Decrypt(req) : req);

                    // The reply goes out as UTF-8 and its length counts bytes, not characters:
                    // each Chinese character adds three.
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    body = flag == "B" ? new CIREncrypt().Encrypt(body) : body;
                    byte[] bodylen = Encoding.ASCII.GetBytes(body.Length.ToString());
                    bodylen = flag == "B" ? new CIREncrypt().Encrypt(bodylen) : bodylen;
                    // Frame layout: one flag character, the body length right-aligned in 30
                    // characters, then the body.
                    byte[] frame = Encoding.ASCII.GetBytes(flag + Encoding.ASCII.GetString(bodylen).PadLeft(30)).Concat(body).ToArray();
                    stream.Write(frame, 0, frame.Length);
                    return new[] { reqflag, head, n.ToString(), text };
                }
            });
        }

        private static byte[] Read(NetworkStream stream, int n)
        {
            byte[] buf = new byte[n];
            // NetworkStream.Read may return fewer bytes than asked, so the loop reads until n
            // bytes have arrived; a 0 means the peer closed early, and the exception then surfaces
            // through the task's Result or Wait.
            for (int got = 0; got < n; )
            {
                int r = stream.Read(buf, got, n - got);
                if (r == 0) throw new IOException("closed");
                got += r;
            }
            return buf;
        }
    }
}
