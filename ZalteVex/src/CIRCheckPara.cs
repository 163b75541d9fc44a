/*
 * Checks that every $(name) reference in a flow's jobs is declared. CheckJob collects the raw
 * matches from one job's text fields into Reports. Output then looks up each name among the
 * built-in names, the flow's parameters, DataContainer_AppPara and DataContainer_CtlNodePara. It
 * adds an error to the shared container for each name that is not found. Every job must pass
 * through CheckJob before Output is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalteVex
{
    public class CIRCheckPara_Job
    {
        public CData_Job job { get; set; }
        public string message { get; set; }
    }
    public class CIRCheckPara
    {
        /// <summary>
        /// These names count as declared without any lookup. Matching is exact and case-sensitive.
        /// </summary>
        readonly string[] defaulVar = 
        { "flowid", "ctlid",  "flowname",  "jobname",  "cycle",  "renum", "sdpath", "allpara" };

        CDataContainer_CompileErrInfo mErrInfoContainer;
        // 引用
        CData_Flow mFlow;
        /// <summary>
        /// 最大输出数量
        /// </summary>
        public const int MAX_OUTPUT_COUNT = 200;
        /// <summary>
        /// Job,相关变量列表
        /// </summary>
        Dictionary<CData_Job, List<string>> Reports = new Dictionary<CData_Job, List<string>>();

        public CIRCheckPara(CDataContainer_CompileErrInfo merrInfoContainer, CData_Flow mflow)
        {
            mErrInfoContainer = merrInfoContainer;
            mFlow = mflow;
        }
        /// <summary>
        /// 检查一个参数是否存在
        /// </summary>
        /// <param name="paraName"></param>
        /// <returns></returns>
        private bool CheckOneVar(string paraName, CData_Job mJob)
        {
            // A name is declared if any of the four sources holds it. The last two lookups
            // dereference mFlow.Parent.Parent and its CtlNode, so those must be non-null whenever
            // the first two checks fail.
            if (defaulVar.ToList().Exists(v => v == paraName))
            {
                // 预定义变量
                return true;
            }
            if (mFlow.DataContainer_FlowPara.List.Exists(p => p.ParaName == paraName))
            {
                // Flow参数中存在该参数
                return true;
            }
            if (mFlow.Parent.Parent.DataContainer_AppPara.GetByName(paraName) != null)
            {
                // 工程参数中存在该参数
                return true;
            }
            if (mFlow.Parent.Parent.CtlNode.DataContainer_CtlNodePara.GetByName(paraName) != null)
            {
                // 控制节点参数中存在该参数
                return true;
            }
            return false;
        }


        /// <summary>
        /// 检查Shell
        /// 注意，Job参数请不要 检查!
        /// </summary>
        /// <param name="mJob"></param>
        public void CheckJob(CData_Job mJob)
        {
            if (mJob == null) return;
            // Duplicates are kept, so a name used twice in a job is checked and reported twice.
            List<string> vars = new List<string>();
            // Matches "$(" followed by one or more word characters and ")". For example, "run
            // $(jobname) $(x_1)" yields "$(jobname)" and "$(x_1)", while "$()" and "$(a-b)" do not
            // match. Each match keeps its wrapper.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"\$\(\w+\)");
            if (!string.IsNullOrEmpty(mJob.ProgName))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.ProgName))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.PrevShell))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.PrevShell))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.NextShell))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.NextShell))
                {
                    vars.Add(m.Value);
                }
            }
            // These fields are read through .value, so each of these objects must be non-null even
            // when its text is empty.
            if (!string.IsNullOrEmpty(mJob.Para.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.Para.value))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.ExpPara.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.ExpPara.value))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.AgentID.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.AgentID.value))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.HostUser.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.HostUser.value))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.Condition.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.Condition.value))
                {
                    vars.Add(m.Value);
                }
            }
            if (!string.IsNullOrEmpty(mJob.IgnoreErr.value))
            {
                foreach (System.Text.RegularExpressions.Match m in r.Matches(mJob.IgnoreErr.value))
                {
                    vars.Add(m.Value);
                }
            }

            // A job without references gets no entry. Dictionary.Add throws if the same job was
            // added before, so each job may be checked only once per instance.
            if (vars.Count > 0)
            {
                Reports.Add(mJob, vars);
            }
        }

        /// <summary>
        /// 返回 true 有错误，输出列表过长。
        /// </summary>
        /// <returns></returns>
        public bool Output()
        {
            bool isError = false;
            int outCount = 0; 
            foreach (CData_Job job in Reports.Keys)
            {
                // TryGetValue replaces this new list and always finds the key here, because the
                // loop runs over Reports.Keys.
                List<string> vars = new List<string>();
                Reports.TryGetValue(job, out vars);
                foreach (string v in vars)
                {
                    // Strips the leading "$(" and the trailing ")": "$(flowid)" has 9 characters,
                    // and Substring(2, 6) gives "flowid".
                    string name = v.Substring(2, v.Length - 3);
                    if (name.Trim() == "msystime") 
                    {
                        continue;
                    }
                    if (!CheckOneVar(name, job))
                    {
                        // Each undeclared reference adds one error at the job's module object and
                        // line, and the message keeps the $( ) form.
                        mErrInfoContainer.Add(job.ModulObject, job.Lineno, EComileInfoType.Error, "变量 " + v + " 未声明");
                        isError = true;
                        outCount++;
                        // Because the test is > 200, scanning stops after the 201st error. Any
                        // remaining jobs are skipped, and the method returns true.
                        if (outCount > MAX_OUTPUT_COUNT)
                        {
                            return isError;
                        }
                    }
                }
            }
            return isError;
        }
    }
}
