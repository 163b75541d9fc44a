/*
 * Appends timestamped, level-tagged lines to a per-day file in the log folder under
 * CIRGlobal.EnvPath. Debug and both Error overloads route to Write. Write serializes writers on
 * one lock and swallows any failure, so logging never throws to the caller.
 */
using System;
using System.IO;
using System.Text;

namespace FensaNia
{
    /// <summary>
    /// 运行日志：按日写入程序目录下 log\yyyyMMdd.log；写日志失败不影响业务
    /// </summary>
    public static class CIRLogger
    {
        private static readonly object mLock = new object();

        public static void Debug(string msg)
        {
            Write("DEBUG", msg);
        }

        public static void Error(string msg)
        {
            Write("ERROR", msg);
        }

        public static void Error(string msg, Exception ex)
        {
            // The exception's ToString, including its stack trace, goes on the line after the
            // message.
            Write("ERROR", msg + Environment.NewLine + ex);
        }

        private static void Write(string level, string msg)
        {
            // Any exception is dropped here, for example a null EnvPath passed to Path.Combine or
            // a file held by another process.
            try
            {
                // Keeps threads in this process from interleaving appends to the same file.
                lock (mLock)
                {
                    string dir = Path.Combine(CIRGlobal.EnvPath, "log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, msg, Environment.NewLine), Encoding.Default);
                }
            }
            catch (Exception) { }
        }
    }
}
