/*
 * Reads user-chosen text files with the system's default ANSI code page, either whole or as an
 * array of lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FensaNia
{
    /// <summary>
    /// 读取用户选择的文本文件（系统默认编码，与程序导出文件一致；有 BOM 时按 BOM）
    /// </summary>
    public static class CIRFileIO
    {
        public static string ReadFile(string path)
        {
            return File.ReadAllText(path, Encoding.Default);
        }

        /// <summary>
        /// 按行读取，文件正被其他程序（如 Excel）打开时也能读
        /// </summary>
        public static string[] ReadShareFile(string path)
        {
            List<string> lines = new List<string>();
            // FileShare.ReadWrite lets the open succeed while another process holds the file for
            // writing. ReadLine splits on \r, \n or \r\n, and an empty file gives an empty array.
            using (StreamReader sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Default))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                    lines.Add(line);
            }
            return lines.ToArray();
        }
    }
}
