// Scheduling-server stand-in: login (8030) and the licence transactions (8041, 8042) of an unregistered installation.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace CIRServer
{
    public static class LoginTx
    {
        private static int session;

        private static string Setting(Store s, string name) { return (string)s.Settings.Root.Element(name) ?? ""; }

        /// <summary>Jobs in the held flows.</summary>
        private static int JobCount(Store s)
        {
            int n = 0;
            foreach (Flow f in s.Flows)
                foreach (var m in f.Modules)
                    try { n += XElement.Parse(m.Value).DescendantsAndSelf().Count(FlowTx.IsJob); }
                    catch (System.Xml.XmlException) { }
            return n;
        }

        /// <summary>
        /// uniqueid|lictype|licstate|client|licno|instid|&lt;500-char key&gt;|svrnode_state|verno|isadvance|privileges|
        /// enddate:currdate:overdue|jobs|nodes|users (max:curr:overdue)|licdesc|MA dates|MA code|begindate|ctlconf C1 userinfo.
        /// No licence is issued: type 0 (unregistered), no key, no limits, no advanced functions.
        /// </summary>
        [Tx(8030)]
        private static Reply Login(Store s, Request r)
        {
            XElement ctl = new XElement(s.Ctl.Root);
            ctl.Descendants("app").Elements("def-para").Remove();
            int svrState;
            s.States.TryGetValue(2, out svrState);
            string uid = DateTime.Now.ToString("yyyyMMddHHmmss") + (++session).ToString("D6");
            string today = DateTime.Today.ToString("yyyyMMdd");
            StringBuilder b = new StringBuilder();
            b.Append(uid).Append("|0|0|||").Append(Setting(s, "instid")).Append('|').Append(' ', 500).Append('|');
            b.Append(svrState).Append('|').Append(Setting(s, "version")).Append("|1|").Append(s.Privileges(r.User)).Append('|');
            b.Append(":").Append(today).Append(":|");
            b.Append(":").Append(JobCount(s)).Append(":|");
            b.Append(":").Append(s.Nodes.Count()).Append(":|");
            b.Append(":").Append(s.Users.Root.Elements("users").Elements("user").Count()).Append(":|");
            b.Append("未注册|::||").Append(Setting(s, "installdate")).Append('|');
            b.Append(ctl.ToString()).Append(Store.C1).Append(s.UsersXml());
            return Reply.Ok(b.ToString(), "登录成功");
        }

        /// <summary>The installation's key (cdkey) that a licence is requested with: its id and a digest of it and the host.</summary>
        [Tx(8041, Admin = true)]
        private static Reply LicenceKey(Store s, Request r)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Setting(s, "instid") + "@" + Environment.MachineName));
                return Reply.Ok(Setting(s, "instid") + "-" + BitConverter.ToString(h, 0, 8).Replace("-", ""));
            }
        }

        /// <summary>An unregistered server cannot verify a licence: every code is refused.</summary>
        [Tx(8042)]
        private static Reply Register(Store s, Request r)
        {
            return Reply.Fail(r.Body.Trim().Length == 0 ? "注册码为空" : "注册码无效，服务器未注册");
        }
    }
}
