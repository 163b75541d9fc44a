// Scheduling-server stand-in: what it records of runs. It runs no job: a started flow's jobs are moved on by its own timer,
// one step per tick (a job started on one step ends on the next), and by the Monitor's control requests; each change is
// recorded with its time, and history, logs and statistics are computed from these records.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using ZalteVex;

namespace CIRServer
{
    public partial class Store
    {
        private RunStore runs;

        /// <summary>The run records, made on first use; the server disposes them (and their timer) when it stops.</summary>
        public RunStore Runs { get { return runs ?? (runs = new RunStore(this)); } }
    }

    /// <summary>A node of a flow as the Monitor numbers them (its MoniNodes): group, include or job, with its run state.</summary>
    public class Job
    {
        public string Name, Type, Module, Msg = "", Agent = "";
        public XElement Xml;
        public Job Parent;
        public readonly List<Job> Kids = new List<Job>();
        public int Index, State = RunStore.Init, LastState = RunStore.Init, Result, OkNum, ReNum, Enable = 1, Priority = 10, LastCost;
        public bool Lock, PeriodEnb = true;
        public DateTime Start, End;
        public long Ver;
        public Rec Rec;

        public bool Leaf { get { return Type != "serial" && Type != "parallel" && Type != "include"; } }
        public bool IsJob { get { return FlowTx.IsJob(Xml); } }
        public string Attr(string e) { return Store.SafeField((string)Xml.Element(e)); }

        /// <summary>cycle and cyclecount name the same setting; the later one counts.</summary>
        public string Cycle { get { return Store.SafeField((string)Xml.Elements().LastOrDefault(e => e.Name == "cycle" || e.Name == "cyclecount")); } }
    }

    /// <summary>One run of a job, or of a flow (Job empty; Result bit 1: a job failed, bit 2: it was paused).</summary>
    public class Rec
    {
        public string App, Flow, Module, Job = "", Desc, Agent, Prog, Msg = "";
        public int FlowId, State, Result;
        public DateTime Begin, End;

        public int Cost { get { return (int)((End == default(DateTime) ? DateTime.Now : End) - Begin).TotalSeconds; } }
    }

    public class Evt
    {
        public DateTime Time;
        public int FlowId;
        public string User, Text;
    }

    public class Msg
    {
        public int No, Type, Id;
        public string App, Flow, Job, Info;
        public DateTime Time;
        public readonly HashSet<string> ReadBy = new HashSet<string>();
    }

    public class FlowRun
    {
        public Flow Flow;
        public string Sig, Batch = "";
        public Job Root;
        public readonly List<Job> Nodes = new List<Job>();
        public readonly Dictionary<string, string> Paras = new Dictionary<string, string>();
        public int State, Mode, MaxJob, LogDays;
        public long Ver;
        public Rec Rec;

        public Job Find(string name) { return Nodes.FirstOrDefault(j => j.Name == name); }
        public IEnumerable<Job> Running { get { return Nodes.Where(j => j.Leaf && j.State == RunStore.Running); } }
    }

    public class RunStore : IDisposable
    {
        public const int Init = 1, Running = 10, BrkErr = 25, Success = 40, Disabled = 43, ForceOk = 44, BrkCycle = 45;
        public const int FInit = 0, FPause = 1, FRun = 2, FQuit = 6, FEnd = 7, FQuitting = 8, FLock = 9;
        private static readonly string[] SysTypes = { "serial", "parallel", "begin", "end", "flow", "include", "monitcc", "recvevent", "sendevent", "selfmsg", "ftpget", "ftpput", "modivarv", "filewatch", "donejob", "nulljob" };

        private readonly Store s;
        private readonly Timer timer;
        private readonly Dictionary<int, FlowRun> runs = new Dictionary<int, FlowRun>();
        public readonly List<Rec> Recs = new List<Rec>();
        public readonly List<Evt> Evts = new List<Evt>();
        public readonly List<Msg> Msgs = new List<Msg>();
        /// <summary>Session → the change number last sent (1202 "ADD") and the message count last told (1331).</summary>
        public readonly Dictionary<string, long> Seen = new Dictionary<string, long>();
        /// <summary>Business (flow name) → its key jobs as flow|job, and its description when renamed.</summary>
        public readonly Dictionary<string, List<string>> Points = new Dictionary<string, List<string>>();
        public readonly Dictionary<string, string> BussDesc = new Dictionary<string, string>();
        public long Ver;

        public RunStore(Store s)
        {
            this.s = s;
            timer = new Timer(o => Step(), null, 5000, 5000);
        }

        /// <summary>Milliseconds between steps (Timeout.Infinite: only Step() moves runs on).</summary>
        public int Period { set { timer.Change(value, value); } }

        public void Dispose() { timer.Dispose(); }

        public static bool Ok(Job j) { return j.State >= 40 && j.State <= 46; }
        public static bool Err(Job j) { return j.State == 20 || j.State == BrkErr || j.State == 29; }
        public static bool Active(FlowRun fr) { return fr.State != FInit && fr.State != FQuit && fr.State != FEnd && fr.State != FLock; }
        public static string Stamp(DateTime d) { return d == default(DateTime) ? "" : d.ToString("yyyyMMddHHmmss"); }

        /// <summary>yyyyMMdd[HHmmss]; a bare date as an upper bound means the whole day; empty means no bound.</summary>
        public static DateTime ParseDate(string v, bool upper)
        {
            DateTime d;
            if (DateTime.TryParseExact(v, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParseExact(v, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d)) return upper ? d.AddDays(1).AddSeconds(-1) : d;
            return upper ? DateTime.MaxValue : DateTime.MinValue;
        }

        public XElement NodeOf(Flow f) { return s.Nodes.FirstOrDefault(n => n.Elements("def-app").Elements("app").Any(a => (string)a.Element("name") == f.App)); }

        public IEnumerable<FlowRun> All { get { return s.Flows.Select(Run).ToList(); } }

        public IEnumerable<FlowRun> OfNode(int svrid)
        {
            var apps = s.Apps(svrid).Select(a => (string)a.Element("name")).ToList();
            return s.Flows.Where(f => apps.Contains(f.App)).Select(Run).ToList();
        }

        public FlowRun ById(int flowid)
        {
            Flow f = s.Flows.FirstOrDefault(x => x.Id == flowid);
            return f == null ? null : Run(f);
        }

        /// <summary>The flow's run; built anew from its definition when that changed and the flow is not running.</summary>
        public FlowRun Run(Flow f)
        {
            FlowRun fr;
            string sig = f.Xml + string.Concat(f.Modules.Select(m => m.Key + m.Value));
            if (runs.TryGetValue(f.Id, out fr) && (fr.Sig == sig || Active(fr))) return fr;
            return runs[f.Id] = Build(f, sig);
        }

        /// <summary>Numbers the nodes as the Monitor's compile does: modules not included by another (in definition order), each
        /// followed by the modules it includes; in a module its serial, parallel and job-type elements in document order.</summary>
        private FlowRun Build(Flow f, string sig)
        {
            var types = new HashSet<string>(SysTypes.Concat(s.Ctl.Root.Elements("def-jobtype").Elements("jobtype").Select(t => (string)t.Element("typename"))));
            var roots = new Dictionary<string, Job>();
            foreach (var m in f.Modules)
                try
                {
                    XElement x = XElement.Parse(m.Value);
                    if (x.Name == "serial" && !roots.ContainsKey(m.Key)) roots[m.Key] = Node(x, m.Key, null, types);
                }
                catch (System.Xml.XmlException) { }
            var mods = f.ModuleNames.Where(roots.ContainsKey).ToList();
            var by = new Dictionary<string, string>();
            foreach (string m in mods)
                foreach (Job inc in Own(roots[m]).Where(j => j.Type == "include" && j.Name != m && roots.ContainsKey(j.Name) && !by.ContainsKey(j.Name)).ToList())
                {
                    by[inc.Name] = m;
                    inc.Kids.Add(roots[inc.Name]);
                    roots[inc.Name].Parent = inc;
                }
            FlowRun fr = new FlowRun { Flow = f, Sig = sig, MaxJob = Int(f.Xml, "maxjob", 5), LogDays = Int(f.Xml, "logsavedays", 30) };
            Action<string> add = null;
            add = m => { fr.Nodes.AddRange(Own(roots[m])); mods.Where(c => by.ContainsKey(c) && by[c] == m).ToList().ForEach(add); };
            mods.Where(m => !by.ContainsKey(m)).ToList().ForEach(add);
            for (int i = 0; i < fr.Nodes.Count; i++) fr.Nodes[i].Index = i + 1;
            roots.TryGetValue((string)f.Xml.Element("startmodule") ?? "", out fr.Root);
            EFlowState st;
            fr.State = Enum.TryParse((string)f.Xml.Element("flowstate"), out st) && st == EFlowState.fstLock ? FLock : FInit;
            Paras(fr);
            Touch(fr, fr.Nodes.ToArray());
            return fr;
        }

        private static void Paras(FlowRun fr)
        {
            foreach (XElement p in fr.Flow.Xml.Elements("def-para").Elements("para")) fr.Paras[(string)p.Element("name") ?? ""] = (string)p.Element("value") ?? "";
        }

        private static int Int(XElement x, string e, int dflt)
        {
            int v;
            return int.TryParse((string)x.Element(e), out v) ? v : dflt;
        }

        private static Job Node(XElement e, string mod, Job parent, HashSet<string> types)
        {
            Job j = new Job { Name = ((string)e.Element("name") ?? "").Trim(), Type = e.Name.LocalName, Module = mod, Xml = e, Parent = parent, Priority = Int(e, "priority", 10) };
            if (j.Type == "serial" || j.Type == "parallel")
                j.Kids.AddRange(e.Elements().Where(c => types.Contains(c.Name.LocalName)).Select(c => Node(c, mod, j, types)));
            return j;
        }

        /// <summary>A module's own nodes, not those of the modules it includes.</summary>
        private static IEnumerable<Job> Own(Job n)
        {
            return new[] { n }.Concat(n.Type == "include" ? Enumerable.Empty<Job>() : n.Kids.SelectMany(Own));
        }

        public void Touch(FlowRun fr, params Job[] jobs)
        {
            fr.Ver = ++Ver;
            foreach (Job j in jobs) j.Ver = Ver;
        }

        public void Log(FlowRun fr, string user, string text)
        {
            Evts.Add(new Evt { Time = DateTime.Now, FlowId = fr.Flow.Id, User = user ?? "", Text = text });
        }

        /// <summary>A message of a type the server defines (messages.xml), e.g. 101 failed job, 431 entry flow ended.</summary>
        private void Message(int id, FlowRun fr, Job j, string info)
        {
            XElement t = s.Msgs.Root.Elements("types").Elements("msg").FirstOrDefault(m => (int)m.Attribute("id") == id);
            if (t != null)
                Msgs.Add(new Msg { No = Msgs.Count + 1, Type = (int)t.Attribute("type"), Id = id, App = fr.Flow.App, Flow = fr.Flow.Name, Job = j == null ? "" : j.Name, Info = info, Time = DateTime.Now });
        }

        /// <summary>$(name) replaced by the flow's run parameter, else the project's, else the node's.</summary>
        public string Expand(FlowRun fr, string text)
        {
            XElement node = NodeOf(fr.Flow);
            var paras = new Dictionary<string, string>();
            if (node != null)
                foreach (XElement p in node.Elements("def-para").Elements("para").Concat(node.Elements("def-app").Elements("app")
                    .Where(a => (string)a.Element("name") == fr.Flow.App).Elements("def-para").Elements("para")))
                    paras[(string)p.Element("name") ?? ""] = (string)p.Element("value");
            return Regex.Replace(text ?? "", @"\$\((\w+)\)", m => { string v; return fr.Paras.TryGetValue(m.Groups[1].Value, out v) || paras.TryGetValue(m.Groups[1].Value, out v) ? v : m.Value; });
        }

        /// <summary>The job's agent, else the first main agent under the flow's server node, else the server node.</summary>
        private string Agent(FlowRun fr, Job j)
        {
            if (j.Attr("agentid").Length > 0) return Expand(fr, j.Attr("agentid"));
            XElement node = NodeOf(fr.Flow), rela = node == null ? null : s.Rela(node);
            return rela == null ? "" : (string)rela.Parent.Elements("magt-node").Elements("name").FirstOrDefault() ?? (string)node.Element("name");
        }

        public int AvgCost(FlowRun fr, string job)
        {
            var done = Recs.Where(r => r.FlowId == fr.Flow.Id && r.Job == job && r.End != default(DateTime)).ToList();
            return done.Count == 0 ? 0 : (int)done.Average(r => r.Cost);
        }

        public void Set(FlowRun fr, Job j, int state, string msg)
        {
            j.State = state;
            j.Msg = msg;
            Touch(fr, j);
        }

        /// <summary>A job ends in state (or is set to it without having run); a failed one gives a message.</summary>
        public void Finish(FlowRun fr, Job j, int state, string msg, string user = null)
        {
            bool ran = j.State == Running;
            j.End = DateTime.Now;
            if (!ran) j.Start = j.End;
            j.State = j.LastState = state;
            j.Result = Ok(j) ? 0 : 1;
            j.Msg = msg;
            j.LastCost = (int)(j.End - j.Start).TotalSeconds;
            if (Ok(j)) j.OkNum++;
            if (j.IsJob)
            {
                Rec r = ran && j.Rec != null ? j.Rec : NewRec(fr, j);
                r.State = state;
                r.Result = j.Result;
                r.End = j.End;
                r.Msg = msg;
            }
            j.Rec = null;
            Touch(fr, j);
            Log(fr, user, "作业" + j.Name + ": " + msg);
            if (Err(j))
            {
                if (fr.Rec != null) fr.Rec.Result |= 1;
                Message(101, fr, j, "作业" + j.Name + "运行失败: " + msg);
            }
        }

        private Rec NewRec(FlowRun fr, Job j)
        {
            Rec r = new Rec { App = fr.Flow.App, Flow = fr.Flow.Name, FlowId = fr.Flow.Id, Module = j.Module, Job = j.Name, Desc = j.Attr("jobdesc"), Agent = j.Agent, Begin = j.Start, State = j.State,
                Prog = Expand(fr, (string)j.Xml.Element("progname") + " " + (string)j.Xml.Element("para")).Trim() };
            Recs.Add(r);
            return r;
        }

        /// <summary>One tick: running jobs end well, groups take their members' state, a running flow starts the jobs now due
        /// (by priority, up to its parallel limit), and a flow whose start module is done ends.</summary>
        public void Step()
        {
            lock (s)
                foreach (FlowRun fr in runs.Values.ToList())
                {
                    foreach (Job j in fr.Running.ToList()) Finish(fr, j, Success, "运行成功");
                    Sum(fr, fr.Root);
                    if (fr.State == FRun)
                    {
                        var due = new List<Job>();
                        Due(fr, fr.Root, due);
                        foreach (Job j in due.OrderBy(j => j.Priority).ThenBy(j => j.Index).Take(Math.Max(0, fr.MaxJob - fr.Running.Count())).ToList())
                        {
                            j.Start = DateTime.Now;
                            j.End = default(DateTime);
                            j.State = Running;
                            j.ReNum++;
                            j.Msg = "正在运行";
                            j.Agent = Agent(fr, j);
                            if (j.IsJob) j.Rec = NewRec(fr, j);
                            Touch(fr, j);
                            Log(fr, null, "作业" + j.Name + "开始运行, 代理" + j.Agent);
                        }
                    }
                    Sum(fr, fr.Root);
                    if (fr.State == FRun && fr.Root != null && Ok(fr.Root)) End(fr, FEnd, "容器运行结束", null);
                    else if (fr.State == FQuitting && !fr.Running.Any()) End(fr, FQuit, "容器已停止", null);
                }
        }

        /// <summary>Jobs due: the first unfinished member of a serial group, every member of a parallel one; a job waits while
        /// locked or after it failed; a disabled one is passed over.</summary>
        private void Due(FlowRun fr, Job n, List<Job> due)
        {
            if (n == null || Ok(n) || Err(n)) return;
            if (n.Type == "serial") Due(fr, n.Kids.FirstOrDefault(k => !Ok(k)), due);
            else if (!n.Leaf) n.Kids.ForEach(k => Due(fr, k, due));
            else if (n.State != Init) return;
            else if (n.Enable != 1) Set(fr, n, Disabled, "作业无效,未运行");
            else if (!n.Lock) due.Add(n);
        }

        private void Sum(FlowRun fr, Job n)
        {
            if (n == null || n.Leaf) return;
            n.Kids.ForEach(k => Sum(fr, k));
            int st = n.Kids.All(Ok) ? Success : n.Kids.Any(k => k.State != Init) ? Running : Init;
            if (st == n.State) return;
            if (st == Running) n.Start = DateTime.Now;
            if (st == Success) { n.End = DateTime.Now; n.LastState = st; n.OkNum++; }
            n.State = st;
            Touch(fr, n);
        }

        public void End(FlowRun fr, int state, string text, string user)
        {
            fr.State = state;
            if (fr.Rec != null) { fr.Rec.End = DateTime.Now; fr.Rec.State = state; fr.Rec = null; }
            foreach (Job j in fr.Nodes.Where(j => j.Enable == 2)) { j.Enable = 1; Touch(fr, j); }
            Touch(fr);
            Log(fr, user, text);
            if (state == FEnd) Message(431, fr, null, "容器" + fr.Flow.Name + "运行结束");
        }

        /// <summary>runmode, and parameters name=value,... over the flow's own for this run.</summary>
        public string Start(FlowRun fr, int mode, string paras, string user)
        {
            string name = "容器" + fr.Flow.Name;
            if (fr.Root == null) return name + "的起始模块不存在";
            if (fr.State == FLock) return name + "已经锁定,请解锁";
            if (fr.State == FPause) return name + "已经暂停，请恢复";
            if (Active(fr)) return name + "已经启动";
            if (fr.Running.Any()) return name + "有作业正在运行";
            Paras(fr);
            foreach (string[] p in (paras ?? "").Split(',').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2 && fr.Paras.ContainsKey(p[0].Trim())))
                fr.Paras[p[0].Trim()] = p[1];
            foreach (Job j in fr.Nodes) { j.State = Init; j.Msg = ""; j.Rec = null; }
            fr.State = FRun;
            fr.Mode = mode;
            fr.Batch = Expand(fr, (string)fr.Flow.Xml.Element("ctlbatch"));
            Recs.Add(fr.Rec = new Rec { App = fr.Flow.App, Flow = fr.Flow.Name, FlowId = fr.Flow.Id, Desc = (string)fr.Flow.Xml.Element("desc"), Begin = DateTime.Now, State = FRun });
            Touch(fr, fr.Nodes.ToArray());
            Log(fr, user, name + "启动, 运行模式" + mode + ", 批次" + fr.Batch);
            return null;
        }

        /// <summary>stoptype 0: stops once its running jobs end; 1: breaks them too; 2: stops the flow, its jobs run to their end.</summary>
        public string Stop(FlowRun fr, int type, string user)
        {
            if (!Active(fr)) return "容器" + fr.Flow.Name + "未运行";
            if (type == 1) fr.Running.ToList().ForEach(j => Finish(fr, j, BrkErr, "作业被中断", user));
            if (type == 0 && fr.Running.Any())
            {
                fr.State = FQuitting;
                Touch(fr);
                Log(fr, user, "容器" + fr.Flow.Name + "正在停止");
            }
            else End(fr, FQuit, "容器" + fr.Flow.Name + "已停止", user);
            return null;
        }

        public string Pause(FlowRun fr, bool on, string user)
        {
            string name = "容器" + fr.Flow.Name;
            if (on && fr.State != FRun) return name + (fr.State == FPause ? "已经暂停" : "未运行");
            if (!on && fr.State != FPause) return name + "不处于暂停状态，无法执行恢复操作";
            fr.State = on ? FPause : FRun;
            if (on && fr.Rec != null) fr.Rec.Result |= 2;
            Touch(fr);
            Log(fr, user, name + (on ? "暂停" : "恢复运行"));
            return null;
        }

        public string Reset(FlowRun fr, string user)
        {
            if (fr.Running.Any()) return "容器" + fr.Flow.Name + "有作业正在运行,不能重置";
            if (fr.Rec != null) End(fr, FQuit, "容器" + fr.Flow.Name + "已停止", user);
            fr.State = FInit;
            foreach (Job j in fr.Nodes) { j.State = Init; j.Msg = ""; }
            Touch(fr, fr.Nodes.ToArray());
            Log(fr, user, "容器" + fr.Flow.Name + "重置");
            return null;
        }

        /// <summary>The job runs again; with its followers (the later members of each serial group around it) when follow.</summary>
        public string Rerun(FlowRun fr, Job j, bool follow, string user)
        {
            if (fr.State != FRun && fr.State != FPause) return "其容器" + fr.Flow.Name + "未运行,不能重做该作业";
            if (!j.Leaf || j.Type == "include") return "组节点" + j.Name + "不能重做";
            if (j.State == Running) return "作业" + j.Name + "正在运行";
            var again = new List<Job> { j };
            for (Job n = j; follow && n.Parent != null; n = n.Parent)
                if (n.Parent.Type == "serial") again.AddRange(n.Parent.Kids.Skip(n.Parent.Kids.IndexOf(n) + 1).SelectMany(Tree));
            again.ForEach(x => Set(fr, x, Init, "等待重做"));
            Log(fr, user, "作业" + j.Name + (follow ? "及后续作业" : "") + "重做");
            return null;
        }

        private static IEnumerable<Job> Tree(Job n) { return new[] { n }.Concat(n.Kids.SelectMany(Tree)); }
    }
}
