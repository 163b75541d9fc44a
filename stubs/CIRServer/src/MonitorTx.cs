// Scheduling-server stand-in: the Monitor's view of running flows — flow and job states (1202, 1209, 1121, 1157, 1601),
// flow reload (2602), flow control (3101, 3103, 3104, 3151, 3161, 3162, 3169) and job operations (3203-3206, 3208-3210,
// 3230, 3302, 3310), all on the run records of RunStore.
using System;
using System.Linq;
using System.Text;

namespace CIRServer
{
    public static class MonitorTx
    {
        private static string SafeField(string s) { return Store.SafeField(s); }
        private static string OneIfTrue(bool b) { return b ? "1" : "0"; }

        /// <summary>app|flow|state|runmode|maxjob|batch|logdays|</summary>
        private static string Head(FlowRun fr)
        {
            return string.Join("|", SafeField(fr.Flow.App), SafeField(fr.Flow.Name), fr.State, fr.Mode, fr.MaxJob, SafeField(fr.Batch), fr.LogDays) + "|" + Store.C2;
        }

        /// <summary>C2 {name|value| C4}* C1 — the flow's parameters as this run uses them.</summary>
        private static string Paras(FlowRun fr)
        {
            return Store.C2 + string.Concat(fr.Paras.Select(p => SafeField(p.Key) + "|" + SafeField(p.Value) + "|" + Store.C4)) + Store.C1;
        }

        private static int Curr(Job j) { return j.State == RunStore.Running ? (int)(DateTime.Now - j.Start).TotalSeconds : 0; }

        /// <summary>svrid|uniqueid|isall| → per flow Head C2 {modul|job|state|result|start|end|lastcost|avgcost|currcost|oknum|
        /// enable|locked|periodenb||laststate|msg||||renum|priority|inqtime|agent| C3}* Paras; "ADD": only what changed since the
        /// session's last answer.</summary>
        [Tx(1202)]
        private static Reply States(Store s, Request r)
        {
            if (s.Node(r.Int(1)) == null) return Reply.Fail("控制节点不存在");
            RunStore rs = s.Runs;
            long seen;
            string key = r[2] + "@" + r[1];
            if (r[3] != "ADD" || !rs.Seen.TryGetValue(key, out seen)) seen = 0;
            StringBuilder b = new StringBuilder();
            foreach (FlowRun fr in rs.OfNode(r.Int(1)).Where(f => f.Ver > seen))
            {
                b.Append(Head(fr));
                foreach (Job j in fr.Nodes.Where(j => j.Ver > seen))
                    b.Append(string.Join("|", SafeField(j.Module), SafeField(j.Name), j.State, j.Result, RunStore.Stamp(j.Start), RunStore.Stamp(j.End), j.LastCost, rs.AvgCost(fr, j.Name),
                        Curr(j), j.OkNum, j.Enable, OneIfTrue(j.Lock), OneIfTrue(j.PeriodEnb), "", j.LastState, SafeField(j.Msg), "", "", "", j.ReNum, j.Priority, RunStore.Stamp(j.Start), SafeField(j.Agent)))
                     .Append('|').Append(Store.C3);
                b.Append(Paras(fr));
            }
            rs.Seen[key] = rs.Ver;
            return Reply.Ok(b.ToString());
        }

        /// <summary>svrid|uniqueid| → per flow Head C2 {n|state|&amp;}* Paras, n the node's place in the Monitor's numbering.</summary>
        [Tx(1209)]
        private static Reply InitStates(Store s, Request r)
        {
            if (s.Node(r.Int(1)) == null) return Reply.Fail("控制节点不存在");
            return Reply.Ok(string.Concat(s.Runs.OfNode(r.Int(1)).Select(fr => Head(fr) + string.Concat(fr.Nodes.Select(j => j.Index + "|" + j.State + "|&")) + Paras(fr))));
        }

        private static Reply Result(string err, string ok = "交易成功") { return err == null ? Reply.Ok("", ok) : Reply.Fail(err); }

        /// <summary>A run on the flow of fields svrid|appid|flowid.</summary>
        private static Reply OnFlow(Store s, Request r, Func<FlowRun, string> act)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            return Result(f == null ? "容器不存在" : act(s.Runs.Run(f)));
        }

        /// <summary>A run on the job of fields svrid|appid|flowid|jobid|jobname.</summary>
        private static Reply OnJob(Store s, Request r, Func<FlowRun, Job, string> act)
        {
            return OnFlow(s, r, fr => fr.Find(r[5]) == null ? "作业" + r[5] + "不存在" : act(fr, fr.Find(r[5])));
        }

        /// <summary>svrid|appid|tcc|job|dataflag|bizdate| → the job's definition and run state, field by field.</summary>
        [Tx(1121)]
        private static Reply JobInfo(Store s, Request r)
        {
            Flow f = s.Flows.FirstOrDefault(x => x.Name == r[3] || x.Id.ToString() == r[3]);
            FlowRun fr = f == null ? null : s.Runs.Run(f);
            Job j = fr == null ? null : fr.Nodes.FirstOrDefault(x => x.Name == r[4] || x.Index.ToString() == r[4]);
            if (j == null) return Reply.Fail("作业" + r[4] + "不存在");
            var done = s.Runs.Recs.Where(x => x.FlowId == f.Id && x.Job == j.Name).ToList();
            string avgBegin = done.Count == 0 ? "" : RunStore.Stamp(DateTime.Today.AddSeconds(done.Average(x => x.Begin.TimeOfDay.TotalSeconds)));
            string[] v =
            {
                r[1], r[2], f.Id.ToString(), j.Index.ToString(), j.Module, j.Name, j.Type, j.Attr("jobdesc"), j.Attr("progname"), j.Attr("monititle"), j.Attr("period"),
                j.Attr("para"), j.Attr("exppara"), j.Attr("maxnum"), j.Attr("condition"), j.Attr("ostr"), j.Attr("lean"), j.Attr("timingplan"), j.Attr("agentid"), j.Cycle,
                j.Attr("datetype"), OneIfTrue(j.Type == "end"), OneIfTrue(j.Lock), j.Enable.ToString(), OneIfTrue(j.PeriodEnb), j.Attr("ignoreerr"), j.State.ToString(), j.Result.ToString(),
                RunStore.Stamp(j.Start), RunStore.Stamp(j.End), j.ReNum.ToString(), j.OkNum.ToString(), s.Runs.AvgCost(fr, j.Name).ToString(), j.LastCost.ToString(), "0",
                j.Parent == null ? "" : j.Parent.Name, OneIfTrue(j.Lock), j.Attr("virresource"), fr.Batch, j.Attr("successv"), j.Attr("errorv"), j.Attr("failedv"), j.Attr("warnningv"),
                j.Msg, j.LastState.ToString(), j.Priority.ToString(), RunStore.Stamp(j.Start), j.Agent, j.Attr("hostuser"), j.Attr("errdelay"), j.Attr("prevshell"),
                j.Attr("nextshell"), "", avgBegin, j.Attr("cycleinterval"), j.Attr("cyclebreak"), j.Attr("autorun"), j.Attr("timeout"), j.Attr("issplit"), j.Attr("splitcount"), "0", Curr(j).ToString()
            };
            return Reply.Ok(string.Join("|", v.Select(SafeField)) + "|");
        }

        /// <summary>| → n|{tcc|modul|job|type|desc|avgcost|begin|expected rest&amp;}* of the running jobs.</summary>
        [Tx(1157)]
        private static Reply RunningJobs(Store s, Request r)
        {
            var jobs = s.Runs.All.SelectMany(fr => fr.Running.Select(j => new { fr, j })).ToList();
            return Reply.Ok(jobs.Count + "|" + string.Concat(jobs.Select(x =>
            {
                int avg = s.Runs.AvgCost(x.fr, x.j.Name);
                return string.Join("|", SafeField(x.fr.Flow.Name), SafeField(x.j.Module), SafeField(x.j.Name), x.j.Type, x.j.Attr("jobdesc"), avg, RunStore.Stamp(x.j.Start), Math.Max(0, avg - Curr(x.j))) + "&";
            })));
        }

        /// <summary>→ n|{type (1 locked, 2 disabled, 3 both)|tccid|tcc|jobid|job|desc&amp;}*</summary>
        [Tx(1601)]
        private static Reply DisabledAndLocked(Store s, Request r)
        {
            var jobs = s.Runs.All.SelectMany(fr => fr.Nodes.Where(j => j.Lock || j.Enable != 1).Select(j => new { fr, j })).ToList();
            return Reply.Ok(jobs.Count + "|" + string.Concat(jobs.Select(x => string.Join("|", (x.j.Lock ? 1 : 0) + (x.j.Enable != 1 ? 2 : 0), x.fr.Flow.Id,
                SafeField(x.fr.Flow.Name), x.j.Index, SafeField(x.j.Name), x.j.Attr("jobdesc")) + "&")));
        }

        /// <summary>svrid|appid|flowid|uniqueid| → flowXML C2 {module C4 moduleXML C4 C3}*; 100 when there is no such flow.</summary>
        [Tx(2602)]
        private static Reply Reload(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            if (f == null) return Reply.Fail("后台无容器数据", 100);
            s.Runs.Run(f);
            return Reply.Ok(f.Xml + Store.C2 + string.Concat(f.Modules.Select(m => m.Key + Store.C4 + m.Value + Store.C4 + Store.C3)));
        }

        /// <summary>svrid|appid|flowid|runmode|rate|name=value,...||</summary>
        [Tx(3101)]
        private static Reply Start(Store s, Request r)
        {
            return OnFlow(s, r, fr => s.Runs.Start(fr, r.Int(4), r[6], r.User));
        }

        /// <summary>svrid|appid|flowid|opflag (1 pause, 0 resume)||</summary>
        [Tx(3103)]
        private static Reply Pause(Store s, Request r)
        {
            return OnFlow(s, r, fr => s.Runs.Pause(fr, r[4] == "1", r.User));
        }

        [Tx(3104)]
        private static Reply Reset(Store s, Request r)
        {
            return OnFlow(s, r, fr => s.Runs.Reset(fr, r.User));
        }

        /// <summary>svrid|appid|flowid|parallel|</summary>
        [Tx(3151)]
        private static Reply Parallel(Store s, Request r)
        {
            return OnFlow(s, r, fr => SetParallel(s, fr, r.Int(4), r.User));
        }

        private static string SetParallel(Store s, FlowRun fr, int n, string user)
        {
            if (n < 1) return "并行度必须大于0";
            fr.MaxJob = n;
            s.Runs.Touch(fr);
            s.Runs.Log(fr, user, "并行度改为" + n);
            return null;
        }

        /// <summary>n|{tccid|...|&amp;}* → n|{retcode|tcc|[result|]msg&amp;}*, each record run by act on its flow.</summary>
        private static Reply Batch(Store s, Request r, Func<FlowRun, string[], string> act, bool withResult)
        {
            var recs = r.After(1).Split('&').Select(x => x.Split('|')).Where(p => p[0].Length > 0).Take(r.Int(1)).ToList();
            return Reply.Ok(recs.Count + "|" + string.Concat(recs.Select(p =>
            {
                int id;
                FlowRun fr = int.TryParse(p[0], out id) ? s.Runs.ById(id) : null;
                string err = fr == null ? "容器" + p[0] + "不存在" : act(fr, p);
                return (err == null ? "0|" : "1|") + SafeField(fr == null ? p[0] : fr.Flow.Name) + (withResult ? (err == null ? "|0" : "|1") : "") + "|" + SafeField(err ?? "操作成功") + "&";
            })));
        }

        private static string Part(string[] p, int i) { return i < p.Length ? p[i] : ""; }

        /// <summary>n|{tccid|runmode|rate|name=value,...|isquit|&amp;}*</summary>
        [Tx(3161)]
        private static Reply StartMany(Store s, Request r)
        {
            return Batch(s, r, (fr, p) => { int m; int.TryParse(Part(p, 1), out m); return s.Runs.Start(fr, m, Part(p, 3), r.User); }, false);
        }

        /// <summary>n|{tccid|stoptype|&amp;}*</summary>
        [Tx(3162)]
        private static Reply StopMany(Store s, Request r)
        {
            return Batch(s, r, (fr, p) => { int t; int.TryParse(Part(p, 1), out t); return s.Runs.Stop(fr, t, r.User); }, true);
        }

        /// <summary>n|{tccid|parallel|&amp;}*</summary>
        [Tx(3169)]
        private static Reply ParallelMany(Store s, Request r)
        {
            return Batch(s, r, (fr, p) => { int n; int.TryParse(Part(p, 1), out n); return SetParallel(s, fr, n, r.User); }, false);
        }

        /// <summary>svrid|appid|flowid|jobid|jobname|flag (1: with its followers)|</summary>
        [Tx(3203)]
        private static Reply Rerun(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) => s.Runs.Rerun(fr, j, r[6] == "1", r.User));
        }

        /// <summary>Sets the job forcibly successful.</summary>
        [Tx(3204)]
        private static Reply Skip(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) =>
            {
                if (!j.Leaf) return "组节点" + j.Name + "不能设置成功";
                if (j.State == RunStore.Success) return "该作业已成功执行,无需设置";
                s.Runs.Finish(fr, j, RunStore.ForceOk, "强制成功", r.User);
                return null;
            });
        }

        /// <summary>flag 1 locks the job (it is not started while locked), 0 unlocks it.</summary>
        [Tx(3205)]
        private static Reply Lock(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) => SetLock(s, fr, j, r[6] == "1", r.User));
        }

        private static string SetLock(Store s, FlowRun fr, Job j, bool on, string user)
        {
            if (j.Lock == on) return on ? "该作业已锁,无需设置" : "该作业已解锁,无需设置";
            j.Lock = on;
            s.Runs.Touch(fr, j);
            s.Runs.Log(fr, user, "作业" + j.Name + (on ? "锁定" : "解锁"));
            return null;
        }

        /// <summary>Breaks the running job (flag 1 from the Monitor, 2 for a job run by hand from the Designer).</summary>
        [Tx(3206)]
        private static Reply Break(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) =>
            {
                if (j.State != RunStore.Running) return "作业" + j.Name + "未在运行";
                s.Runs.Finish(fr, j, RunStore.BrkErr, "作业被人工中断", r.User);
                return null;
            });
        }

        /// <summary>enable: 1 valid, 0 invalid, 2 invalid for this run only.</summary>
        [Tx(3208)]
        private static Reply Enable(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) => SetEnable(s, fr, j, r.Int(6), r.User));
        }

        private static string SetEnable(Store s, FlowRun fr, Job j, int enable, string user)
        {
            if (enable == 1 && j.Enable == 1) return "该作业已有效,无需设置";
            if (enable != 1 && j.Enable != 1) return "该作业已失效,无需设置";
            j.Enable = enable;
            s.Runs.Touch(fr, j);
            s.Runs.Log(fr, user, "作业" + j.Name + (enable == 1 ? "设为有效" : "设为无效"));
            return null;
        }

        /// <summary>flag 1 turns the job's date check on, 0 off.</summary>
        [Tx(3209)]
        private static Reply DateCheck(Store s, Request r)
        {
            return OnJob(s, r, (fr, j) =>
            {
                bool on = r[6] == "1";
                if (j.PeriodEnb == on) return on ? "该作业日期判断已有效,无需设置" : "该作业日期判断已失效,无需设置";
                j.PeriodEnb = on;
                s.Runs.Touch(fr, j);
                s.Runs.Log(fr, r.User, "作业" + j.Name + (on ? "启用" : "禁用") + "日期判断");
                return null;
            });
        }

        /// <summary>svrid|appid|flowid|jobid|jobname| → why the job runs or waits, as text.</summary>
        [Tx(3210)]
        private static Reply Analyse(Store s, Request r)
        {
            Flow f = s.FindFlow(r.Int(1), r.Int(2), r.Int(3));
            FlowRun fr = f == null ? null : s.Runs.Run(f);
            Job j = fr == null ? null : fr.Find(r[5]);
            if (j == null) return Failed(f == null ? "容器不存在" : "作业" + r[5] + "不存在");
            Job before = null;
            for (Job n = j; before == null && n.Parent != null; n = n.Parent)
                if (n.Parent.Type == "serial") before = n.Parent.Kids.Take(n.Parent.Kids.IndexOf(n)).LastOrDefault(k => !RunStore.Ok(k));
            string why = j.State == RunStore.Running ? "作业正在运行,已运行" + Curr(j) + "秒,代理" + j.Agent
                : RunStore.Ok(j) || RunStore.Err(j) ? "作业本轮已运行结束: " + j.Msg
                : j.Enable != 1 ? "作业已设为无效"
                : j.Lock ? "作业已锁定,解锁后才会运行"
                : fr.State != RunStore.FRun ? "容器" + f.Name + "未在运行(状态" + fr.State + ")"
                : before != null ? "作业在等待前序作业" + before.Name + "结束"
                : fr.Running.Count() >= fr.MaxJob ? "容器并行数已满(" + fr.MaxJob + ")" : "作业等待调度";
            return Reply.Ok("作业" + j.Name + ": " + why);
        }

        /// <summary>dealtype (1 unlock, 2 make valid)|n|{tcc|job|&amp;}*| → n|{tcc|job|retcode|msg&amp;}*</summary>
        [Tx(3230)]
        private static Reply UnlockOrEnable(Store s, Request r)
        {
            var recs = r.After(2).Split('&').Select(x => x.Split('|')).Where(p => p.Length > 1 && p[0].Length > 0).Take(r.Int(2)).ToList();
            return Reply.Ok(recs.Count + "|" + string.Concat(recs.Select(p =>
            {
                Flow f = s.Flows.FirstOrDefault(x => x.Name == p[0]);
                FlowRun fr = f == null ? null : s.Runs.Run(f);
                Job j = fr == null ? null : fr.Find(p[1]);
                string err = j == null ? "作业" + p[1] + "不存在" : r[1] == "1" ? SetLock(s, fr, j, false, r.User) : SetEnable(s, fr, j, 1, r.User);
                return SafeField(p[0]) + "|" + SafeField(p[1]) + (err == null ? "|0|操作成功&" : "|1|" + SafeField(err) + "&");
            })));
        }

        /// <summary>||flowid|jobname| (a job of the flow by id), then act; the reply body is the message.</summary>
        private static Reply OnJobById(Store s, Request r, Func<FlowRun, Job, string> act, string ok)
        {
            FlowRun fr = s.Runs.ById(r.Int(3));
            Job j = fr == null ? null : fr.Find(r[4]);
            string err = fr == null ? "容器不存在" : j == null ? "作业" + r[4] + "不存在" : act(fr, j);
            return err == null ? Reply.Ok(ok) : Failed(err);
        }

        /// <summary>For the adapters that show the reply body as the message.</summary>
        private static Reply Failed(string err) { return new Reply { Code = 1, Msg = err, Body = err }; }

        /// <summary>||flowid|jobname|spliteno|priority| (0 puts it first)</summary>
        [Tx(3302)]
        private static Reply Priority(Store s, Request r)
        {
            return OnJobById(s, r, (fr, j) =>
            {
                j.Priority = r.Int(6);
                s.Runs.Touch(fr, j);
                s.Runs.Log(fr, r.User, "作业" + j.Name + "优先级改为" + j.Priority);
                return null;
            }, "修改优先级成功！");
        }

        /// <summary>||flowid|jobname| ends the loop of a running cyclic job.</summary>
        [Tx(3310)]
        private static Reply BreakLoop(Store s, Request r)
        {
            return OnJobById(s, r, (fr, j) =>
            {
                if (j.Cycle.Trim('0').Length == 0) return "作业" + j.Name + "不是循环作业";
                if (j.State != RunStore.Running) return "作业" + j.Name + "未在循环运行";
                s.Runs.Finish(fr, j, RunStore.BrkCycle, "循环被中断", r.User);
                return null;
            }, "中断循环成功！");
        }
    }
}
