/*
 * Reads and writes the client's local XML configuration, with user elements and option elements
 * under one root. User elements hold past logins; option elements hold documents to reopen per
 * user. Each static method loads the file fresh, edits the XDocument and saves it, so calls do not
 * share state. A null user name is stored and matched as an empty string throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace FensaNia
{
    /// <summary>
    /// 登录过的用户：用户名、登录方式、地址（ip:port，最近用的在前）、是否默认（最近一次登录）
    /// </summary>
    public class CIRLoginUserInfo
    {
        public string UserName { get; set; }
        public string LoginType { get; set; }
        public List<string> IpList { get; set; }
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// 退出时打开着的文档，下次启动时恢复
    /// </summary>
    public class CIROprationInfo
    {
        public string ModuleUrl { get; set; }
        public bool IsVariable { get; set; }
        public bool IsShowView { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// 客户端本地配置，保存在 EnvPath 下的 CIRConfig.xml
    /// </summary>
    public class CIRConfig
    {
        private static string FilePath
        {
            get { return Path.Combine(CIRGlobal.EnvPath, "CIRConfig.xml"); }
        }

        /// <summary>
        /// Loaded once when the instance is constructed; later CreateLoginConfig calls do not
        /// refresh this list. A missing default attribute reads as false, and ip child elements
        /// keep their file order.
        /// </summary>
        private readonly List<CIRLoginUserInfo> mUserList = Load().Root.Elements("user").Select(u => new CIRLoginUserInfo
        {
            UserName = (string)u.Attribute("name"),
            LoginType = (string)u.Attribute("logintype"),
            IsDefault = (bool?)u.Attribute("default") ?? false,
            IpList = u.Elements("ip").Select(ip => ip.Value).ToList()
        }).ToList();

        public List<CIRLoginUserInfo> GetUserList()
        {
            return mUserList;
        }

        /// <summary>
        /// 记录一次成功登录：该用户成为默认用户，其地址排到最前
        /// </summary>
        public static void CreateLoginConfig(string user, string ip, string port, string loginType)
        {
            XDocument doc = Load();
            user = user ?? string.Empty;
            // Clearing default on every user first leaves exactly one default user, the one just
            // logged in.
            foreach (XElement u in doc.Root.Elements("user"))
                u.SetAttributeValue("default", false);
            // A user is identified by name and login type together, so the same name under two
            // login types gives two entries.
            XElement e = doc.Root.Elements("user").FirstOrDefault(u => (string)u.Attribute("name") == user && (string)u.Attribute("logintype") == loginType);
            if (e == null)
                doc.Root.Add(e = new XElement("user", new XAttribute("name", user), new XAttribute("logintype", loginType)));
            e.SetAttributeValue("default", true);
            // Without an IP the user's address list is left as it is; only the default flag
            // changes.
            if (!string.IsNullOrEmpty(ip))
            {
                string address = ip + ":" + port;
                // Any existing copy of the address is removed and the address is inserted first.
                // Example: list [b:2, a:1], login to a:1, result [a:1, b:2].
                e.Elements("ip").Where(x => x.Value == address).Remove();
                e.AddFirst(new XElement("ip", address));
            }
            Save(doc);
        }

        public static List<CIROprationInfo> GetOptionConfig(string user)
        {
            // The three bool casts need their attributes; an option element lacking one makes the
            // explicit XAttribute-to-bool conversion throw, while a missing url just reads as
            // null.
            return Load().Root.Elements("option").Where(o => (string)o.Attribute("user") == (user ?? string.Empty)).Select(o => new CIROprationInfo
            {
                ModuleUrl = (string)o.Attribute("url"),
                IsVariable = (bool)o.Attribute("variable"),
                IsShowView = (bool)o.Attribute("showview"),
                IsSelected = (bool)o.Attribute("selected")
            }).ToList();
        }

        /// <summary>
        /// 以 infoList 替换该用户保存的文档列表
        /// </summary>
        public static void CreateOptionConfig(string user, List<CIROprationInfo> infoList)
        {
            XDocument doc = Load();
            user = user ?? string.Empty;
            // All of the user's option elements are removed before the new ones are added, so an
            // empty infoList clears that user's saved documents.
            doc.Root.Elements("option").Where(o => (string)o.Attribute("user") == user).Remove();
            foreach (CIROprationInfo oi in infoList)
                doc.Root.Add(new XElement("option", new XAttribute("user", user), new XAttribute("url", oi.ModuleUrl),
                    new XAttribute("variable", oi.IsVariable), new XAttribute("showview", oi.IsShowView), new XAttribute("selected", oi.IsSelected)));
            Save(doc);
        }

        // 文件不存在或无法读出时从空配置开始；写不进去（如目录只读）时不保存
        private static XDocument Load()
        {
            try
            {
                return XDocument.Load(FilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException)
            {
                // The fallback document has an empty config root, so Root is never null for
                // callers.
                return new XDocument(new XElement("config"));
            }
        }

        private static void Save(XDocument doc)
        {
            try
            {
                doc.Save(FilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
            }
        }
    }
}
