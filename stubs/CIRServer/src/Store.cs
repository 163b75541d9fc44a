// Data of the scheduling-server stand-in: loaded from its data folder at start, then held and changed in memory.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CIRServer
{
    public class Flow
    {
        public int Id;
        public string App, Name;
        public XElement Xml;
        public List<KeyValuePair<string, string>> Modules = new List<KeyValuePair<string, string>>();

        public Flow(XElement xml)
        {
            Xml = xml;
            App = (string)xml.Element("appname");
            Name = (string)xml.Element("flowname");
            Id = (int)xml.Element("flowid");
        }

        public IEnumerable<string> ModuleNames
        {
            get { return Xml.Elements("def-module").Elements("module").Select(m => (string)m.Element("name")); }
        }
    }

    public partial class Store
    {
        public const string C0 = "0B57E56505C0", C1 = "0B57E56505C1", C2 = "0B57E56505C2", C3 = "0B57E56505C3", C4 = "0B57E56505C4";

        public XDocument Ctl, Users, CtlPri, Sms, Msgs, Settings;
        public readonly List<Flow> Flows = new List<Flow>();
        /// <summary>Control node id → ECtlNodeState value.</summary>
        public readonly Dictionary<int, int> States = new Dictionary<int, int>();

        /// <summary>ctlconf.xml, groupuser.xml (users with their passwords), ctlpri.xml, smsuser.xml, messages.xml, server.xml,
        /// and flows/&lt;app&gt;/flowNNNN/ (flowinfo.fxm and one &lt;module&gt;.mxm per module), as Local mode lays them out.</summary>
        public Store(string dir)
        {
            Ctl = XDocument.Load(Path.Combine(dir, "ctlconf.xml"));
            Users = XDocument.Load(Path.Combine(dir, "groupuser.xml"));
            CtlPri = XDocument.Load(Path.Combine(dir, "ctlpri.xml"));
            Sms = XDocument.Load(Path.Combine(dir, "smsuser.xml"));
            Msgs = XDocument.Load(Path.Combine(dir, "messages.xml"));
            Settings = XDocument.Load(Path.Combine(dir, "server.xml"));
            foreach (string fdir in Directory.GetDirectories(Path.Combine(dir, "flows")).SelectMany(a => Directory.GetDirectories(a, "flow*")))
            {
                Flow f = new Flow(XElement.Parse(File.ReadAllText(Path.Combine(fdir, "flowinfo.fxm"))));
                foreach (string m in f.ModuleNames)
                    f.Modules.Add(new KeyValuePair<string, string>(m, File.ReadAllText(Path.Combine(fdir, m + ".mxm"))));
                Flows.Add(f);
            }
            SetStates(11);
        }

        public IEnumerable<XElement> Nodes { get { return Ctl.Root.Elements("def-ctlnode").Elements("ctlnode"); } }
        public XElement Node(int id) { return Nodes.FirstOrDefault(n => (int)n.Element("id") == id); }
        public IEnumerable<XElement> AllApps { get { return Nodes.Elements("def-app").Elements("app"); } }
        public IEnumerable<XElement> Apps(int svrid) { return Nodes.Where(n => (int)n.Element("id") == svrid).Elements("def-app").Elements("app"); }

        /// <summary>The node's element in def-noderela: its parent tells the kind (em-node, srv-node, magt-node, sagt-node).</summary>
        public XElement Rela(XElement node)
        {
            return Ctl.Root.Elements("def-noderela").Descendants("name").FirstOrDefault(e => e.Value == (string)node.Element("name"));
        }

        public XElement NodeByName(string name) { return Nodes.FirstOrDefault(n => (string)n.Element("name") == name); }

        /// <summary>Nodes switched off are not enabled; the others keep their state, new ones get fresh.</summary>
        public void SetStates(int fresh)
        {
            var old = new Dictionary<int, int>(States);
            States.Clear();
            foreach (XElement n in Nodes)
            {
                int id = (int)n.Element("id"), st;
                States[id] = (string)n.Element("enable") == "N" ? 1 : old.TryGetValue(id, out st) && st != 1 ? st : fresh;
            }
        }

        public XElement User(string name)
        {
            return Users.Root.Elements("users").Elements("user").FirstOrDefault(u => (string)u.Element("username") == name);
        }

        public bool CheckPassword(string name, string password)
        {
            XElement u = User(name);
            return u != null && (string)u.Element("password") == password;
        }

        /// <summary>Channel rights Admin, Designer, Monitor as "YNY": all for an admin user, else those of the user's groups.</summary>
        public string Privileges(string name)
        {
            XElement u = User(name);
            if (u == null) return "NNN";
            if ((string)u.Element("admin_pri") == "Y") return "YYY";
            var groups = u.Elements("groupnames").Elements("groupname").Select(g => g.Value).ToList();
            var gs = Users.Root.Elements("groups").Elements("group").Where(g => groups.Contains((string)g.Element("groupname"))).ToList();
            return string.Concat(new[] { "admin_pri", "designer_pri", "monitor_pri" }.Select(p => gs.Any(g => ((string)g.Element(p) ?? "").ToUpper() != "N") ? "Y" : "N"));
        }

        /// <summary>The users XML as clients read it: without passwords.</summary>
        public string UsersXml()
        {
            XElement x = new XElement(Users.Root);
            x.Descendants("password").Remove();
            return x.ToString();
        }

        public static string[] Split(string s, string sep)
        {
            return (s ?? "").Split(new[] { sep }, System.StringSplitOptions.None);
        }

        /// <summary>A field value inside '|' and '&amp;' separated records.</summary>
        public static string SafeField(string s)
        {
            return (s ?? "").Replace('|', ' ').Replace('&', ' ').Replace('\n', ' ').Replace("\r", "");
        }
    }
}
