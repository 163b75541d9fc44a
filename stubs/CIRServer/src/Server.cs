// Stand-in for the scheduling server: the TCP frame of CIRComm.SocketComm and a table of transactions by code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CIRComm;

namespace CIRServer
{
    /// <summary>Marks a static handler Reply M(Store, Request); Admin: only users with the Admin channel right.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class TxAttribute : Attribute
    {
        public readonly int[] Codes;
        public bool Admin;
        public TxAttribute(params int[] codes) { Codes = codes; }
    }

    public class Request
    {
        public readonly int Code;
        public readonly string User, Password, Body;
        private readonly string[] f;

        /// <summary>GBK|code|msg|count|user|password|channel|checkcode|remark|body</summary>
        public Request(string msg)
        {
            string[] p = msg.Split(new[] { '|' }, 10);
            if (p.Length < 10) throw new FormatException("报文头不完整");
            Code = int.Parse(p[1]);
            User = p[4];
            Password = p[5];
            Body = p[9];
            f = Body.Split('|');
        }

        /// <summary>Body field n (1-based), "" when missing.</summary>
        public string this[int n] { get { return n <= f.Length ? f[n - 1] : ""; } }

        public int Int(int n) { int v; return int.TryParse(this[n], out v) ? v : 0; }

        /// <summary>The body after its n-th '|'.</summary>
        public string After(int n)
        {
            int pos = -1;
            for (int i = 0; i < n && (pos = Body.IndexOf('|', pos + 1)) >= 0; i++) { }
            return pos < 0 ? "" : Body.Substring(pos + 1);
        }
    }

    public class Reply
    {
        public int Code, Count;
        public string Msg, Body;

        public static Reply Ok(string body = "", string msg = "交易成功") { return new Reply { Msg = msg, Body = body }; }
        public static Reply Fail(string msg, int code = 1) { return new Reply { Code = code, Msg = msg, Body = "" }; }

        /// <summary>11-byte charset name, then 9 header fields (charset|code|msg|count|5 empty), then the body.</summary>
        public override string ToString()
        {
            return string.Format("{0}|{1}|{2}|{3}||||||{4}", "UTF-8".PadRight(11), Code, (Msg ?? "").Replace('|', ' ').Replace("\n", " "), Count, Body);
        }
    }

    public class Server
    {
        private static readonly Dictionary<int, Func<Store, Request, Reply>> Handlers = new Dictionary<int, Func<Store, Request, Reply>>();
        private static readonly HashSet<int> AdminOnly = new HashSet<int>();
        private static readonly CIREncrypt Cipher = new CIREncrypt();

        public readonly Store Store;
        private TcpListener listener;
        private Thread thread;

        static Server()
        {
            foreach (MethodInfo m in typeof(Server).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                TxAttribute tx = m.GetCustomAttribute<TxAttribute>();
                if (tx == null) continue;
                var h = (Func<Store, Request, Reply>)Delegate.CreateDelegate(typeof(Func<Store, Request, Reply>), m);
                foreach (int code in tx.Codes)
                {
                    Handlers.Add(code, h);
                    if (tx.Admin) AdminOnly.Add(code);
                }
            }
        }

        public Server(string dataDir)
        {
            Store = new Store(dataDir);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>Listens on 127.0.0.1 (port 0: a free one) and serves one request per connection on a background thread.</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "CIRServer" };
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            thread.Join();
            Store.Runs.Dispose();
        }

        private void Loop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Serve(client); }
                catch (Exception e) { Console.Error.WriteLine("CIRServer: " + e.Message); }
                finally { client.Close(); }
            }
        }

        private void Serve(TcpClient client)
        {
            client.ReceiveTimeout = client.SendTimeout = 30000;
            NetworkStream ns = client.GetStream();
            byte[] head = ReadN(ns, 31);
            bool plain = head[0] == (byte)'A';
            string len = Encoding.ASCII.GetString(head, 1, 30).Trim();
            int n = int.Parse(Encoding.ASCII.GetString(Crypt(Encoding.ASCII.GetBytes(len), plain, false)));
            string reply = Handle(Decode(Crypt(ReadN(ns, n), plain, false))).ToString();

            byte[] body = Crypt(Encoding.UTF8.GetBytes(reply), plain, true);
            string blen = Encoding.ASCII.GetString(Crypt(Encoding.ASCII.GetBytes(body.Length.ToString()), plain, true)).PadLeft(30);
            ns.WriteByte(head[0]);
            ns.Write(Encoding.ASCII.GetBytes(blen), 0, 30);
            ns.Write(body, 0, body.Length);
        }

        /// <summary>Checks the user and password of every request, then runs the transaction on the held data.</summary>
        public Reply Handle(string msg)
        {
            try
            {
                Request r = new Request(msg);
                lock (Store)
                {
                    if (!Store.CheckPassword(r.User, r.Password))
                        return Reply.Fail("用户名或密码错误");
                    Func<Store, Request, Reply> h;
                    if (!Handlers.TryGetValue(r.Code, out h))
                        return Reply.Fail("不支持的交易码" + r.Code);
                    if (AdminOnly.Contains(r.Code) && !Store.Privileges(r.User).StartsWith("Y"))
                        return Reply.Fail("您没有权限访问Admin");
                    return h(Store, r);
                }
            }
            catch (Exception e)
            {
                return Reply.Fail("交易处理失败:" + e.Message);
            }
        }

        private static byte[] Crypt(byte[] b, bool plain, bool encrypt)
        {
            return plain ? b : encrypt ? Cipher.Encrypt(b) : Cipher.Decrypt(b);
        }

        /// <summary>The client writes Encoding.Default: UTF-8 under Mono, the ANSI code page (GBK) on a Chinese Windows.</summary>
        private static string Decode(byte[] b)
        {
            try { return new UTF8Encoding(false, true).GetString(b); }
            catch (DecoderFallbackException)
            {
                try { return Encoding.GetEncoding("GBK").GetString(b); }
                catch (ArgumentException) { return Encoding.Default.GetString(b); }
            }
        }

        private static byte[] ReadN(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = s.Read(b, got, n - got)) <= 0) throw new IOException("连接已断开");
            return b;
        }
    }
}
