/*
 * Compiles one module's flow XML into a tree of job objects, and records errors and warnings
 * against the module with source line numbers. Compile drives all of it: it clears the module's
 * old errors, turns off job change events, runs the XML syntax check, parses the text with line
 * info, checks the root frame, and then lets ReadAll walk the job elements depth first. For each
 * job element, DealOneFlowNode starts from the parent job, applies job type defaults and then the
 * element's own attribute children, passes the job to CIRCheckPara and adds it to mJobTree.
 * mFlowModul, mJobTree, checkpara and HasErr are per-compile state set by Compile, so the private
 * helpers assume Compile has begun. GetJobList reads the tree left by the last compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// Keeps the containers passed to the constructor for its whole life, plus state that Compile
    /// resets on each run; calling Compile again with another module replaces the previous tree.
    /// </summary>
    [Serializable]
    public class CIRModulCompile
    {
        #region 定义
        /// <summary>
        /// Receives every error and warning, keyed by the module object and a line number; Compile
        /// clears only the entries of the module being compiled, so entries of other modules stay.
        /// </summary>
        private CDataContainer_CompileErrInfo mErrInfoContainer;
        /// <summary>
        /// Progress messages go here with the module's flow name and a numeric level.
        /// </summary>
        private CData_CompileInfo mCompileInfo;
        /// <summary>
        /// Looked up by element name in SetNodeTypeProp to find a job type and its default values.
        /// </summary>
        private CDataContainer_JobType mJobTypeList;
        private CDataContainer_CtlNode mCtlNodeList;
        /// <summary>
        /// Set by Compile only after the XML syntax check passes; every error entry, and the
        /// parameter and job type lookups through its Parent chain, depend on it.
        /// </summary>
        private CData_Modul mFlowModul;
        /// <summary>
        /// Built in the constructor with the same error container, so syntax errors and rule errors
        /// land in one list.
        /// </summary>
        private XMLCompile mXMLCompile;
        /// <summary>
        /// Replaced on each Compile; DealOneFlowNode passes every built job to CheckJob, and
        /// Compile folds the result of Output into its return value.
        /// </summary>
        private CIRCheckPara checkpara;
        /// <summary>
        /// Holds jobs in the order ReadAll builds them; CheckName scans it, so a duplicate name is
        /// reported on the later element, citing the line of the earlier one.
        /// </summary>
        private FensaNia.CTreeList<CData_Job> mJobTree = new CTreeList<CData_Job>();
        // 内部错误标记
        private bool HasErr = false;
        #endregion
        #region 初始化
        /// <summary>
        /// Only stores references; the XMLCompile helper is created once here and shares the error
        /// container.
        /// </summary>
        public CIRModulCompile(CDataContainer_CompileErrInfo merrInfoContainer, CData_CompileInfo mdataCompileInfo, CDataContainer_JobType mjobTypeList, CDataContainer_CtlNode mctlNodeList)
        {
            mErrInfoContainer = merrInfoContainer;
            mCompileInfo = mdataCompileInfo;
            mJobTypeList = mjobTypeList;
            mCtlNodeList = mctlNodeList;
            mXMLCompile = new XMLCompile(mErrInfoContainer);
        }
        #endregion
        #region 语法分析或辅助
        private int getnline(XElement xnode)
        {
            // Line numbers exist only because GetFlowRoot parses with LoadOptions.SetLineInfo; an
            // element without line info reports 0, the same value CheckBaseFrame uses for
            // whole-file errors.
            return ((IXmlLineInfo)xnode).LineNumber;
        }
        /// <summary>
        /// 获取XML字符串根节点对象
        /// </summary>
        /// <param name="XML">XML字符串</param>
        /// <returns>根节点对象</returns>
        private XElement GetFlowRoot(string XML)
        {
            XElement rootelemement;
            // XDocument.Parse throws XmlException on malformed text, which is why Compile calls
            // this only after mXMLCompile.Compile has accepted the module.
            XDocument xdoc = XDocument.Parse(XML, LoadOptions.SetLineInfo);
            rootelemement = xdoc.Root;
            return rootelemement;
        }
        /// <summary>
        /// 检查节点对象NAME属性是否重复
        /// </summary>
        /// <param name="jobobject">节点对象</param>
        /// <param name="node">节点对象XML节点</param>
        private bool CheckName(CData_Job jobobject, XElement node)
        {
            // Value is the text of the name element; the checks run in a fixed order, and the
            // first failure records one error, sets HasErr and returns false. Example: "a b" stops
            // at the separator check, before the module-name and duplicate checks run.
            string tname = (string)node.Value;
            if (PubBase.base_StrLen(tname) <= 0)
            {
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点Name属性不能为空");
                HasErr = true;
                return false;
            }
            // Example: "job|a" or "a,b" fails here, before the general input check below is
            // reached.
            if (tname.Contains('|') || tname.Contains(',') || tname.Contains(' '))
            {
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点Name属性不能有逗号,空格,竖线分隔符等特殊字符");
                HasErr = true;
                return false;
            }
            if (!PubBase.base_ValidateUserInput(tname, 15))
            {
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点Name属性不能以数字开头和有特殊字符");
                HasErr = true;
                return false;
            }
            // 防止出现与模块名相同的节点
            if (tname == mFlowModul.ModulName)
            {
                // The comparison is exact and case-sensitive, so a name that differs from the
                // module name only in case passes.
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点Name属性不能为模块名称");
                HasErr = true;
                return false;
            }
            // The job being built is added to mJobTree only at the end of DealOneFlowNode, so this
            // loop compares against earlier elements only and never against the job itself.
            List<CData_Job> _jobarray = mJobTree.ToList();
            for (int i = 0; i < _jobarray.Count; i++)
            {
                if (_jobarray[i].Name == tname)
                {
                    // The message cites the earlier job's Lineno, so the error sits on the later
                    // element and points back to the first one.
                    mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点Name属性与" + _jobarray[i].Lineno.ToString() + "行节点Name属性重复");
                    HasErr = true;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 检查节点对象NAME属性是否重复 -2
        /// </summary>
        /// <param name="jobobject">节点对象</param>
        /// <param name="name">名称</param>
        private void CheckProgName(CData_Job jobobject, string name)
        {
        }
        /// <summary>
        /// Expects three space-separated fields, with repeated spaces counting as one. If the first
        /// field is "-1", the third field is "*" or a comma list of weekdays 0–6; if the first is
        /// "*", no day list is checked; otherwise the first field is a list of days 0–31. The
        /// second field is "*" or a list of months 1–12. Example: "1-15 3,6 x" checks days 1 and 15
        /// and months 3 and 6; the third field is not read in that case.
        /// </summary>
        private bool CheckPeriod(CAttrValue<string> tempPeriod, int lineNo)
        {
            // periodType is 1 for the weekday form and 2 for the day-of-month forms; within this
            // method it only steers which branch runs.
            int periodType = 0;//period类型：0-按天执行；1-按周执行；2-指定日期,每月                
            string[] tempValues = tempPeriod.value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (tempValues.Length == 3)
            {
                bool periodFlag = false;
                //Check period type
                if (tempValues[0].Trim() == "-1")
                {
                    periodType = 1;
                    //Check period value
                    if (tempValues[2].Trim() == "*")
                    {
                        periodFlag = true;
                    }
                    else
                    {
                        // Each item must parse as an integer within range; the first bad item
                        // records one error and ends the loop, so later items are not reported.
                        foreach (string day in tempValues[2].Trim().Split(new char[] { ',' }))
                        {
                            int i = 0;
                            if (!int.TryParse(day, out i))
                            {
                                mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性按周执行格式错误,不是数字");
                                periodFlag = false;
                                break;
                            }
                            if (i > 6 || i < 0)
                            {
                                mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性按周执行格式错误,请在0-6之间选择");
                                periodFlag = false;
                                break;
                            }
                        }
                    }
                }
                else if (tempValues[0].Trim() == "*")
                {
                    periodType = 2;
                    periodFlag = true;
                }
                else if (periodType == 0 && tempValues[0].Trim() != "*")
                {
                    periodType = 2;
                    // Splitting on '-' as well as ',' means a range such as "1-15" is checked only
                    // by its two ends.
                    foreach (string day in tempValues[0].Trim().Split(new char[] { ',', '-' }))
                    {
                        int i = 0;
                        if (!int.TryParse(day, out i))
                        {
                            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性按日执行格式错误,不是数字");
                            periodFlag = false;
                            break;
                        }
                        if (i > 31 || i < 0)
                        {
                            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性按日执行格式错误,请在0-31之间选择");
                            periodFlag = false;
                            break;
                        }
                    }
                }
                if (tempValues[1].Trim() == "*")
                {
                    periodFlag = true;
                }
                else if (tempValues[1].Trim() != "*")
                {
                    // Month ranges are split the same way, so "1-12" is checked as 1 and 12.
                    foreach (string month in tempValues[1].Trim().Split(new char[] { ',', '-' }))
                    {
                        int i = 0;
                        if (!int.TryParse(month, out i))
                        {
                            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性计划月份格式错误,不是数字");
                            periodFlag = false;
                            break;
                        }
                        if (i > 12 || i < 1)
                        {
                            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性计划月份格式错误,请在1-12之间选择");
                            periodFlag = false;
                            break;
                        }
                    }
                }
                else
                {
                    periodFlag = true;
                }
                return periodFlag;
            }
            // Any field count other than three, such as "1 2" or "1 2 3 4", gets this single
            // error.
            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "period属性格式错误");
            return false;
        }
        /// <summary>
        /// Accepts three space-separated fields: a first field that is "*" or an integer below
        /// 240000, a unit, and an integer multiple above zero. All three must pass, or one generic
        /// error is recorded on the element's line. Example: "* m 5" passes, while "120000 w 5"
        /// fails on the unit.
        /// </summary>
        private bool CheckTimingPlan(CAttrValue<string> tempPeriod, int lineNo)
        {
            bool hour = false;
            bool unit = false;
            bool multiple = false;
            string[] tempValues = tempPeriod.value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (tempValues.Length == 3)
            {
                // iHour starts at -1 and is overwritten by TryParse whenever the first field is
                // numeric.
                int iHour = -1;
                string strHour = tempValues[0];
                if (strHour.Equals("*"))
                {
                    hour = true;
                }
                else if (int.TryParse(strHour, out iHour) && iHour < 240000)
                {
                    hour = true;
                }
                string strUnit = tempValues[1];
                // The unit is tested with IndexOf on "dhms" after lower-casing, so "D", "h", "M"
                // or "s" each pass.
                if ("dhms".IndexOf(strUnit.ToLower()) > -1)
                {
                    unit = true;
                }
                // iHour is reused here for the multiple, because the first field's value is no
                // longer needed at this point.
                if (int.TryParse(tempValues[2], out iHour) && iHour > 0)
                {
                    multiple = true;
                }
            }
            if (hour && unit && multiple)
            {
                return true;
            }
            mErrInfoContainer.Add(mFlowModul, lineNo, EComileInfoType.Error, "timingplan属性格式错误");
            return false;
        }
        /// <summary>
        /// 解析节点对象XML节点属性并设置节点对象属性
        /// </summary>
        /// <param name="jobobject">节点对象</param>
        /// <param name="node">节点对象XML节点</param>
        private bool SetNodeCommProp(CData_Job jobobject, XElement node)
        {
            // Runs after SetNodeTypeProp, so type defaults are already in place and the values
            // read here can override them.
            List<XElement> tnodes = node.Elements().ToList();
            bool NameFilled = false;
            bool ProgNameFilled = false;
            string pvalue;
            if (tnodes.Count == 0)
            {
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Warnning, "节点未定义属性");
                HasErr = true;
                return false;
            }
            for (int i = 0; i < tnodes.Count; i++)
            {
                EJobAttribute tjobAttr;
                // Children that have child elements of their own are nested jobs handled by
                // ReadAll and are skipped here, as are tags that do not parse as an EJobAttribute
                // name; this Enum.TryParse overload is case-sensitive, so "Name" is ignored.
                if (tnodes[i].HasElements || tnodes[i].Name == null ||
                    tnodes[i].Name.ToString().Trim() == "" || !Enum.TryParse(tnodes[i].Name.ToString().Trim(), out tjobAttr))
                    continue;
                // Only leaf elements reach this point, so Value is the element's own text.
                pvalue = (tnodes[i].Value == null) ? "" : tnodes[i].Value;
                // For CAttrValue attributes the pattern is: a non-empty value that differs from
                // the current one is stored with vfSelf. Example: a type default Para "x" was set
                // with vfDefault; <para>x</para> leaves it flagged vfDefault, <para>y</para>
                // stores "y" as vfSelf, and <para></para> keeps "x".
                switch (tjobAttr)
                {
                    case EJobAttribute.name:
                        CheckName(jobobject, tnodes[i]);
                        // NameFilled is set even when the name fails CheckName or the length
                        // check, so the missing-name error below fires only when no name element
                        // exists at all.
                        NameFilled = true;
                        // A name over 60 characters is reported and not assigned, so the job keeps
                        // whatever Name it already had.
                        if (pvalue.Length > 60)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "name属性长度超过" + 60);
                            HasErr = true;
                            break;
                        }
                        jobobject.Name = pvalue;
                        break;
                    case EJobAttribute.progname:
                        CheckProgName(jobobject, pvalue);
                        //ProgName长度这次采用更长的。
                        if (pvalue.Length > 200)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "progname属性长度超过" + 200);
                            HasErr = true;
                            break;
                        }
                        jobobject.ProgName = pvalue;
                        // ProgNameFilled needs a non-empty value within 200 characters; it feeds
                        // the progname warning after the loop.
                        if (pvalue.Length > 0)
                            ProgNameFilled = true;
                        break;
                    case EJobAttribute.jobdesc:
                        // Each attribute has its own length limit (name 60, progname 200, para
                        // 1000, exppara 500, and so on); an over-long value is reported and not
                        // stored, and break leaves only the switch, so the loop goes on to the
                        // next attribute.
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "jobdesc属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        jobobject.Desc = pvalue;
                        break;
                    case EJobAttribute.para:
                        if (pvalue.Length > 1000)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "para属性长度超过" + 1000);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.Para.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.Para = tvalue;
                        }
                        break;
                    case EJobAttribute.exppara:
                        if (pvalue.Length > 500)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "exppara属性长度超过" + 500);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.ExpPara.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.ExpPara = tvalue;
                        }
                        break;
                    case EJobAttribute.prevshell:
                        if (pvalue.Length > 200)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "prevshell属性长度超过" + 200);
                            HasErr = true;
                            break;
                        }
                        jobobject.PrevShell = pvalue;
                        break;
                    case EJobAttribute.nextshell:
                        if (pvalue.Length > 200)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "nextshell属性长度超过" + 200);
                            HasErr = true;
                            break;
                        }
                        jobobject.NextShell = pvalue;
                        break;
                    case EJobAttribute.agentid:
                        if (pvalue.Length > 50)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "agentid属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.AgentID.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.AgentID = tvalue;
                        }
                        break;
                    case EJobAttribute.hostuser:
                        if (pvalue.Length > 50)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "hostuser属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.HostUser.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.HostUser = tvalue;
                        }
                        break;
                    case EJobAttribute.datetype:
                        // A date parameter name is valid if it is a date-type flow parameter of
                        // the module's grandparent, a date-type application parameter four levels
                        // up, or the literal "msystime"; this case records errors only and writes
                        // nothing to the job.
                        List<CData_Para> temppara = mFlowModul.Parent.Parent.DataContainer_FlowPara.List.FindAll(
                            f => f.Type == ParaType.date);
                        List<CData_Para> tempFlowPara = mFlowModul.Parent.Parent.Parent.Parent.DataContainer_AppPara.List.FindAll(
                            f => f.Type == ParaType.date);
                        if (temppara.Exists(f => f.ParaName == pvalue))
                            break;

                        if (!(tempFlowPara.Exists(f => f.ParaName == pvalue) || (pvalue == "msystime")))
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, pvalue + "逻辑日期变量未定义");
                            HasErr = true;
                        }
                        break;
                    case EJobAttribute.monititle:
                        if (pvalue.Length > 50)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "monititle属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.MoniTitle.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.MoniTitle = tvalue;
                        }
                        break;
                    case EJobAttribute.virresource:
                        int temp = 0;
                        // A parsed integer that differs from the current VirResource, which may be
                        // the type default set earlier, is stored with vfSelf.
                        if (int.TryParse(pvalue, out temp))
                        {
                            if (jobobject.VirResource.value != temp)
                            {
                                CAttrValue<int> tvalue;
                                tvalue.vflag = EValueFlag.vfSelf;
                                tvalue.value = temp;
                                jobobject.VirResource = tvalue;
                            }
                        }
                        else if (temp < 1)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "virresource属性应为大于0的整数");
                            HasErr = true;
                        }
                        break;

                    case EJobAttribute.successv:
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "successv属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.SuccessV.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.SuccessV = tvalue;
                        }
                        break;
                    case EJobAttribute.failedv:
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "failedv属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.FailedV.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.FailedV = tvalue;
                        }
                        break;
                    case EJobAttribute.errorv:
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "errorv属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.ErrorV.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.ErrorV = tvalue;
                        }
                        break;
                    case EJobAttribute.warnningv:
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "warnningv属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.WarnningV.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.WarnningV = tvalue;
                        }
                        break;
                    case EJobAttribute.condition:
                        if (pvalue.Length > 300)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "condition属性长度超过" + 300);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.Condition.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.Condition = tvalue;
                        }
                        break;
                    case EJobAttribute.ignoreerr:
                        if (pvalue.Length > 200)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "ignoreerr属性长度超过" + 200);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.IgnoreErr.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            jobobject.IgnoreErr = tvalue;
                        }
                        break;
                    case EJobAttribute.ostr:
                        if (pvalue.Length > 100)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "ostr属性长度超过" + 100);
                            HasErr = true;
                            break;
                        }
                        // Ostr, Lean, SplitCount and CycleBreak are plain strings with no
                        // emptiness guard, so an empty element overwrites the earlier value with
                        // "".
                        if (jobobject.Ostr != pvalue)
                        {
                            jobobject.Ostr = pvalue;
                        }
                        break;
                    case EJobAttribute.lean:
                        if (pvalue.Length > 300)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "lean属性长度超过" + 300);
                            HasErr = true;
                            break;
                        }
                        if (jobobject.Lean != pvalue)
                        {
                            jobobject.Lean = pvalue;
                        }
                        break;
                    case EJobAttribute.period:
                        if (pvalue.Length > 50)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "period属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.Period.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            // The value is stored before CheckPeriod runs, so a malformed period
                            // stays on the job while its error is recorded.
                            jobobject.Period = tvalue;
                            CheckPeriod(tvalue, getnline(tnodes[i]));
                        }
                        break;
                    case EJobAttribute.timingplan:
                        if (pvalue.Length > 50)
                        {

                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "timingplan属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if ((pvalue.Length > 0) && (jobobject.TimingPlan.value != pvalue))
                        {
                            CAttrValue<string> tvalue;
                            tvalue.vflag = EValueFlag.vfSelf;
                            tvalue.value = pvalue;
                            // As with period, the timing plan is stored first and then checked.
                            jobobject.TimingPlan = tvalue;
                            CheckTimingPlan(tvalue, getnline(tnodes[i]));
                        }
                        break;
                    case EJobAttribute.splitcount:
                        if (pvalue.Length > 50)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "splitcount属性长度超过" + 50);
                            HasErr = true;
                            break;
                        }
                        if (jobobject.SplitCount != pvalue)
                        {
                            jobobject.SplitCount = pvalue;
                        }
                        break;
                    case EJobAttribute.cyclebreak:
                        if (pvalue.Length > 200)
                        {
                            mErrInfoContainer.Add(mFlowModul, getnline(tnodes[i]), EComileInfoType.Error, "cyclebreak属性长度超过" + 200);
                            HasErr = true;
                            break;
                        }
                        if (jobobject.CycleBreak != pvalue)
                        {
                            jobobject.CycleBreak = pvalue;
                        }
                        break;
                }
            }
            if (!NameFilled)
            {
                // Reported on the job element's own line.
                mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "节点未设置Name属性");
                HasErr = true;
            }
            // The job type is looked up by element name through the module's sixth ancestor; a
            // null result skips the progname check entirely.
            CData_JobType tjobtype = mFlowModul.Parent.Parent.Parent.Parent.Parent.Parent.GetDataObject_JobType(node.Name.ToString());
            if (tjobtype != null)
            {
                // When progname is enabled for this job type and flow type but no non-empty
                // progname was given, only a warning is added and HasErr is untouched, so the
                // compile can still succeed.
                if (tjobtype.Parent.CheckAttrEnable(mFlowModul.Parent.Parent.MFlowType, tjobtype.TypeName, EJobAttribute.progname.ToString()))
                {
                    if (!ProgNameFilled)
                    {
                        mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Warnning, "节点未设置ProgName属性");
                    }
                }
            }
            // Attribute errors do not change this result; they reach Compile through HasErr
            // instead.
            return true;
        }

        /// <summary>
        /// 设置节点对象类型相关属性
        /// </summary>
        /// <param name="jobobject">节点对象</param>
        /// <param name="node">节点对象XML节点</param>
        private bool SetNodeTypeProp(CData_Job jobobject, XElement node)
        {
            // serial and parallel are built-in group nodes and need no job type entry; every other
            // element name must be found in mJobTypeList.
            if (node.Name.ToString() == "serial")
            {
                jobobject.NodeAttr = EJobNodeAttr.jnaGroupNode;
                jobobject.RunAttr = EJobRunAttr.jraSerial;
                jobobject.TypeName = "serial";
                //设置NODE ATTR
            }
            else if (node.Name.ToString() == "parallel")
            {
                jobobject.NodeAttr = EJobNodeAttr.jnaGroupNode;
                jobobject.RunAttr = EJobRunAttr.jraParallel;
                jobobject.TypeName = "parallel";
                //设置NODE ATTR
            }
            else
            {
                //查找容器定义具体作业类型信息并根据默认压入节点信息
                CData_JobType tjobType = mJobTypeList.GetByName(node.Name.ToString());
                if (tjobType == null)
                {
                    //编译时提示类型不允许
                    mErrInfoContainer.Add(mFlowModul, getnline(node), EComileInfoType.Error, "不能识别作业类型" + node.Name);
                    // An unknown type stops the node here: DealOneFlowNode returns null and this
                    // element's attributes are never read.
                    HasErr = true;
                    return false;
                }

                // CAttrValue is a struct (its fields are assigned on an uninitialized local), so
                // each assignment below copies tvalue and reusing it for the next attribute is
                // harmless.
                CAttrValue<string> tvalue;
                // Defaults fill only values that are still empty when the job reaches this step;
                // they are marked vfDefault, unlike the vfSelf values SetNodeCommProp writes from
                // the element's own attributes.
                if (PubBase.base_StrLen(jobobject.Para.value) <= 0)
                {
                    tvalue.value = tjobType.DefaultPara;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.Para = tvalue;
                }
                if (PubBase.base_StrLen(jobobject.ExpPara.value) <= 0)
                {
                    tvalue.value = tjobType.DefaultExpPara;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.ExpPara = tvalue;
                }
                if (PubBase.base_StrLen(jobobject.SuccessV.value) <= 0)
                {
                    tvalue.value = tjobType.SuccessV;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.SuccessV = tvalue;
                }
                if (PubBase.base_StrLen(jobobject.FailedV.value) <= 0)
                {
                    tvalue.value = tjobType.FailedV;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.FailedV = tvalue;
                }
                if (PubBase.base_StrLen(jobobject.ErrorV.value) <= 0)
                {
                    tvalue.value = tjobType.ErrorV;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.ErrorV = tvalue;
                }
                if (PubBase.base_StrLen(jobobject.WarnningV.value) <= 0)
                {
                    tvalue.value = tjobType.WarnningV;
                    tvalue.vflag = EValueFlag.vfDefault;
                    jobobject.WarnningV = tvalue;
                }

                // For VirResource, 0 is treated as unset, and the type default is applied only
                // then.
                if (jobobject.VirResource.value == 0)
                {
                    CAttrValue<int> tvalue2;
                    tvalue2.value = tjobType.Defaultvirres;
                    tvalue2.vflag = EValueFlag.vfDefault;
                    jobobject.VirResource = tvalue2;
                }

                // TypeName comes from the job type record, not directly from the element tag.
                jobobject.TypeName = tjobType.TypeName;
            }
            return true;
        }
        /// <summary>
        /// 将XML节点转换为树节点对象
        /// </summary>
        /// <param name="father">父节点</param>
        /// <param name="node">XML节点</param>
        private FensaNia.CTreeListNode<CData_Job> DealOneFlowNode(FensaNia.CTreeListNode<CData_Job> father, XElement node)
        {
            // The root element has no parent job and starts from a new CData_Job; every other job
            // starts from what Inherit returns for its parent's data.
            CData_Job jobObject;
            if (father == null || father.Data == null)
                jobObject = new CData_Job();
            else
                jobObject = father.Data.Inherit();

            // Lineno is set first so that later errors and duplicate-name messages can cite it.
            jobObject.Lineno = getnline(node);
            //可能会赋值为default
            if (!SetNodeTypeProp(jobObject, node))
            {
                //节点属性错误取消模块解绎
                return null;
            }

            // SetNodeCommProp returns false only when the element has no child elements at all;
            // other attribute errors still let the job be added.
            if (!SetNodeCommProp(jobObject, node))
            {
                return null;
            }
            // ModulObject is set before CheckJob and before the job enters the tree.
            jobObject.ModulObject = mFlowModul;
            checkpara.CheckJob(jobObject);
            // The job enters mJobTree only after all checks, which is why CheckName never sees the
            // current job.
            return mJobTree.Add(father, jobObject);
        }
        /// <summary>
        /// WEB版：通过Xml解析抽件内容并制作父子关系。
        /// </summary>
        /// <param name="father">父节点</param>
        /// <param name="node">XML节点</param>
        private void ReadAll(FensaNia.CTreeListNode<CData_Job> father, XElement node)
        {
            // Only elements with child elements are jobs; leaf elements are attributes read by
            // SetNodeCommProp. Traversal is depth first in document order, so a parent is built
            // before its children. Example:
            // <serial><name>s</name><begin><name>b</name></begin></serial> builds job s, then job
            // b under it.
            if (!node.HasElements)
                return;
            FensaNia.CTreeListNode<CData_Job> thisnode = DealOneFlowNode(father, node);
            List<XElement> tnodes = node.Elements().ToList();
            for (int i = 0; i < tnodes.Count; i++)
            {
                if (tnodes[i].HasElements)
                    ReadAll(thisnode, tnodes[i]);
            }
        }
        /// <summary>
        /// 检查文件整体架构
        /// </summary>
        /// <param name="rootnode">文件整体节点</param>
        /// <returns>检查消息</returns>
        private bool CheckBaseFrame(XElement rootnode)
        {
            // The root must be a serial element. Leaf children of the root, such as its own name,
            // are skipped by both scans; the first child with elements must be begin, and the last
            // must be end. Example: children name, begin, x, end pass; name, x, begin, end fail at
            // x. A root whose children are all leaves passes both scans.
            if (rootnode.Name.ToString() != "serial")
            {
                mErrInfoContainer.Add(mFlowModul, 0, EComileInfoType.Error, "文件根节点必须为serial");
                return false;
            }
            //child nodes
            List<XElement> tnodes = rootnode.Elements().ToList();
            //必需前面加begin
            int i = 0;
            for (; i < tnodes.Count; i++)
            {
                if (tnodes[i].HasElements)
                {
                    if (tnodes[i].Name.ToString() == "begin")
                    {
                        break;
                    }
                    mErrInfoContainer.Add(mFlowModul, 0, EComileInfoType.Error, "文件缺乏begin或者end基本作业节点");
                    return false;
                }
            }
            //必需后面加end
            i = tnodes.Count - 1;
            for (; i >= 0; i--)
            {
                if (tnodes[i].HasElements)
                {
                    if (tnodes[i].Name.ToString() == "end")
                    {
                        break;
                    }
                    mErrInfoContainer.Add(mFlowModul, 0, EComileInfoType.Error, "文件缺乏begin或者end基本作业节点");
                    return false;
                }
            }
            return true;

        }
        #endregion
        #region 编译模块
        /// <summary>
        /// Reflects the tree from the most recent Compile that got past the XML syntax check.
        /// </summary>
        public List<CData_Job> GetJobList()
        {
            return mJobTree.ToList();
        }
        /// <summary>
        /// 编译模块
        /// </summary>
        /// <param name="mflowModul">模块对象</param>
        /// <returns>编译是否正确</returns>
        public bool Compile(CData_Modul mflowModul)
        {
            // HasErr is reset so that one compile's errors do not decide the next one.
            HasErr = false;
            // Only this module's earlier entries are cleared.
            mErrInfoContainer.ClearByDataObject(mflowModul);
            // Job change events stay off while the tree is rebuilt and are switched back on at
            // each of the three return points.
            mflowModul.DataContainer_Job.IsJobChangeEventActive = false;
            mCompileInfo.Add(mflowModul.FlowName, "正在分析模块" + mflowModul.ModulName + "XML语法", 2);
            if (!mXMLCompile.Compile(mflowModul))
            {
                mCompileInfo.Add(mflowModul.FlowName, "模块" + mflowModul.ModulName + "XML语法出错", 2);
                mflowModul.DataContainer_Job.IsJobChangeEventActive = true;
                return false;
            }

            // The tree is cleared only after the syntax check passes, so a syntax failure leaves
            // the previous compile's jobs in place for GetJobList.
            mJobTree.Clear();

            // Assigned here, after the syntax check, because every helper below records its errors
            // against mFlowModul.
            mFlowModul = mflowModul;
            XElement rootElement = GetFlowRoot(mFlowModul.XMLString);
            mCompileInfo.Add(mflowModul.FlowName, "正在分析模块" + mflowModul.ModulName + "CIR语法与规则", 2);
            mCompileInfo.Add(mflowModul.FlowName, "检查模块" + mflowModul.ModulName + "的基本结构<serial><begin></begin><end></end></serial>", 2);
            if (!CheckBaseFrame(rootElement))
            {
                mCompileInfo.Add(mflowModul.FlowName, "模块" + mflowModul.ModulName + "的基本结构错误", 1);
                mflowModul.DataContainer_Job.IsJobChangeEventActive = true;
                return false;
            }
            mCompileInfo.Add(mflowModul.FlowName, "开始分析模块" + mflowModul.ModulName + "的节点信息", 5);
            // Built anew for each compile with the module's grandparent, the same object whose
            // flow parameters the datetype check searches.
            checkpara = new CIRCheckPara(mErrInfoContainer, mFlowModul.Parent.Parent);
            // The root has no parent, so it becomes the top job and the recursion builds
            // everything below it.
            ReadAll(null, rootElement);

            // HasErr also takes the result of checkpara.Output() here, so the value Compile returns
            // includes what Output reports.
            HasErr = checkpara.Output() || HasErr;

            mflowModul.DataContainer_Job.IsJobChangeEventActive = true;

            return !HasErr;
        }
        #endregion
    }
}
