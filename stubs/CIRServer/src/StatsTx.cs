// Scheduling-server stand-in: what the Monitor queries of the run records — node topology and resources (1109, 1330),
// resource search (1190), dispatching log (1123), messages (1331, 3001), job history and logs (1501, 1502), operate log
// (1511), schedule distribution (1611), top cost (1612), abnormal jobs (1621), time windows (1630-1632, 3010, 3011), job
// sequence (1639), day report (1640); and the refused "apply advanced" of an unregistered server (8045).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FensaNia;
using ZalteVex;

namespace CIRServer
{
    public static class StatsTx
    {
        private static readonly string[] Kinds = { "em-node", "srv-node", "magt-node", "sagt-node" };
        private static readonly Regex StateCodes = new Regex(@"^(?:(-100|-90|-10|-[1-9]|4[0-6]|29|25|20|11|10|[125]),?)*$");

        private static string SafeField(string s) { return Store.SafeField(s); }
        private static string Stamp(DateTime d) { return RunStore.Stamp(d); }
        /// <summary>On the wire "0" is yes.</summary>
        private static string ZeroIfTrue(bool b) { return b ? "0" : "1"; }

        private static string IdOf(Store s, XElement name)
        {
            XElement n = name == null ? null : s.NodeByName(name.Value);
            return n == null ? "0" : (string)n.Element("id");
        }

        /// <summary>→ n|width|height|{no|type|name|parent|children|x|y&amp;}* C1 m|{x1|y1|x2|y2&amp;}*: the node tree laid out by levels.</summary>
        [Tx(1109)]
        private static Reply Topology(Store s, Request r)
        {
            var nodes = new List<string>();
            var lines = new List<string>();
            var pts = s.Ctl.Root.Elements("def-noderela").Elements().Select(e => Place(s, e, 0, "", nodes, lines, new int[1])).ToList();
            return Reply.Ok(nodes.Count + "|" + pts.Select(p => p[2]).DefaultIfEmpty().Max() + "|" + pts.Select(p => p[3]).DefaultIfEmpty().Max() + "|"
                + string.Concat(nodes.Select(n => n + "&")) + Store.C1 + lines.Count + "|" + string.Concat(lines.Select(l => l + "&")));
        }

        /// <summary>Places a node below its parent and above the middle of its children (leaves side by side);
        /// returns x, y and the widest x and deepest y beneath.</summary>
        private static int[] Place(Store s, XElement rela, int depth, string parent, List<string> nodes, List<string> lines, int[] col)
        {
            string id = IdOf(s, rela.Element("name"));
            int at = nodes.Count;
            nodes.Add(null);
            var kids = rela.Elements().Where(e => e.Name != "name").ToList();
            var pts = kids.Select(k => Place(s, k, depth + 1, id, nodes, lines, col)).ToList();
            int[] p = { pts.Count == 0 ? 160 * col[0]++ : (int)pts.Average(q => q[0]), 100 * depth, 0, 0 };
            p[2] = pts.Select(q => q[2]).Concat(new[] { p[0] }).Max();
            p[3] = pts.Select(q => q[3]).Concat(new[] { p[1] }).Max();
            pts.ForEach(q => lines.Add(p[0] + "|" + p[1] + "|" + q[0] + "|" + q[1] + "|"));
            nodes[at] = string.Join("|", id, Array.IndexOf(Kinds, rela.Name.LocalName) + 1, SafeField((string)rela.Element("name")), parent,
                string.Join(",", kids.Select(k => IdOf(s, k.Element("name")))), p[0], p[1]);
            return p;
        }

        private static int VirRes(Store s, Job j)
        {
            int v;
            XElement type = s.Ctl.Root.Elements("def-jobtype").Elements("jobtype").FirstOrDefault(t => (string)t.Element("typename") == j.Type);
            return int.TryParse(j.Attr("virresource"), out v) || type != null && int.TryParse((string)type.Element("defaultvirres"), out v) ? v : 0;
        }

        /// <summary>agentid| (a node name, empty for all) → n|||{id|type|name|ip|port|maxrun|running|maxvirres|freevirres|cpu|mem|disk|
        /// parent|child|state|desc|statedesc&amp;}*; running counts the jobs it runs now. It measures no host: cpu, mem and disk are 0.</summary>
        [Tx(1330)]
        private static Reply Resources(Store s, Request r)
        {
            var running = s.Runs.All.SelectMany(fr => fr.Running).ToList();
            var nodes = s.Nodes.Where(n => r[1].Length == 0 || (string)n.Element("name") == r[1]).ToList();
            return Reply.Ok(nodes.Count + "|||" + string.Concat(nodes.Select(n =>
            {
                XElement rela = s.Rela(n);
                string name = (string)n.Element("name");
                var mine = running.Where(j => j.Agent == name).ToList();
                int id = (int)n.Element("id"), st, max;
                s.States.TryGetValue(id, out st);
                int.TryParse((string)n.Element("maxvirresval"), out max);
                string[] f =
                {
                    id.ToString(), rela == null ? "0" : (Array.IndexOf(Kinds, rela.Parent.Name.LocalName) + 1).ToString(), name, (string)n.Element("ip"),
                    (string)n.Element("port"), (string)n.Element("runmaxnum"), mine.Count.ToString(), max.ToString(), (max - mine.Sum(j => VirRes(s, j))).ToString(),
                    "0", "0", "0", rela == null ? "0" : IdOf(s, rela.Parent.Parent.Element("name")),
                    rela == null ? "0" : IdOf(s, rela.Parent.Elements().Where(e => e.Name != "name").Elements("name").FirstOrDefault()),
                    st.ToString(), (string)n.Element("desc"), ((ECtlNodeState)st).GetDescription()
                };
                return string.Join("|", f.Select(SafeField)) + "&";
            })));
        }

        /// <summary>Field label, value pairs: the first value holding q makes a hit name|id|type|label:value|index1|index2|index3.</summary>
        private static void Hit(List<string> hits, string q, string name, object id, CIRObjectType type, string i1, string i2, string i3, params string[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
                if ((fields[i + 1] ?? "").IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    hits.Add(string.Join("|", SafeField(name), id, (int)type, SafeField(fields[i] + ":" + fields[i + 1]), SafeField(i1), SafeField(i2), SafeField(i3)) + "&");
                    return;
                }
        }

        /// <summary>text| → n|{name|id|type|match|index1|index2|index3&amp;}* of the nodes, projects, flows, modules and jobs whose
        /// name, description or program holds the text (index: project, flow, module or job).</summary>
        [Tx(1190)]
        private static Reply Search(Store s, Request r)
        {
            string q = r[1].Trim();
            var hits = new List<string>();
            foreach (XElement n in s.Nodes)
                Hit(hits, q, (string)n.Element("name"), (string)n.Element("id"), CIRObjectType.CtlNode, (string)n.Element("name"), "", "", "名称", (string)n.Element("name"), "描述", (string)n.Element("desc"));
            foreach (XElement a in s.AllApps)
                Hit(hits, q, (string)a.Element("name"), (string)a.Element("appid"), CIRObjectType.App, (string)a.Element("name"), "", "", "名称", (string)a.Element("name"), "描述", (string)a.Element("bz"));
            foreach (FlowRun fr in s.Runs.All)
            {
                Flow f = fr.Flow;
                Hit(hits, q, f.Name, f.Id, CIRObjectType.Tcc, f.App, f.Name, "", "名称", f.Name, "描述", (string)f.Xml.Element("desc"));
                var mods = f.Xml.Elements("def-module").Elements("module").ToList();
                for (int i = 0; i < mods.Count; i++)
                    Hit(hits, q, (string)mods[i].Element("name"), i + 1, CIRObjectType.Modul, f.App, f.Name, (string)mods[i].Element("name"), "名称", (string)mods[i].Element("name"), "描述", (string)mods[i].Element("desc"));
                foreach (Job j in fr.Nodes.Where(j => j.Leaf))
                    Hit(hits, q, j.Name, j.Index, CIRObjectType.Job, f.App, f.Name, j.Name, "名称", j.Name, "描述", j.Attr("jobdesc"), "程序", j.Attr("progname"));
            }
            return Reply.Ok(hits.Count + "|" + string.Concat(hits));
        }

        /// <summary>svrid|appid|flowid|dataflag|bizdate| → the flow's dispatching log (of bizdate, yyyyMMdd, when given) as text.</summary>
        [Tx(1123)]
        private static Reply DispatchLog(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            if (f == null) return Reply.Fail("容器不存在");
            DateTime b = RunStore.ParseDate(r[5], false), e = RunStore.ParseDate(r[5], true);
            return Reply.Ok(string.Concat(s.Runs.Evts.Where(x => x.FlowId == f.Id && x.Time >= b && x.Time <= e)
                .Select(x => string.Format("[{0:yyyy-MM-dd HH:mm:ss}]{1} {2}\n", x.Time, x.User.Length > 0 ? " " + x.User + ":" : "", x.Text))));
        }

        /// <summary>1|uniqueid|| → n|0|{msgno|type|msgid|flow|job|app|time|info&amp;}* newest first; 0|uniqueid| → the user's unread
        /// count|"0" when no message came since the session last asked.</summary>
        [Tx(1331)]
        private static Reply Messages(Store s, Request r)
        {
            RunStore rs = s.Runs;
            if (r[1] == "0")
            {
                long told;
                rs.Seen.TryGetValue("msg@" + r[2], out told);
                rs.Seen["msg@" + r[2]] = rs.Msgs.Count;
                return Reply.Ok(rs.Msgs.Count(m => !m.ReadBy.Contains(r.User)) + "|" + ZeroIfTrue(told == rs.Msgs.Count) + "|");
            }
            return Reply.Ok(rs.Msgs.Count + "|0|" + string.Concat(Enumerable.Reverse(rs.Msgs).Select(m =>
                string.Join("|", m.No, m.Type, m.Id, SafeField(m.Flow), SafeField(m.Job), SafeField(m.App), Stamp(m.Time), SafeField(m.Info)) + "&")));
        }

        /// <summary>{msgno|1|uniqueid|&amp;}*: the user has read these messages.</summary>
        [Tx(3001)]
        private static Reply Read(Store s, Request r)
        {
            foreach (string no in r.Body.Split('&').Select(x => x.Split('|')[0]).Where(x => x.Length > 0))
            {
                Msg m = s.Runs.Msgs.FirstOrDefault(x => x.No.ToString() == no);
                if (m == null) return Reply.Fail("消息" + no + "不存在");
                m.ReadBy.Add(r.User);
            }
            return Reply.Ok();
        }

        /// <summary>Job states of a filter: state codes, each group joined by ',' and the groups run together ("1040": 10 and 40).</summary>
        private static HashSet<int> States(string list)
        {
            Match m = StateCodes.Match(list);
            return list.Length == 0 || !m.Success ? null : new HashSet<int>(m.Groups[1].Captures.Cast<Capture>().Select(c => int.Parse(c.Value)));
        }

        private static IEnumerable<Rec> JobRecs(Store s, string from, string to, string flow)
        {
            DateTime b = RunStore.ParseDate(from, false), e = RunStore.ParseDate(to, true);
            return s.Runs.Recs.Where(x => x.Job.Length > 0 && x.Begin >= b && x.Begin <= e && (flow.Length == 0 || x.Flow == flow));
        }

        /// <summary>begin|end|tcc|job|agent|states| → n|{tcc|job|state|result|inqtime|begin|end|agent&amp;}* of the job runs begun then.</summary>
        [Tx(1501)]
        private static Reply History(Store s, Request r)
        {
            var states = States(r[6]);
            var recs = JobRecs(s, r[1], r[2], r[3]).Where(x => (r[4].Length == 0 || x.Job == r[4]) && (r[5].Length == 0 || x.Agent == r[5]) && (states == null || states.Contains(x.State))).ToList();
            return Reply.Ok(recs.Count + "|" + string.Concat(recs.Select(x => string.Join("|", SafeField(x.Flow), SafeField(x.Job), x.State, x.Result, Stamp(x.Begin), Stamp(x.Begin), Stamp(x.End), SafeField(x.Agent)) + "&")));
        }

        /// <summary>tcc|job|begindate|enddate| → {end C1 log text C2}* of the job's runs begun in those days.</summary>
        [Tx(1502)]
        private static Reply JobLog(Store s, Request r)
        {
            return Reply.Ok(string.Concat(JobRecs(s, r[3], r[4], r[1]).Where(x => x.Job == r[2]).Select(x => Stamp(x.End) + Store.C1
                + string.Format("[{0:yyyy-MM-dd HH:mm:ss}] 作业{1}开始运行, 代理{2}\n程序: {3}\n", x.Begin, x.Job, x.Agent, x.Prog)
                + (x.End == default(DateTime) ? "作业正在运行\n" : string.Format("[{0:yyyy-MM-dd HH:mm:ss}] 作业结束, 状态{1}: {2}, 耗时{3}秒\n", x.End, x.State, x.Msg, x.Cost))
                + Store.C2)));
        }

        /// <summary>lastdays| → n|{date|24 counts of job runs begun in each hour|&amp;}*, today first.</summary>
        [Tx(1611)]
        private static Reply Schedule(Store s, Request r)
        {
            int days = Math.Max(1, r.Int(1));
            var recs = s.Runs.Recs.Where(x => x.Job.Length > 0).ToList();
            return Reply.Ok(days + "|" + string.Concat(Enumerable.Range(0, days).Select(i => DateTime.Today.AddDays(-i)).Select(d => d.ToString("yyyyMMdd") + "|"
                + string.Concat(Enumerable.Range(0, 24).Select(h => recs.Count(x => x.Begin.Date == d && x.Begin.Hour == h) + "|")) + "&")));
        }

        /// <summary>begindate|enddate|tcc|minsecs|maxrecords| → n|matched|longest|{tcc|job|inqtime|begin|end|cost|state&amp;}*, longest first.</summary>
        [Tx(1612)]
        private static Reply TopCost(Store s, Request r)
        {
            var recs = JobRecs(s, r[1], r[2], r[3]).Where(x => x.End != default(DateTime) && x.Cost >= r.Int(4)).OrderByDescending(x => x.Cost).ToList();
            var top = recs.Take(r.Int(5) > 0 ? r.Int(5) : recs.Count).ToList();
            return Reply.Ok(top.Count + "|" + recs.Count + "|" + recs.Select(x => x.Cost).DefaultIfEmpty().Max() + "|"
                + string.Concat(top.Select(x => string.Join("|", SafeField(x.Flow), SafeField(x.Job), Stamp(x.Begin), Stamp(x.Begin), Stamp(x.End), x.Cost, x.State) + "&")));
        }

        /// <summary>Businesses: the flows that are not sub-flows, named after them.</summary>
        private static FlowRun Business(Store s, string name)
        {
            return s.Runs.All.FirstOrDefault(fr => fr.Flow.Name == name && (string)fr.Flow.Xml.Element("issubflow") != "Y");
        }

        /// <summary>The business's key jobs as flow|job: those saved (3010), else its first begin and its start module's last node.</summary>
        private static List<string> PointsOf(Store s, FlowRun fr)
        {
            List<string> p;
            if (s.Runs.Points.TryGetValue(fr.Flow.Name, out p)) return p;
            return new[] { fr.Nodes.FirstOrDefault(j => j.Type == "begin"), fr.Root == null ? null : fr.Root.Kids.LastOrDefault() }
                .Where(j => j != null).Select(j => fr.Flow.Name + "|" + j.Name).ToList();
        }

        /// <summary>bussname| → n|{tcc|job|isdef ("1": a key job)|point type&amp;}* of the business's jobs.</summary>
        [Tx(1630)]
        private static Reply BussPoints(Store s, Request r)
        {
            FlowRun fr = Business(s, r[1]);
            if (fr == null) return Reply.Fail("业务" + r[1] + "不存在");
            var pts = PointsOf(s, fr);
            var jobs = fr.Nodes.Where(j => j.Leaf).ToList();
            return Reply.Ok(jobs.Count + "|" + string.Concat(jobs.Select(j => SafeField(fr.Flow.Name) + "|" + SafeField(j.Name) + "|" + (pts.Contains(fr.Flow.Name + "|" + j.Name) ? "1|" : "0|")
                + (j.Type == "begin" ? EBussPointType.M_Anly_BEFlag_Begin : EBussPointType.M_Anly_BEFlag_End) + "&")));
        }

        /// <summary>bussname|n|{tcc|job|&amp;}*: the business's key jobs.</summary>
        [Tx(3010)]
        private static Reply SavePoints(Store s, Request r)
        {
            if (Business(s, r[1]) == null) return Reply.Fail("业务" + r[1] + "不存在");
            var pts = r.After(2).Split('&').Select(x => x.Split('|')).Where(p => p.Length > 1 && p[0].Length > 0).Take(r.Int(2)).ToList();
            if (pts.Count == 0) return Reply.Fail("没有选定任何作业");
            string[] bad = pts.FirstOrDefault(p => s.Runs.All.All(fr => fr.Flow.Name != p[0] || fr.Find(p[1]) == null));
            if (bad != null) return Reply.Fail("作业" + bad[0] + "." + bad[1] + "不存在");
            s.Runs.Points[r[1]] = pts.Select(p => p[0] + "|" + p[1]).ToList();
            return Reply.Ok("", "设置成功");
        }

        /// <summary>bussname|newdesc|</summary>
        [Tx(3011)]
        private static Reply RenameBuss(Store s, Request r)
        {
            if (Business(s, r[1]) == null) return Reply.Fail("业务" + r[1] + "不存在");
            s.Runs.BussDesc[r[1]] = r[2];
            return Reply.Ok("", "设置成功");
        }

        /// <summary>isTotal| ("0": all businesses, else those running) → isTotal|n|{name|desc|begin|1|flow record}* split by C1; the
        /// record: flow||begin|end of its key jobs|expected cost|expected begin|state|haserr|hasquit|haspause|the last run's begin|cost|
        /// haserr|hasquit|haspause|end|current cost|jobs not run|running|error|failed|success|forced ok|invalid|warning|out of period.</summary>
        [Tx(1631)]
        private static Reply TimeWindow(Store s, Request r)
        {
            var buss = s.Runs.All.Where(fr => Business(s, fr.Flow.Name) == fr && (r[1] == "0" || RunStore.Active(fr))).ToList();
            return Reply.Ok(r[1] + "|" + buss.Count + "|" + string.Join(Store.C1, buss.Select(fr => Window(s, fr))));
        }

        private static string Window(Store s, FlowRun fr)
        {
            var runs = s.Runs.Recs.Where(x => x.FlowId == fr.Flow.Id && x.Job.Length == 0).ToList();
            Rec cur = fr.Rec ?? runs.LastOrDefault(), last = runs.LastOrDefault(x => x != cur && x.End != default(DateTime));
            var ended = runs.Where(x => x.State == RunStore.FEnd).ToList();
            var pts = PointsOf(s, fr).Where(p => p.StartsWith(fr.Flow.Name + "|")).Select(p => fr.Find(p.Substring(fr.Flow.Name.Length + 1))).Where(j => j != null).ToList();
            var started = pts.Where(j => j.State != RunStore.Init).ToList();
            var jobs = fr.Nodes.Where(j => j.IsJob).ToList();
            Func<int[], int> count = states => jobs.Count(j => states.Contains(j.State));
            string desc;
            if (!s.Runs.BussDesc.TryGetValue(fr.Flow.Name, out desc)) desc = (string)fr.Flow.Xml.Element("desc");
            object[] v =
            {
                SafeField(fr.Flow.Name), SafeField(desc), Stamp(cur == null ? default(DateTime) : cur.Begin), 1, SafeField(fr.Flow.Name), "", "",
                Stamp(started.Count == 0 ? default(DateTime) : started.Min(j => j.Start)), Stamp(pts.Count > 0 && pts.All(RunStore.Ok) ? pts.Max(j => j.End) : default(DateTime)),
                ended.Count == 0 ? 0 : (int)ended.Average(x => x.Cost), ended.Count == 0 ? "" : Stamp(DateTime.Today.AddSeconds(ended.Average(x => x.Begin.TimeOfDay.TotalSeconds))),
                fr.State, ZeroIfTrue(jobs.Any(RunStore.Err)), ZeroIfTrue(fr.State == RunStore.FQuit), ZeroIfTrue(fr.State == RunStore.FPause),
                Stamp(last == null ? default(DateTime) : last.Begin), last == null ? 0 : last.Cost, ZeroIfTrue(last != null && (last.Result & 1) != 0),
                ZeroIfTrue(last != null && last.State == RunStore.FQuit), ZeroIfTrue(last != null && (last.Result & 2) != 0), Stamp(last == null ? default(DateTime) : last.End),
                fr.Rec == null ? 0 : fr.Rec.Cost, jobs.Count(j => j.State < 10), count(new[] { 10, 11 }), count(new[] { 20, 25 }), count(new[] { 29 }),
                count(new[] { 40, 45, 46 }), count(new[] { 44 }), count(new[] { 43 }), count(new[] { 42 }), count(new[] { 41 })
            };
            return string.Join("|", v) + "|&";
        }

        /// <summary>date|tcc|minsecs| → n|{tcc|desc|state|issub| C2 runs: n|{begin|end|cost&amp;}* C2 jobs: m|{job|desc|k|{begin|end|cost|state&amp;}* C3}* C1}*
        /// of the flows run that day, with the job runs that took at least minsecs.</summary>
        [Tx(1639)]
        private static Reply Sequence(Store s, Request r)
        {
            DateTime day = RunStore.ParseDate(r[1], false).Date;
            var flows = s.Runs.All.Where(fr => r[2].Length == 0 || fr.Flow.Name == r[2])
                .Select(fr => new { fr, recs = s.Runs.Recs.Where(x => x.FlowId == fr.Flow.Id && x.Begin.Date == day).ToList() }).Where(x => x.recs.Count > 0).ToList();
            return Reply.Ok(flows.Count + "|" + string.Concat(flows.Select(x =>
            {
                var runs = x.recs.Where(y => y.Job.Length == 0).ToList();
                var jobs = x.recs.Where(y => y.Job.Length > 0 && y.Cost >= r.Int(3)).GroupBy(y => y.Job).ToList();
                return string.Join("|", SafeField(x.fr.Flow.Name), SafeField((string)x.fr.Flow.Xml.Element("desc")), x.fr.State, ZeroIfTrue((string)x.fr.Flow.Xml.Element("issubflow") == "Y")) + "|" + Store.C2
                    + runs.Count + "|" + string.Concat(runs.Select(y => Stamp(y.Begin) + "|" + Stamp(y.End) + "|" + y.Cost + "|&")) + Store.C2
                    + jobs.Count + "|" + string.Concat(jobs.Select(g => SafeField(g.Key) + "|" + SafeField(g.First().Desc) + "|" + g.Count() + "|"
                        + string.Concat(g.Select(y => Stamp(y.Begin) + "|" + Stamp(y.End) + "|" + y.Cost + "|" + y.State + "|&")) + Store.C3)) + Store.C1;
            })));
        }

        private static bool Failed(Rec x) { return x.State == 20 || x.State == RunStore.BrkErr || x.State == 29; }

        /// <summary>begindate|enddate|operuser| → n|{user|usertype|jym|jymdesc|info|app|flow||time&amp;}* of the users' operations on
        /// flows and jobs in those days, newest first. The records keep no transaction code or user type: jym is 0, the type empty.</summary>
        [Tx(1511)]
        private static Reply OperateLog(Store s, Request r)
        {
            DateTime b = RunStore.ParseDate(r[1], false), e = RunStore.ParseDate(r[2], true);
            var evts = s.Runs.Evts.Where(x => x.User.Length > 0 && x.Time >= b && x.Time <= e && (r[3].Length == 0 || x.User == r[3])).Reverse().ToList();
            return Reply.Ok(evts.Count + "|" + string.Concat(evts.Select(x =>
            {
                Flow f = s.Flows.FirstOrDefault(y => y.Id == x.FlowId);
                return string.Join("|", SafeField(x.User), "", 0, "", SafeField(x.Text), SafeField(f == null ? "" : f.App), SafeField(f == null ? "" : f.Name), "", Stamp(x.Time)) + "&";
            })));
        }

        /// <summary>begindate|enddate|tcc| → n|{tcc|job|errors&amp;}* of the job runs begun then that failed, most errors first.</summary>
        [Tx(1621)]
        private static Reply Exceptions(Store s, Request r)
        {
            var jobs = JobRecs(s, r[1], r[2], r[3]).Where(Failed).GroupBy(x => x.Flow + "|" + x.Job).OrderByDescending(g => g.Count()).ToList();
            return Reply.Ok(jobs.Count + "|" + string.Concat(jobs.Select(g => SafeField(g.First().Flow) + "|" + SafeField(g.First().Job) + "|" + g.Count() + "&")));
        }

        /// <summary>bussname|flowname|| → n|{flow||begin|end|average cost||state|haserr|hasquit|haspause|the run before: begin|cost|
        /// haserr|hasquit|haspause|business begin|cost&amp;}* of the flow's runs.</summary>
        [Tx(1632)]
        private static Reply WindowRuns(Store s, Request r)
        {
            Flow f = s.Flows.FirstOrDefault(x => x.Name == r[2]);
            if (f == null) return Reply.Fail("容器" + r[2] + "不存在");
            var runs = s.Runs.Recs.Where(x => x.FlowId == f.Id && x.Job.Length == 0).ToList();
            var ended = runs.Where(x => x.End != default(DateTime)).ToList();
            int avg = ended.Count == 0 ? 0 : (int)ended.Average(x => x.Cost);
            return Reply.Ok(runs.Count + "|" + string.Concat(runs.Select((x, i) =>
            {
                Rec p = i == 0 ? null : runs[i - 1];
                Func<Rec, string> flags = y => y == null ? "1|1|1" : ZeroIfTrue((y.Result & 1) != 0) + "|" + ZeroIfTrue(y.State == RunStore.FQuit) + "|" + ZeroIfTrue((y.Result & 2) != 0);
                return string.Join("|", SafeField(f.Name), "", "", Stamp(x.Begin), Stamp(x.End), avg, "", x.State, flags(x), Stamp(p == null ? default(DateTime) : p.Begin),
                    p == null ? 0 : p.Cost, flags(p), Stamp(x.Begin), x.Cost) + "&";
            })));
        }

        /// <summary>rpdate| → the day's report in four parts split by C1: user|name|date|first begin|last end|job runs|succeeded|flow
        /// runs|failed|handled by hand; n|{tcc|job|desc|time&amp;}* failed runs; n|{tcc|job|desc|failed|handled|run of the day|
        /// how (1 rerun, 2 forced ok, 100 not)|user|name&amp;}*; {flow|flow|runs|{job runs|% succeeded|begin|end|cost|failed&amp;}* C2}*.</summary>
        [Tx(1640)]
        private static Reply DayReport(Store s, Request r)
        {
            DateTime day = RunStore.ParseDate(r[1], false).Date;
            var recs = s.Runs.Recs.Where(x => x.Begin.Date == day).ToList();
            var jobs = recs.Where(x => x.Job.Length > 0).ToList();
            var flows = recs.Where(x => x.Job.Length == 0).ToList();
            var fails = jobs.Where(Failed).ToList();
            var deals = fails.Select(x => jobs.FirstOrDefault(y => y.FlowId == x.FlowId && y.Job == x.Job && y.Begin >= x.End && y != x)).ToList();
            var exps = fails.Select((x, i) =>
            {
                string job = "作业" + x.Job;
                Evt by = deals[i] == null ? null : s.Runs.Evts.FirstOrDefault(e => e.FlowId == x.FlowId && e.User.Length > 0 && e.Time >= x.End
                    && (e.Text == job + "重做" || e.Text == job + "及后续作业重做" || e.Text.StartsWith(job + ": ")));
                XElement u = by == null ? null : s.User(by.User);
                return string.Join("|", SafeField(x.Flow), SafeField(x.Job), SafeField(x.Desc), Stamp(x.End), Stamp(deals[i] == null ? default(DateTime) : deals[i].Begin),
                    jobs.Where(y => y.FlowId == x.FlowId && y.Job == x.Job).ToList().IndexOf(x) + 1,
                    (int)(deals[i] == null ? EExpJobUserDealType.M_DRPT_MANDELA_FLAG_NODO : deals[i].State == RunStore.ForceOk
                    ? EExpJobUserDealType.M_DRPT_MANDELA_FLAG_FORCEOK : EExpJobUserDealType.M_DRPT_MANDELA_FLAG_REDO),
                    SafeField(by == null ? "" : by.User), SafeField(u == null ? "" : (string)u.Element("userxm"))) + "&";
            });
            XElement me = s.User(r.User);
            string main = string.Join("|", SafeField(r.User), SafeField(me == null ? "" : (string)me.Element("userxm")), day.ToString("yyyyMMdd"),
                Stamp(recs.Count == 0 ? default(DateTime) : recs.Min(x => x.Begin)), Stamp(recs.Count == 0 ? default(DateTime) : recs.Max(x => x.End)),
                jobs.Count, jobs.Count(x => x.State >= 40 && x.State <= 46), flows.Count, fails.Count, deals.Count(x => x != null)) + "|";
            string errs = fails.Count + "|" + string.Concat(fails.Select(x => string.Join("|", SafeField(x.Flow), SafeField(x.Job), SafeField(x.Desc), Stamp(x.End)) + "&"));
            string tccs = string.Concat(flows.GroupBy(x => x.FlowId).Select(g => SafeField(g.First().Flow) + "|" + SafeField(g.First().Flow) + "|" + g.Count() + "|"
                + string.Concat(g.Select(x =>
                {
                    var mine = jobs.Where(y => y.FlowId == x.FlowId && y.Begin >= x.Begin && (x.End == default(DateTime) || y.Begin <= x.End)).ToList();
                    return mine.Count + "|" + (mine.Count == 0 ? 0 : 100 * mine.Count(y => y.State >= 40 && y.State <= 46) / mine.Count) + "|" + Stamp(x.Begin) + "|"
                        + Stamp(x.End) + "|" + x.Cost + "|" + mine.Count(Failed) + "&";
                })) + Store.C2));
            return Reply.Ok(main + Store.C1 + errs + Store.C1 + fails.Count + "|" + string.Concat(exps) + Store.C1 + tccs);
        }

        /// <summary>An unregistered server has no advanced licence to open.</summary>
        [Tx(8045)]
        private static Reply ApplyAdvanced(Store s, Request r)
        {
            return Reply.Fail("服务器未注册,不能开通高级功能");
        }
    }
}
