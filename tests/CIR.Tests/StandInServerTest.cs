using System;
using System.IO;
using System.Threading;
using CIRComm;
using CIRServer;
using ZalteVex;

namespace CIR.Tests
{
    // The scheduling-server stand-in, started in-process on a free loopback port with its shipped data and its timer
    // stopped (only Steps() moves started flows on); the adapters in Server mode (cipher "B") on all three channels as admin.
    // xunit makes a fresh instance per test, so each test gets a fresh server.
    public abstract class StandInServerTest : IDisposable
    {
        protected const string C1 = "0B57E56505C1", C2 = "0B57E56505C2", C3 = "0B57E56505C3", C4 = "0B57E56505C4";
        protected readonly Server mServer = new Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));

        protected StandInServerTest()
        {
            mServer.Start(0);
            mServer.Store.Runs.Period = Timeout.Infinite;
            AdapterType.Type = EAdapterType.Server;
            SocketDefine.CurrentEncryptType = EncryptType.encrypted1;
            SocketComm.IP = SocketCommTick.IP = SocketCommTick2.IP = "127.0.0.1";
            SocketComm.Port = SocketCommTick.Port = SocketCommTick2.Port = mServer.Port;
            SocketComm.Username = SocketCommTick.Username = SocketCommTick2.Username = "admin";
            SocketComm.Password = SocketCommTick.Password = SocketCommTick2.Password = "admin";
            SocketComm.Channel = SocketCommTick.Channel = SocketCommTick2.Channel = 2;
        }

        public virtual void Dispose()
        {
            mServer.Stop();
            AdapterType.Type = EAdapterType.Local;
        }

        protected static void As(string user, string password)
        {
            SocketComm.Username = user;
            SocketComm.Password = password;
            SocketComm.Channel = 2;
        }

        protected static string[] Split(string s, string sep) { return (s ?? "").Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries); }

        protected void Steps(int n) { for (int i = 0; i < n; i++) mServer.Store.Runs.Step(); }
    }
}
