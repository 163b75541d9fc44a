// Scheduling-server stand-in: groups and users (8051, 8052), passwords (8057), control privileges (8058, 8059), SMS users (8062).
using System.Linq;
using System.Xml.Linq;

namespace CIRServer
{
    public static class UserTx
    {
        /// <summary>groupuser XML: replaces groups and users; users keep their password, new ones get their name as password (as a reset does).</summary>
        [Tx(8051, Admin = true)]
        private static Reply SaveUsers(Store s, Request r)
        {
            XDocument doc;
            try { doc = XDocument.Parse(r.Body); }
            catch (System.Xml.XmlException) { return Reply.Fail("用户信息XML格式错误"); }
            if (doc.Root.Name != "groupuser") return Reply.Fail("用户信息XML格式错误");
            foreach (XElement u in doc.Root.Elements("users").Elements("user"))
            {
                string name = (string)u.Element("username");
                XElement old = s.User(name);
                u.SetElementValue("password", old != null ? (string)old.Element("password") : name);
            }
            s.Users = doc;
            return Reply.Ok("", "保存成功");
        }

        [Tx(8052)]
        private static Reply Users(Store s, Request r)
        {
            return Reply.Ok(s.UsersXml());
        }

        /// <summary>username|password|: one's own password, or anyone's for an Admin user.</summary>
        [Tx(8057)]
        private static Reply Password(Store s, Request r)
        {
            XElement u = s.User(r[1]);
            if (u == null) return Reply.Fail("用户" + r[1] + "不存在");
            if (r[1] != r.User && !s.Privileges(r.User).StartsWith("Y")) return Reply.Fail("无权修改其他用户的密码");
            if (r[2].Length == 0) return Reply.Fail("密码不能为空");
            u.SetElementValue("password", r[2]);
            return Reply.Ok("", "密码修改成功");
        }

        private static XElement Group(Store s, string name)
        {
            return s.Users.Root.Elements("groups").Elements("group").FirstOrDefault(g => (string)g.Element("groupname") == name);
        }

        /// <summary>groupname| → the group's &lt;allps&gt; XML.</summary>
        [Tx(8058)]
        private static Reply CtlPri(Store s, Request r)
        {
            if (Group(s, r[1]) == null) return Reply.Fail("用户组" + r[1] + "不存在");
            XElement g = s.CtlPri.Root.Elements("group").FirstOrDefault(x => (string)x.Attribute("name") == r[1]);
            return Reply.Ok(g != null && g.Element("allps") != null ? g.Element("allps").ToString() : "<allps></allps>");
        }

        /// <summary>groupname|allpsXML|</summary>
        [Tx(8059, Admin = true)]
        private static Reply SaveCtlPri(Store s, Request r)
        {
            if (Group(s, r[1]) == null) return Reply.Fail("用户组" + r[1] + "不存在");
            string xml = r.After(1);
            XElement allps;
            try { allps = XElement.Parse(xml.Substring(0, System.Math.Max(0, xml.LastIndexOf('|')))); }
            catch (System.Xml.XmlException) { return Reply.Fail("控制权限XML格式错误"); }
            if (allps.Name != "allps") return Reply.Fail("控制权限XML格式错误");
            s.CtlPri.Root.Elements("group").Where(x => (string)x.Attribute("name") == r[1]).Remove();
            s.CtlPri.Root.Add(new XElement("group", new XAttribute("name", r[1]), allps));
            return Reply.Ok("", "保存成功");
        }

        [Tx(8062)]
        private static Reply SmsUsers(Store s, Request r)
        {
            return Reply.Ok(s.Sms.Root.ToString());
        }
    }
}
