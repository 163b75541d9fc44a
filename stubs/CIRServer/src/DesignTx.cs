// Scheduling-server stand-in: the Designer's transactions on the held flows — create, change and delete flows and modules
// (2710-2714, 2720-2724), check out and in (2740, 2741), compile (2611), publish and load archives kept in memory (2612, 2613, 1581),
// project and flow variables (1104, 2730, 2736-2738), and a job run by hand, recorded in RunStore (3901, 3902, 1122).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ZalteVex;

namespace CIRServer
{
    public partial class Store
    {
        /// <summary>Flow id → the user who has it checked out; only that user changes it.</summary>
        public readonly Dictionary<int, string> CheckedOut = new Dictionary<int, string>();
        /// <summary>Flow id → its published versions, newest first, named by publishing time.</summary>
        public readonly Dictionary<int, List<KeyValuePair<string, Flow>>> Archives = new Dictionary<int, List<KeyValuePair<string, Flow>>>();

        public XElement App(int svrid, int appid) { return Apps(svrid).FirstOrDefault(a => (int)a.Element("appid") == appid); }

        public Flow FindFlow(int svrid, int appid, int flowid)
        {
            XElement app = App(svrid, appid);
            return app == null ? null : Flows.FirstOrDefault(f => f.Id == flowid && f.App == (string)app.Element("name"));
        }
    }

    public static class DesignTx
    {
        private const string Main = "MainModul";
        private static readonly string[] Types = { "comm", "date", "cont" };

        private static XElement NewModuleEl(string name) { return new XElement("module", new XElement("name", name), new XElement("desc")); }

        private static XElement ModuleOf(Flow f, string name)
        {
            return f.Xml.Elements("def-module").Elements("module").FirstOrDefault(m => (string)m.Element("name") == name);
        }

        /// <summary>A new module: the root group with its begin and end nodes, as the Designer makes one.</summary>
        private static string ModuleXml(string m)
        {
            return new XElement("serial", new XElement("name", m + "_rootnode"),
                new XElement("begin", new XElement("name", m + "_beginjob"), new XElement("jobdesc", "begin")),
                new XElement("end", new XElement("name", m + "_endjob"), new XElement("jobdesc", "end"))).ToString();
        }

        private static Flow Copy(Flow f)
        {
            Flow c = new Flow(new XElement(f.Xml));
            c.Modules.AddRange(f.Modules);
            return c;
        }

        /// <summary>flowXML C2 {module C4 moduleXML C4 C3}* C1, as check-out and load-archive send it.</summary>
        private static string FlowInfo(Flow f)
        {
            StringBuilder b = new StringBuilder(f.Xml.ToString()).Append(Store.C2);
            foreach (var m in f.Modules) b.Append(m.Key).Append(Store.C4).Append(m.Value).Append(Store.C4).Append(Store.C3);
            return b.Append(Store.C1).ToString();
        }

        /// <summary>The flow ids of a records|{flowid|&amp;}* list whose count is field n.</summary>
        private static List<int> Ids(Request r, int n)
        {
            return r.After(n).Split('&').Select(x => x.Split('|')[0]).Where(x => x.Length > 0).Take(r.Int(n)).Select(int.Parse).ToList();
        }

        /// <summary>name, value, type, enc (1/0), desc → a &lt;para&gt;; null when the name is empty or the type unknown.</summary>
        private static XElement Para(string[] p)
        {
            return p.Length < 5 || p[0].Trim().Length == 0 || !Types.Contains(p[2]) ? null : new XElement("para", new XElement("name", p[0].Trim()),
                new XElement("value", p[1]), new XElement("paratype", p[2]), new XElement("encry", p[3] == "1" ? "Y" : "N"), new XElement("desc", p[4]));
        }

        /// <summary>Null when user has the flow checked out, else why it may not be changed.</summary>
        private static string Locked(Store s, Flow f, string user)
        {
            string by;
            if (f == null) return "容器不存在";
            if (!s.CheckedOut.TryGetValue(f.Id, out by)) return "容器" + f.Name + "未签出";
            return by == user ? null : "容器" + f.Name + "已被" + by + "签出";
        }

        /// <summary>Runs a change on the flow of fields svrid|appid|flowid| that the user has checked out; change gives an error or null.</summary>
        private static Reply Change(Store s, Request r, Func<Flow, string> change, string ok)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            string err = Locked(s, f, r.User) ?? change(f);
            return err == null ? Reply.Ok("", ok) : Reply.Fail(err);
        }

        /// <summary>svrid|appid|svrname|appname|flowname|flowtype|uniqueid| → flowname|flowid|: the flow with its main module, checked out to its maker, a main flow until 2713 says otherwise.</summary>
        [Tx(2710)]
        private static Reply NewFlow(Store s, Request r)
        {
            XElement app = s.App(r.Int(1), r.Int(2));
            string name = r[5].Trim();
            if (app == null) return Reply.Fail("工程不存在");
            if (name.Length == 0) return Reply.Fail("容器名称不能为空");
            if (s.Flows.Any(f => f.App == (string)app.Element("name") && f.Name == name)) return Reply.Fail("容器" + name + "已存在");
            int id = Enumerable.Range(1, s.Flows.Count + 1).First(i => s.Flows.All(f => f.Id != i));
            bool admin = r.User == "admin";
            string groups = admin ? "admin," : string.Concat(s.User(r.User).Elements("groupnames").Elements("groupname").Select(g => g.Value + ","));
            Flow flow = new Flow(new XElement("def-flow", new XElement("appid", (int)app.Element("appid")), new XElement("appname", (string)app.Element("name")),
                new XElement("flowid", id), new XElement("flowname", name), new XElement("desc"), new XElement("flowstate", "fstQuit"), new XElement("startmodule", Main),
                new XElement("pri_rwx", admin ? "rwxrwxrwx" : "rwxrwxr--"), new XElement("ctlbatch", "$(msystime)"), new XElement("createuser", r.User),
                new XElement("usergroups", groups), new XElement("owners", r.User + ","), new XElement("createtime", DateTime.Now.ToString("yyyyMMddHHmmss")),
                new XElement("maxjob", 5), new XElement("logsavedays", 5), new XElement("issubflow", "N"), new XElement("flowtype", r.Int(6)),
                new XElement("def-module", NewModuleEl(Main)), new XElement("def-para")));
            flow.Modules.Add(new KeyValuePair<string, string>(Main, ModuleXml(Main)));
            s.Flows.Add(flow);
            s.CheckedOut[id] = r.User;
            return Reply.Ok(name + "|" + id + "|", "新增容器成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|uniqueid|: a running flow stays.</summary>
        [Tx(2711)]
        private static Reply DeleteFlow(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                if (RunStore.Active(s.Runs.Run(f))) return "容器" + f.Name + "正在运行，不能删除";
                s.Flows.Remove(f);
                s.CheckedOut.Remove(f.Id);
                s.Archives.Remove(f.Id);
                return null;
            }, "删除容器成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|newflowname|oldflowname|uniqueid|</summary>
        [Tx(2712)]
        private static Reply RenameFlow(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                string name = r[6].Trim();
                if (f.Name != r[7]) return "原容器名称" + r[7] + "不符";
                if (name.Length == 0) return "容器名称不能为空";
                if (s.Flows.Any(o => o != f && o.App == f.App && o.Name == name)) return "容器" + name + "已存在";
                f.Xml.SetElementValue("flowname", f.Name = name);
                return null;
            }, "更新容器名称成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|desc|startmodul|logsavedays|maxjob|ctlbatch|issubflow(1/0)|privilege|usergroups|owners|uniqueid|</summary>
        [Tx(2713)]
        private static Reply UpdateFlow(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                int n;
                if (r[8].Length > 0 && !f.ModuleNames.Contains(r[8])) return "起始模块" + r[8] + "不存在";
                if (!int.TryParse(r[9], out n) || n < 0 || !int.TryParse(r[10], out n) || n < 1) return "日志保留天数或最大作业数错误";
                string[] el = { "desc", "startmodule", "logsavedays", "maxjob", "ctlbatch", "issubflow", "pri_rwx", "usergroups", "owners" };
                for (int i = 0; i < el.Length; i++)
                    if (i != 1 || r[8].Length > 0) f.Xml.SetElementValue(el[i], i == 5 ? (r[12] == "1" ? "Y" : "N") : r[7 + i]);
                return null;
            }, "更新容器基本信息成功");
        }

        /// <summary>svrid|appid|flowid|privilege|usergroups|owners|uniqueid|: the fields given are set.</summary>
        [Tx(2714)]
        private static Reply FlowRights(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                string[] el = { "pri_rwx", "usergroups", "owners" };
                for (int i = 0; i < el.Length; i++)
                    if (r[4 + i].Length > 0) f.Xml.SetElementValue(el[i], r[4 + i]);
                return null;
            }, "更新容器用户权限信息成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|modulname|uniqueid| → modulname| (SubModulN when none is given).</summary>
        [Tx(2720)]
        private static Reply NewModule(Store s, Request r)
        {
            string name = r[7].Trim();
            Reply rep = Change(s, r, f =>
            {
                if (name.Length == 0) name = Enumerable.Range(0, f.Modules.Count + 1).Select(i => "SubModul" + i).First(m => !f.ModuleNames.Contains(m));
                if (f.ModuleNames.Contains(name)) return "模块" + name + "已存在";
                f.Xml.Element("def-module").Add(NewModuleEl(name));
                f.Modules.Add(new KeyValuePair<string, string>(name, ModuleXml(name)));
                return null;
            }, "新增模块成功");
            if (rep.Code == 0) rep.Body = name + "|";
            return rep;
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|modulname|uniqueid|: the start module stays.</summary>
        [Tx(2721)]
        private static Reply DeleteModule(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                if (ModuleOf(f, r[7]) == null) return "模块" + r[7] + "不存在";
                if ((string)f.Xml.Element("startmodule") == r[7]) return "不能删除起始模块" + r[7];
                ModuleOf(f, r[7]).Remove();
                f.Modules.RemoveAll(m => m.Key == r[7]);
                return null;
            }, "删除模块成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|newmodul|oldmodul|uniqueid|</summary>
        [Tx(2722)]
        private static Reply RenameModule(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                string name = r[7].Trim(), old = r[8];
                if (ModuleOf(f, old) == null) return "模块" + old + "不存在";
                if (name.Length == 0) return "模块名称不能为空";
                if (ModuleOf(f, name) != null) return "模块" + name + "已存在";
                ModuleOf(f, old).SetElementValue("name", name);
                if ((string)f.Xml.Element("startmodule") == old) f.Xml.SetElementValue("startmodule", name);
                int i = f.Modules.FindIndex(m => m.Key == old);
                if (i >= 0) f.Modules[i] = new KeyValuePair<string, string>(name, f.Modules[i].Value);
                return null;
            }, "修改模块名称成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|modulname|moduldesc|uniqueid|</summary>
        [Tx(2723)]
        private static Reply ModuleDesc(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                if (ModuleOf(f, r[7]) == null) return "模块" + r[7] + "不存在";
                ModuleOf(f, r[7]).SetElementValue("desc", r[8]);
                return null;
            }, "修改模块基本属性成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|modulname|uniqueid|xmlinfo</summary>
        [Tx(2724)]
        private static Reply SaveModule(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                if (ModuleOf(f, r[7]) == null) return "模块" + r[7] + "不存在";
                f.Modules.RemoveAll(m => m.Key == r[7]);
                f.Modules.Add(new KeyValuePair<string, string>(r[7], r.After(8)));
                return null;
            }, "更新模块文件内容成功");
        }

        /// <summary>svrid|appid|flowid|svrname|appname|flowname|uniqueid|n|{name|value|type|enc|desc|&amp;}*: replaces the flow's private variables.</summary>
        [Tx(2730)]
        private static Reply FlowParas(Store s, Request r)
        {
            return Change(s, r, f =>
            {
                var paras = r.After(8).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Take(r.Int(8)).Select(p => Para(p.Split('|'))).ToList();
                if (paras.Count != r.Int(8) || paras.Contains(null)) return "容器私有变量格式错误";
                if (paras.Select(p => (string)p.Element("name")).Distinct().Count() < paras.Count) return "容器私有变量重名";
                f.Xml.Elements("def-para").Remove();
                f.Xml.Add(new XElement("def-para", paras));
                return null;
            }, "修改容器私有变量信息成功");
        }

        /// <summary>2736 add, 2737 change: svrid|appname|name|value|type|enc|desc||uniqueid|. An encrypted variable stays encrypted.</summary>
        [Tx(2736, 2737)]
        private static Reply SetAppPara(Store s, Request r)
        {
            XElement app = s.Apps(r.Int(1)).FirstOrDefault(a => (string)a.Element("name") == r[2]);
            XElement p = Para(new[] { r[3], r[4], r[5], r[6], r[7] });
            if (app == null) return Reply.Fail("没有找到相应工程");
            if (p == null) return Reply.Fail("变量名称为空或变量类型错误");
            if (app.Element("def-para") == null) app.Add(new XElement("def-para"));
            XElement old = app.Element("def-para").Elements("para").FirstOrDefault(x => (string)x.Element("name") == (string)p.Element("name"));
            if (r.Code == 2736 && old != null) return Reply.Fail("新增失败，已存在");
            if (r.Code == 2737 && old == null) return Reply.Fail("修改失败，没有找到相应变量信息");
            if (old != null && ((string)old.Element("encry") ?? "").ToUpper() == "Y" && (string)p.Element("encry") == "N") return Reply.Fail("加密变量不能改为未加密");
            if (old != null) old.ReplaceWith(p);
            else app.Element("def-para").Add(p);
            return Reply.Ok("", r.Code == 2736 ? "新增工程变量成功" : "修改工程变量成功");
        }

        /// <summary>svrid|appname|paraname|uniqueid|</summary>
        [Tx(2738)]
        private static Reply DeleteAppPara(Store s, Request r)
        {
            XElement app = s.Apps(r.Int(1)).FirstOrDefault(a => (string)a.Element("name") == r[2]);
            XElement p = app == null ? null : app.Elements("def-para").Elements("para").FirstOrDefault(x => (string)x.Element("name") == r[3]);
            if (app == null) return Reply.Fail("没有找到相应工程");
            if (p == null) return Reply.Fail("删除失败，没有找到相应变量信息");
            p.Remove();
            return Reply.Ok("", "删除工程变量成功");
        }

        /// <summary>svrid|appid|tccid|paraname|dataflag| → svrid|appid|tccid|n|||{name|value|enc(1/0)|scope|type|desc&amp;}*:
        /// the project's variables (PROJECT), with a flow id also the flow's own (PRIVATE).</summary>
        [Tx(1104)]
        private static Reply Paras(Store s, Request r)
        {
            XElement app = s.App(r.Int(1), r.Int(2));
            if (app == null) return Reply.Fail("工程不存在");
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            var paras = app.Elements("def-para").Elements("para").Select(p => new KeyValuePair<XElement, string>(p, "PROJECT"))
                .Concat((f == null ? new XElement("x") : f.Xml).Elements("def-para").Elements("para").Select(p => new KeyValuePair<XElement, string>(p, "PRIVATE")))
                .Where(p => r[4].Length == 0 || (string)p.Key.Element("name") == r[4]).ToList();
            StringBuilder b = new StringBuilder().Append(r.Int(1)).Append('|').Append(r.Int(2)).Append('|').Append(r.Int(3)).Append('|').Append(paras.Count).Append("|||");
            foreach (var p in paras)
            {
                string type = (string)p.Key.Element("paratype");
                b.Append(Store.SafeField((string)p.Key.Element("name"))).Append('|').Append(Store.SafeField((string)p.Key.Element("value"))).Append('|')
                 .Append(((string)p.Key.Element("encry") ?? "").ToUpper() == "Y" ? "1|" : "0|").Append(p.Value).Append('|')
                 .Append(type == "comm" || type == "date" ? type : "cont").Append('|').Append(Store.SafeField((string)p.Key.Element("desc"))).Append('&');
            }
            return Reply.Ok(b.ToString());
        }

        /// <summary>svrid|appid|records|{flowid|&amp;}* → n|{flowname|Y/N|jobcount|desc&amp;}*, by the compile checks of 2601.</summary>
        [Tx(2611)]
        private static Reply Compile(Store s, Request r)
        {
            var ids = Ids(r, 3);
            StringBuilder b = new StringBuilder().Append(ids.Count).Append('|');
            foreach (int id in ids)
            {
                Flow f = s.FindFlow(r.Int(1), r.Int(2), id);
                int jobs = 0;
                string err = f == null ? "容器不存在" : FlowTx.Check(s, f, out jobs);
                b.Append(Store.SafeField(f == null ? id.ToString() : f.Name)).Append(err == null ? "|Y|" : "|N|").Append(jobs).Append('|').Append(Store.SafeField(err ?? "编译成功")).Append('&');
            }
            return Reply.Ok(b.ToString());
        }

        /// <summary>svrid|appid|flowid|uniqueid| → 0| (1| while the flow runs: the work area takes it when reloaded); a flow that compiles is archived.</summary>
        [Tx(2612)]
        private static Reply Publish(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            int jobs;
            string err = f == null ? "容器不存在" : FlowTx.Check(s, f, out jobs);
            if (err != null) return Reply.Fail("发布失败，" + err);
            List<KeyValuePair<string, Flow>> list;
            if (!s.Archives.TryGetValue(f.Id, out list)) s.Archives[f.Id] = list = new List<KeyValuePair<string, Flow>>();
            string name = DateTime.Now.ToString("yyyyMMddHHmmss");
            list.RemoveAll(a => a.Key == name);
            list.Insert(0, new KeyValuePair<string, Flow>(name, Copy(f)));
            return Reply.Ok(RunStore.Active(s.Runs.Run(f)) ? "1|" : "0|", "发布成功！");
        }

        /// <summary>flowid| → n|{archive|&amp;}*, newest first.</summary>
        [Tx(1581)]
        private static Reply ArchiveList(Store s, Request r)
        {
            List<KeyValuePair<string, Flow>> list;
            if (!s.Archives.TryGetValue(r.Int(1), out list)) list = new List<KeyValuePair<string, Flow>>();
            return Reply.Ok(list.Count + "|" + string.Concat(list.Select(a => a.Key + "|&")), "查询成功");
        }

        /// <summary>svrid|appid|flowid|archive|uniqueid| → the flow as checked out: the archived version replaces the one held.</summary>
        [Tx(2613)]
        private static Reply LoadArchive(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            List<KeyValuePair<string, Flow>> list;
            string err = Locked(s, f, r.User);
            if (err != null) return Reply.Fail(err);
            Flow a = s.Archives.TryGetValue(f.Id, out list) ? list.Where(x => x.Key == r[4]).Select(x => x.Value).FirstOrDefault() : null;
            if (a == null) return Reply.Fail("未找到容器归档" + r[4]);
            Flow back = Copy(a);
            s.Flows[s.Flows.IndexOf(f)] = back;
            return Reply.Ok(FlowInfo(back), "装载归档成功");
        }

        /// <summary>svrid|appid|uniqueid|records|{flowid|&amp;}* → n|{flowname|Y/N|desc|&amp;}* then the flows checked out.</summary>
        [Tx(2740)]
        private static Reply CheckOut(Store s, Request r)
        {
            var ids = Ids(r, 4);
            StringBuilder b = new StringBuilder().Append(ids.Count).Append('|'), info = new StringBuilder();
            foreach (int id in ids)
            {
                Flow f = s.FindFlow(r.Int(1), r.Int(2), id);
                string by;
                string err = f == null ? "容器不存在" : s.CheckedOut.TryGetValue(id, out by) && by != r.User ? "已被" + by + "签出" : null;
                b.Append(Store.SafeField(f == null ? id.ToString() : f.Name)).Append(err == null ? "|Y|签出成功|&" : "|N|" + Store.SafeField(err) + "|&");
                if (err != null) continue;
                s.CheckedOut[id] = r.User;
                info.Append(FlowInfo(f));
            }
            return Reply.Ok(b.Append(info).ToString(), "签出成功");
        }

        /// <summary>svrid|appid|uniqueid|records|{flowid|&amp;}* → n|{flowname|Y|desc|&amp;}*; nothing is checked in when one of them is another user's.</summary>
        [Tx(2741)]
        private static Reply CheckIn(Store s, Request r)
        {
            var flows = Ids(r, 4).Select(id => s.FindFlow(r.Int(1), r.Int(2), id)).ToList();
            string by = null;
            Flow other = flows.FirstOrDefault(f => f == null || s.CheckedOut.TryGetValue(f.Id, out by) && by != r.User);
            if (flows.Contains(null)) return Reply.Fail("未找到要签入的容器");
            if (other != null) return Reply.Fail("容器" + other.Name + "已被" + by + "签出，不能签入");
            flows.ForEach(f => s.CheckedOut.Remove(f.Id));
            return Reply.Ok(flows.Count + "|" + string.Concat(flows.Select(f => Store.SafeField(f.Name) + "|Y|签入成功|&")), "签入成功");
        }

        /// <summary>svrid|appid|flowid|jobname|uniqueid|name=value,...| → flowid|flowname|jobid|jobname|progname|para|exppara|agent|:
        /// the job is recorded as running in RunStore (the stand-in runs nothing: its next step ends the job, 3206 breaks it).</summary>
        [Tx(3901)]
        private static Reply RunJob(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            FlowRun fr = f == null ? null : s.Runs.Run(f);
            Job j = fr == null ? null : fr.Find(r[4]);
            if (j == null || !j.IsJob) return Reply.Fail("未找到作业" + r[4]);
            if (j.State == RunStore.Running) return Reply.Fail("作业" + j.Name + "正在运行");
            var given = r[6].Split(',').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).GroupBy(p => p[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1]);
            Func<string, string> x = t => { string v; return Store.SafeField(s.Runs.Expand(fr, Regex.Replace(j.Attr(t), @"\$\((\w+)\)", m => given.TryGetValue(m.Groups[1].Value, out v) ? v : m.Value))); };
            XElement node = s.Nodes.FirstOrDefault(n => n.Elements("def-app").Elements("app").Any(a => (string)a.Element("name") == f.App)), rela = node == null ? null : s.Rela(node);
            j.Agent = j.Attr("agentid").Length > 0 ? x("agentid") : rela == null ? "" : (string)rela.Parent.Elements("magt-node").Elements("name").FirstOrDefault() ?? (string)node.Element("name");
            j.Start = DateTime.Now;
            j.End = default(DateTime);
            j.State = RunStore.Running;
            j.ReNum++;
            j.Msg = "手工运行";
            j.Rec = null;
            s.Runs.Touch(fr, j);
            s.Runs.Log(fr, r.User, "作业" + j.Name + "手工运行, 代理" + j.Agent + (r[6].Length > 0 ? ", 参数" + r[6] : ""));
            return Reply.Ok(string.Join("|", f.Id, Store.SafeField(f.Name), j.Index, Store.SafeField(j.Name), x("progname"), x("para"), x("exppara"), j.Agent) + "|", "作业已启动");
        }

        /// <summary>The job of fields svrid|appid|flowid|jobid|, or by its name when given.</summary>
        private static Job JobOf(Store s, Request r, string name)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            FlowRun fr = f == null ? null : s.Runs.Run(f);
            return fr == null ? null : name.Length > 0 ? fr.Find(name) : fr.Nodes.FirstOrDefault(j => j.Index == r.Int(4));
        }

        /// <summary>svrid|appid|flowid|jobid| → state|result|msg|; jrsINIT while the job has no final state yet.</summary>
        [Tx(3902)]
        private static Reply JobState(Store s, Request r)
        {
            Job j = JobOf(s, r, "");
            if (j == null) return Reply.Fail("未找到作业");
            int st = j.State == RunStore.Running ? RunStore.Init : j.State;
            return Reply.Ok(st + "|" + (st == RunStore.Init ? "" : j.Result.ToString()) + "|" + Store.SafeField(j.State == RunStore.Running ? "作业正在运行" : j.Msg) + "|");
        }

        private static string Started(DateTime t, string job, string agent, string prog)
        {
            return string.Format("[{0:yyyy-MM-dd HH:mm:ss}] 作业{1}开始运行, 代理{2}\n程序: {3}\n", t, job, agent, prog.Trim());
        }

        /// <summary>svrid|appid|flowid|jobid|dataflag|bizdate|jobname| → the job's log: its runs (of bizdate, yyyyMMdd, when given) as text.</summary>
        [Tx(1122)]
        private static Reply JobLog(Store s, Request r)
        {
            Job j = JobOf(s, r, r[7]);
            if (j == null) return Reply.Fail("未找到作业" + r[7]);
            DateTime b = RunStore.ParseDate(r[6], false), e = RunStore.ParseDate(r[6], true);
            var log = s.Runs.Recs.Where(x => x.FlowId == r.Int(3) && x.Job == j.Name && x.Begin >= b && x.Begin <= e).Select(x => Started(x.Begin, x.Job, x.Agent, x.Prog)
                + (x.End == default(DateTime) ? "作业正在运行\n" : string.Format("[{0:yyyy-MM-dd HH:mm:ss}] 作业结束, 状态{1}: {2}\n", x.End, (EJobRunState)x.State, x.Msg))).ToList();
            if (j.State == RunStore.Running && j.Rec == null && j.Start >= b && j.Start <= e) log.Add(Started(j.Start, j.Name, j.Agent, j.Attr("progname") + " " + j.Attr("para")) + "作业正在运行(手工运行)\n");
            return Reply.Ok(log.Count == 0 ? "作业" + j.Name + "尚未运行" : string.Concat(log));
        }
    }
}
