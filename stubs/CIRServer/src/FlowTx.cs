// Scheduling-server stand-in: flows and projects — export (1201), compile (2601), import of flows (2750) and projects (2751).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace CIRServer
{
    public static class FlowTx
    {
        private static readonly string[] NotJobs = { "serial", "parallel", "begin", "end", "include" };
        private static readonly string[] SysTypes = { "serial", "parallel", "begin", "end", "flow", "include", "monitcc", "recvevent", "sendevent", "selfmsg" };

        /// <summary>name|bz| C2 {name|value|type|enc(1/0)|desc| C3}* C1</summary>
        private static string AppInfo(XElement app)
        {
            StringBuilder b = new StringBuilder();
            b.Append(Store.SafeField((string)app.Element("name"))).Append('|').Append(Store.SafeField((string)app.Element("bz"))).Append('|').Append(Store.C2);
            foreach (XElement p in app.Elements("def-para").Elements("para"))
                b.Append(string.Join("|", new[] { "name", "value", "paratype" }.Select(e => Store.SafeField((string)p.Element(e))))).Append('|')
                 .Append(((string)p.Element("encry") ?? "").ToUpper() == "Y" ? "1" : "0").Append('|').Append(Store.SafeField((string)p.Element("desc"))).Append('|').Append(Store.C3);
            return b.Append(Store.C1).ToString();
        }

        /// <summary>flowXML C2 {module C4 moduleXML C4 C3}* C2 C1</summary>
        private static string FlowInfo(Flow f)
        {
            StringBuilder b = new StringBuilder(f.Xml.ToString()).Append(Store.C2);
            foreach (var m in f.Modules) b.Append(m.Key).Append(Store.C4).Append(m.Value).Append(Store.C4).Append(Store.C3);
            return b.Append(Store.C2).Append(Store.C1).ToString();
        }

        /// <summary>svrid|appid|flowid|envflag|uniqueid|svrtype|exporttype| → apps (1), flows (2) or apps C0 flows.</summary>
        [Tx(1201)]
        private static Reply Export(Store s, Request r)
        {
            if (s.Node(r.Int(1)) == null) return Reply.Fail("控制节点不存在");
            var apps = s.Apps(r.Int(1)).Where(a => r.Int(2) <= 0 || (int)a.Element("appid") == r.Int(2)).ToList();
            var names = apps.Select(a => (string)a.Element("name")).ToList();
            var flows = s.Flows.Where(f => names.Contains(f.App) && (r.Int(3) <= 0 || f.Id == r.Int(3))).ToList();
            if (r.Int(3) > 0 && flows.Count == 0) return Reply.Fail("流程不存在");
            string appsinfo = string.Concat(apps.Select(AppInfo)), flowsinfo = string.Concat(flows.Select(FlowInfo));
            return Reply.Ok(r.Int(7) == 1 ? appsinfo : r.Int(7) == 2 ? flowsinfo : appsinfo + Store.C0 + flowsinfo);
        }

        /// <summary>A job node: not a group, begin, end or module include.</summary>
        public static bool IsJob(XElement e)
        {
            return e.HasElements && !NotJobs.Contains(e.Name.LocalName);
        }

        /// <summary>Checks a flow as the module compiler's rules go: modules present, &lt;serial&gt; root from begin to end,
        /// known job types, every job named once. Returns the error, or null and the job count.</summary>
        public static string Check(Store s, Flow f, out int jobs)
        {
            jobs = 0;
            var types = new HashSet<string>(SysTypes.Concat(s.Ctl.Root.Elements("def-jobtype").Elements("jobtype").Select(t => (string)t.Element("typename"))));
            var names = new HashSet<string>();
            if (!f.ModuleNames.Contains((string)f.Xml.Element("startmodule"))) return "起始模块" + (string)f.Xml.Element("startmodule") + "不存在";
            foreach (string mod in f.ModuleNames)
            {
                string xml = f.Modules.Where(m => m.Key == mod).Select(m => m.Value).FirstOrDefault();
                if (xml == null) return "模块" + mod + "内容不存在";
                XElement root;
                try { root = XElement.Parse(xml); }
                catch (System.Xml.XmlException) { return "模块" + mod + "XML语法出错"; }
                var top = root.Elements().Where(e => e.HasElements).ToList();
                if (root.Name != "serial") return "模块" + mod + ": 文件根节点必须为serial";
                if (top.Count > 0 && (top[0].Name != "begin" || top[top.Count - 1].Name != "end")) return "模块" + mod + ": 文件缺乏begin或者end基本作业节点";
                foreach (XElement job in root.DescendantsAndSelf().Where(e => e.HasElements))
                {
                    string name = ((string)job.Element("name") ?? "").Trim();
                    if (!types.Contains(job.Name.LocalName)) return "模块" + mod + ": 不能识别作业类型" + job.Name;
                    if (name.Length == 0) return "模块" + mod + ": 节点未设置Name属性";
                    if (!names.Add(name)) return "模块" + mod + ": 节点Name属性" + name + "重复";
                    if (IsJob(job)) jobs++;
                }
            }
            return null;
        }

        /// <summary>svrid|appid|records|{flowid|&amp;}* → n|{flowname|Y/N|jobcount|desc&amp;}*</summary>
        [Tx(2601, Admin = true)]
        private static Reply Compile(Store s, Request r)
        {
            var names = s.Apps(r.Int(1)).Select(a => (string)a.Element("name")).ToList();
            var recs = r.After(3).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('|')[0]).Take(r.Int(3)).ToList();
            StringBuilder b = new StringBuilder();
            foreach (string id in recs)
            {
                Flow f = s.Flows.FirstOrDefault(x => x.Id.ToString() == id && names.Contains(x.App));
                int jobs = 0;
                string err = f == null ? "流程不存在" : Check(s, f, out jobs);
                b.Append(Store.SafeField(f == null ? id : f.Name)).Append(err == null ? "|Y|" : "|N|").Append(jobs).Append('|').Append(Store.SafeField(err ?? "编译成功")).Append('&');
            }
            return Reply.Ok(recs.Count + "|" + b);
        }

        /// <summary>svrid|flowXML C2 {module C4 moduleXML C4 C3}* → appid|flowid|. A flow of the same project and name is replaced.</summary>
        [Tx(2750, Admin = true)]
        private static Reply ImportFlow(Store s, Request r)
        {
            string[] blocks = Store.Split(r.After(1), Store.C2);
            XElement x;
            try { x = XElement.Parse(blocks[0]); }
            catch (System.Xml.XmlException) { return Reply.Fail("容器信息格式错误"); }
            string appname = (string)x.Element("appname"), flowname = (string)x.Element("flowname");
            XElement app = s.Apps(r.Int(1)).FirstOrDefault(a => (string)a.Element("name") == appname);
            if (app == null) return Reply.Fail("容器对应的" + appname + "工程不存在,导入失败");
            if (string.IsNullOrEmpty(flowname)) return Reply.Fail("容器信息格式错误");
            Flow old = s.Flows.FirstOrDefault(f => f.App == appname && f.Name == flowname);
            int id = old != null ? old.Id : Enumerable.Range(1, s.Flows.Count + 1).First(i => s.Flows.All(f => f.Id != i));
            x.SetElementValue("appid", (int)app.Element("appid"));
            x.SetElementValue("flowid", id);
            Flow flow = new Flow(x);
            foreach (string m in Store.Split(blocks.Length > 1 ? blocks[1] : "", Store.C3))
            {
                string[] p = Store.Split(m, Store.C4);
                if (p.Length > 1 && p[0].Length > 0) flow.Modules.Add(new KeyValuePair<string, string>(p[0], p[1]));
            }
            s.Flows.Remove(old);
            s.Flows.Add(flow);
            return Reply.Ok((int)app.Element("appid") + "|" + id + "|", "导入成功");
        }

        /// <summary>{name|bz| C2 {name|value|type|enc|desc| C3}* C1}*: new projects go to the first execute node; parameters are added or replaced by name.</summary>
        [Tx(2751, Admin = true)]
        private static Reply ImportApps(Store s, Request r)
        {
            var apps = new List<Tuple<string, string, List<XElement>>>();
            foreach (string a in Store.Split(r.Body, Store.C1).Where(a => a.Length > 0))
            {
                string[] head = Store.Split(a, Store.C2)[0].Split('|');
                if (head[0].Trim().Length == 0) return Reply.Fail("导入失败!工程名为空");
                var paras = new List<XElement>();
                foreach (string[] p in Store.Split(Store.Split(a, Store.C2).Skip(1).FirstOrDefault(), Store.C3).Where(p => p.Length > 0).Select(p => p.Split('|')))
                {
                    if (p.Length < 5 || !new[] { "comm", "date", "cont" }.Contains(p[2])) return Reply.Fail("导入失败!变量格式错误");
                    paras.Add(new XElement("para", new XElement("name", p[0]), new XElement("value", p[1]), new XElement("paratype", p[2]),
                        new XElement("encry", p[3] == "1" ? "Y" : "N"), new XElement("desc", p[4])));
                }
                apps.Add(Tuple.Create(head[0], head.Length > 1 ? head[1] : "", paras));
            }
            XElement srv = s.Ctl.Root.Elements("def-noderela").Descendants("srv-node").Elements("name").Select(n => s.NodeByName(n.Value)).FirstOrDefault(n => n != null);
            foreach (var a in apps)
            {
                XElement app = s.AllApps.FirstOrDefault(x => (string)x.Element("name") == a.Item1);
                if (app == null)
                {
                    if (srv == null) return Reply.Fail("导入失败!没有执行节点");
                    if (srv.Element("def-app") == null) srv.Add(new XElement("def-app"));
                    app = new XElement("app", new XElement("appid", s.AllApps.Select(x => (int)x.Element("appid")).DefaultIfEmpty().Max() + 1),
                        new XElement("name", a.Item1), new XElement("bz", a.Item2), new XElement("def-para"));
                    srv.Element("def-app").Add(app);
                }
                if (app.Element("def-para") == null) app.Add(new XElement("def-para"));
                foreach (XElement p in a.Item3)
                {
                    app.Element("def-para").Elements("para").Where(x => (string)x.Element("name") == (string)p.Element("name")).Remove();
                    app.Element("def-para").Add(p);
                }
            }
            return Reply.Ok("", "导入成功");
        }
    }
}
