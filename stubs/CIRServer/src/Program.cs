// Stand-in for the scheduling server: `mono CIRServer.exe [port] [datafolder]` (defaults 18581 and data/ beside the program).
using System;
using System.IO;
using System.Threading;

namespace CIRServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18581;
            string dir = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            Server server = new Server(dir);
            server.Start(port);
            Console.WriteLine("CIRServer listening on 127.0.0.1:{0}, data {1}", server.Port, Path.GetFullPath(dir));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
