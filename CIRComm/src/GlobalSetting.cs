/*
 * Keeps the local-mode control files on disk under taskctl in the environment folder. These are a
 * control config file, named data XML files, and, for each project, one flowNNNN folder per flow
 * holding flowinfo.fxm, one .mxm file per module and timestamped archive copies. LocalIOControl
 * builds every path and hands the actual read or write to LocalIODeal, which encrypts with
 * StringDES or not according to one shared flag. Module and archive names are checked against
 * their folder with IsPathInDir before any file is touched. LocalDealGlobal holds the process-wide
 * objects that the LocalDeal handlers read (business model, simulation data object, login type),
 * plus a time-range filter.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public static class LocalIOControl
    {
        /// <summary>
        /// Computed once, when the class is first used, from EnvPath at that moment, so later
        /// changes to EnvPath do not move this folder. It ends with a backslash, so file and
        /// project names are appended directly.
        /// </summary>
        public static string etcFileDir = LocalDealGlobal.EnvPath + @"\taskctl\";
        /// <summary>
        /// Applies to every read and write made through this class. With no, files are stored as
        /// plain text; with yes, they pass through StringDES on the way in and out.
        /// </summary>
        public static EncryFlag mEnCryFlag = EncryFlag.no;

        //读操控文件
        public static string ReadCtlConf()
        {
            string dir = etcFileDir;
            string filename = "ctlconf.xml";
            // Returns null when ctlconf.xml is missing or cannot be read, because ReadFile turns
            // both cases into null.
            return LocalIODeal.ReadFile(dir + filename, mEnCryFlag);
        }

        //存操控文件
        public static bool SaveCtlConf(string xmlstring)
        {
            string dir = etcFileDir;
            string filename = "ctlconf.xml";

            // The folder is created first because WriteFile creates only the file, not its folder.
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            // WriteFile reports 0 on success and -1 on any exception, so a negative result becomes
            // false.
            if (0 > LocalIODeal.WriteFile(dir + filename, xmlstring, mEnCryFlag))
            {
                return false;
            }

            return true;
        }

        //读中心端数据文件 <name>.xml（messages），没有时以空根元素建立
        public static XElement ReadEtcXml(string name)
        {
            string xml = LocalIODeal.ReadFile(etcFileDir + name + ".xml", mEnCryFlag);
            // A null read (no file, or a read or decryption failure) is replaced by an empty root
            // element named after the file; for example, name messages gives <messages/>.
            XElement root = XElement.Parse(xml ?? "<" + name + "/>");
            if (xml == null)
            {
                // The empty root is written back at once so the file exists for later reads. A
                // file that reads without error is never rewritten here.
                SaveEtcXml(name, root);
            }
            return root;
        }

        //存中心端数据文件 <name>.xml
        public static bool SaveEtcXml(string name, XElement root)
        {
            // CreateDirectory does nothing when the folder already exists, so no existence check
            // is needed.
            System.IO.Directory.CreateDirectory(etcFileDir);
            // root.ToString() writes indented XML without an XML declaration; a result of 0 or
            // more from WriteFile means it was written.
            return 0 <= LocalIODeal.WriteFile(etcFileDir + name + ".xml", root.ToString(), mEnCryFlag);
        }

        //读某工程下的流程清单
        public static string GetFlowNameList(string appname)
        {
            StringBuilder flowNameList = new StringBuilder();
            // Only first-level folders whose names start with flow are listed; a missing project
            // folder yields an empty string.
            string dir = etcFileDir + appname + @"\";
            if (System.IO.Directory.Exists(dir))
            {
                string[] dirName;
                dirName = System.IO.Directory.GetDirectories(dir, "flow*", System.IO.SearchOption.TopDirectoryOnly);
                for (int i = 0; i < dirName.Length; i++)
                {
                    // Keeps the four characters after the flow prefix; for example, folder
                    // flow0012 gives 0012. The whole result looks like 0003|0012| with a trailing
                    // separator, so callers that split on | get a final empty entry.
                    string fntemp = System.IO.Path.GetFileName(dirName[i]).Substring(4, 4);
                    flowNameList.Append(fntemp);
                    flowNameList.Append("|");
                }
            }

            return flowNameList.ToString();
        }

        //读流程定义文件（FLOWINFO）
        public static string ReadFlowConf(string appname, int flowid)
        {
            string dir = etcFileDir + appname + @"\";
            // The flow ID is zero-padded to four digits; for example, 7 gives flow0007 and 123
            // gives flow0123.
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = fdir + "flowinfo.fxm";

            // Returns null when the flow has no flowinfo.fxm or it cannot be read.
            return LocalIODeal.ReadFile(dir + filename, mEnCryFlag);
        }

        //存流程定义文件（FLOWINFO）
        public static bool SaveFlowConf(string appname, int flowid, string xmlstring)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = fdir + "flowinfo.fxm";

            // Creates the project folder and the flow folder together in one call when they are
            // missing.
            if (!System.IO.Directory.Exists(rdir + fdir))
            {
                System.IO.Directory.CreateDirectory(rdir + fdir);
            }

            if (0 > LocalIODeal.WriteFile(rdir + filename, xmlstring, mEnCryFlag))
            {
                return false;
            }

            return true;
        }

        //删流程定义文件（FLOWINFO）
        public static bool DeleFlowConf(string appname, int flowid)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = fdir + "flowinfo.fxm";

            // Only a flow that has a flowinfo.fxm is removed; otherwise nothing is deleted and
            // false is returned.
            if (System.IO.File.Exists(rdir + filename))
            {
                System.IO.File.Delete(rdir + filename);

                // Deletes the whole flow folder recursively, so its module files and archive
                // copies go with it.
                System.IO.Directory.Delete(rdir + fdir, true);

                return true;
            }

            return false;
        }

        //读模块文件（Modelinfo）
        public static string ReadModule(string appname, int flowid, string modulename)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = modulename + ".mxm";

            // Refuses a module name that resolves outside the flow folder, such as ..\..\x, before
            // the file system is touched; such a name returns null, just like a missing file.
            if (!IsPathInDir(rdir + fdir, rdir + fdir + filename))
            {
                return null;
            }

            return LocalIODeal.ReadFile(rdir + fdir + filename, mEnCryFlag);
        }

        //存模块文件（Modelinfo）
        public static bool SaveModule(string appname, int flowid, string modulename, string xmlstring)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = modulename + ".mxm";

            // Same containment check as ReadModule, made before any folder is created, so a
            // refused name leaves nothing behind on disk.
            if (!IsPathInDir(rdir + fdir, rdir + fdir + filename))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(rdir + fdir))
            {
                System.IO.Directory.CreateDirectory(rdir + fdir);
            }

            if (0 > LocalIODeal.WriteFile(rdir + fdir + filename, xmlstring, mEnCryFlag))
            {
                return false;
            }

            return true;
        }

        // 删模块文件（Modelinfo）
        public static bool DeleModule(string appname, int flowid, string modulename)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string filename = modulename + ".mxm";

            if (!IsPathInDir(rdir + fdir, rdir + fdir + filename))
            {
                return false;
            }

            // Returns false both for a refused name and for a module file that does not exist.
            if (System.IO.File.Exists(rdir + fdir + filename))
            {
                System.IO.File.Delete(rdir + fdir + filename);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改模块名称（以文件名为主）
        /// </summary>
        /// <param name="appname"></param>
        /// <param name="flowid"></param>
        /// <param name="oldname"></param>
        /// <param name="newname"></param>
        /// <returns></returns>
        public static bool RenameModule(string appname, int flowid, string oldname, string newname)
        {
            string rdir = etcFileDir + appname + @"\";
            string fdir = "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string oldfilename = oldname + ".mxm";
            string newfilename = newname + ".mxm";

            // Both the old name and the new name must resolve inside the flow folder, or nothing
            // is moved.
            if (!IsPathInDir(rdir + fdir, rdir + fdir + oldfilename) || !IsPathInDir(rdir + fdir, rdir + fdir + newfilename))
            {
                return false;
            }

            if (System.IO.File.Exists(rdir + fdir + oldfilename))
            {
                // If a file with the new name already exists, File.Move throws, and the exception
                // reaches the caller.
                System.IO.File.Move(rdir + fdir + oldfilename, rdir + fdir + newfilename);
            }
            else
            {
                return false;
            }
            return true;
        }

        //发布归档：把流程定义和模块文件复制到 flowNNNN\archive\<归档名>\，返回归档名
        public static string ArchiveFlow(string appname, int flowid)
        {
            string fdir = etcFileDir + appname + @"\" + "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            // The archive name is the local time as 14 digits (yyyyMMddHHmmss), so names sort in
            // time order. Two archives made in the same second share one folder, and the later
            // copy overwrites the earlier files.
            string archivename = DateTime.Now.ToString("yyyyMMddHHmmss");
            string adir = fdir + @"archive\" + archivename + @"\";
            // Creating the archive folder also creates the flow folder if it is missing, so
            // archiving a flow with no files gives an empty archive rather than an error.
            System.IO.Directory.CreateDirectory(adir);
            // GetFiles lists only the flow folder's own files, so the archive subfolder and
            // earlier archives are not copied into the new one.
            foreach (string file in System.IO.Directory.GetFiles(fdir))
            {
                System.IO.File.Copy(file, adir + System.IO.Path.GetFileName(file), true);
            }
            return archivename;
        }

        //归档清单，新的在前
        public static string[] GetArchiveList(string appname, int flowid)
        {
            string adir = etcFileDir + appname + @"\" + "flow" + flowid.ToString().PadLeft(4, '0') + @"\archive\";
            if (!System.IO.Directory.Exists(adir))
            {
                return new string[0];
            }
            // Sorting the 14-digit names in descending order puts the newest archive first.
            return System.IO.Directory.GetDirectories(adir).Select(c => System.IO.Path.GetFileName(c)).OrderByDescending(c => c).ToArray();
        }

        //装载归档：用归档中的文件替换流程定义和模块文件
        public static bool LoadArchive(string appname, int flowid, string archivename)
        {
            string fdir = etcFileDir + appname + @"\" + "flow" + flowid.ToString().PadLeft(4, '0') + @"\";
            string adir = fdir + @"archive\" + archivename + @"\";
            // Returns false before any file is deleted for an empty name, a name such as .. that
            // resolves outside the archive folder, or an archive that does not exist.
            if (string.IsNullOrEmpty(archivename) || !IsPathInDir(fdir + @"archive\", adir) || !System.IO.Directory.Exists(adir))
            {
                return false;
            }
            // All current module files are removed first, so modules missing from the archive do
            // not survive. flowinfo.fxm is not deleted; it is replaced only when the archive holds
            // one.
            foreach (string file in System.IO.Directory.GetFiles(fdir, "*.mxm"))
            {
                System.IO.File.Delete(file);
            }
            foreach (string file in System.IO.Directory.GetFiles(adir))
            {
                // Overwrite is on so archived files replace any same-named files still in the flow
                // folder.
                System.IO.File.Copy(file, fdir + System.IO.Path.GetFileName(file), true);
            }
            return true;
        }

        /// <summary>
        /// Resolves both paths to full form and compares them by prefix, ignoring case; a path that

        /// cannot be resolved counts as outside.
        /// </summary>
        private static bool IsPathInDir(string dir, string path)
        {
            try
            {
                string fullDir = System.IO.Path.GetFullPath(dir);
                string fullPath = System.IO.Path.GetFullPath(path);
                return fullPath.StartsWith(fullDir, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Low-level text file access used by LocalIOControl. Both methods use Encoding.Default and
    /// swallow every exception, reporting failure as -1 or null.
    /// </summary>
    public static class LocalIODeal
    {
        //写
        public static int WriteFile(string PathFile, string FileText, EncryFlag flag)
        {
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(PathFile);
                // An existing file is deleted first, so the new text replaces it instead of being
                // appended by AppendText.
                if (fi.Exists) fi.Delete();

                System.IO.StreamWriter sw;
                // The writer is built on the base stream of the AppendText writer, so the text is
                // encoded with Encoding.Default.
                sw = new System.IO.StreamWriter(fi.AppendText().BaseStream, Encoding.Default);
                // The enum values are compared as integers; only yes encrypts, using the shared
                // StringDES key.
                if ((int)flag == (int)EncryFlag.yes)
                {
                    sw.Write(StringDES.EncryptString(FileText, StringDES.Key));
                }
                else
                {
                    sw.Write(FileText);
                }
                sw.Close();
                if (sw != null) sw.Dispose();

                // 0 means the file was written. Any exception, including a missing folder or a
                // failed encryption, gives -1.
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        //读
        public static string ReadFile(string PathFile, EncryFlag flag)
        {
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(PathFile);
                // A missing file gives null without raising an exception.
                if (fi.Exists)
                {
                    System.IO.StreamReader sr;
                    sr = new System.IO.StreamReader(fi.OpenText().BaseStream, Encoding.Default);
                    string sResult = sr.ReadToEnd();
                    sr.Close();
                    if (sr != null) sr.Dispose();

                    if ((int)flag == (int)EncryFlag.yes)
                    {
                        // Uses the same key as WriteFile, so a file written with the other flag
                        // setting does not read back as its original text.
                        return StringDES.DecryptString(sResult, StringDES.Key);
                    }
                    else
                    {
                        return sResult;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any failure while opening, reading or decrypting also returns null, so callers
                // cannot tell it apart from a missing file.
                return null;
            }
        }
    }

    /// <summary>
    /// 全局静态变量类
    /// </summary>
    public static class LocalDealGlobal
    {
        public static FensaNia.ECIRSysType MCIRSysType;//目前采用的操作方式进入 一体化还是rpc方式(服务-客户端或者本地)
        public static FensaNia.ELoginType LoginType; // 默认登陆方式
        public static ZalteVex.ZalteVex ZalteVex; // 业务对象 从CCIRSystem.cs中取

        //模拟命令的数据传递对象
        public static SimulateDataCtl SimulateCtl;

        /// <summary>
        /// 初始化业务对象
        /// </summary>
        public static void InitZalteVex(ZalteVex.ZalteVex mZalteVex)
        {
            // Must be called before any handler that reads the model through this field runs.
            ZalteVex = mZalteVex;
        }

        /// <summary>
        /// 初始化模拟命令的数据传递对象
        /// </summary>
        /// <param name="simulateDataCtl"></param>
        public static void InitSimulateDataCtl(SimulateDataCtl simulateDataCtl)
        {
            SimulateCtl = simulateDataCtl;
        }

        /// <summary>
        /// 查询时间段：起止为yyyyMMdd或yyyyMMddHHmmss，空为不限；只给日期的止日含当天
        /// </summary>
        public static bool InTime(DateTime t, string begin, string end)
        {
            // t is formatted as 14 digits so it can be compared with the bounds as text.
            string s = t.ToString("yyyyMMddHHmmss");
            // begin is compared in full: against an 8-digit begin date, every time on that day is
            // a longer string with the same prefix, so it is not smaller and passes. end is
            // compared with the same number of leading digits of t, so an 8-digit end accepts
            // every time on that day, while a 14-digit end is exact to the second. A null or empty
            // bound is open.
            return (string.IsNullOrEmpty(begin) || string.CompareOrdinal(s, begin) >= 0)
                && (string.IsNullOrEmpty(end) || string.CompareOrdinal(s.Substring(0, Math.Min(end.Length, 14)), end) <= 0);
        }

        /// <summary>
        /// Read once when the class is first used; LocalIOControl.etcFileDir is built from it at
        /// that point.
        /// </summary>
        public static string EnvPath = System.IO.Directory.GetCurrentDirectory(); // $CIRENV
    }
}
