/*
 * Parses a module's XML text into a tree of job objects. Compile clears the module's job container
 * and calls GetFlowRoot. GetFlowRoot loads the XML, keeps any leading declaration and comments
 * under a root node that has no data, and returns the top-level serial element. ReadAll then walks
 * that element recursively. For each flow node, DealOneFlowNode starts from a job inherited from
 * the parent job, sets its kind and job-type defaults with SetNodeTypeProp, and overwrites them
 * with the node's own child elements through SetNodeCommProp. AddNodeToTree is where each node
 * enters a tree.
 */
using System;
using System.Xml;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 流程编译
    /// </summary>
    [Serializable]
    public class CIRModulCompile1
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CIRModulCompile1(CDataContainer_CompileErrInfo merrInfoContainer, CDataContainer_JobType mjobTypeList, CDataContainer_CtlNode mctlNodeList)
        {
            mErrInfoContainer = merrInfoContainer;
            mJobTypeList = mjobTypeList;
            mCtlNodeList = mctlNodeList;
        }
        //错误信息
        CDataContainer_CompileErrInfo mErrInfoContainer;
        //当前系统的作业类型列表
        CDataContainer_JobType mJobTypeList;
        //控制结点
        CDataContainer_CtlNode mCtlNodeList;
        //编译好的作业流
        CTreeList<CData_Job> mJobTree;
        //当前编译的模块
        CData_Modul mFlowModul;
        //根结点
        CTreeListNode<CData_Job> mTreeRoot;

        /// <summary>
        /// Chooses where AddNodeToTree stores nodes; Compile sets it to Modul.
        /// </summary>
        private CompileFlag mCompileFlag;
        /// <summary>
        /// Adds a job under father and returns the new tree node. In Modul mode, job and group
        /// nodes get consecutive IDs from tmpNodeID and are also added to MoniNodes on the module's
        /// grandparent. Comments, declarations and the null-data root get no ID.
        /// </summary>
        private CTreeListNode<CData_Job> AddNodeToTree(CTreeListNode<CData_Job> father, CData_Job job)
        {
            if (mCompileFlag == CompileFlag.Modul)
            {
                if(job!=null)
                {
                    if(job.NodeAttr==EJobNodeAttr.jnaJobNode || job.NodeAttr==EJobNodeAttr.jnaGroupNode)
                    {
                        job.NodeID = tmpNodeID++;
                        mFlowModul.Parent.Parent.MoniNodes.Add(job);
                    }
                }

                // GetFlowRoot calls this with a null father and a null job to obtain the tree
                // root.
                return mFlowModul.DataContainer_Job.Add(father, job);
            }
            else
                return mJobTree.Add(father, job);
        }

        /// <summary>
        /// 是否发生错误
        /// </summary>
        private bool HasErr;

        /// <summary>
        /// 得到根作业
        /// </summary>
        private XmlNode GetFlowRoot(string xml)
        {
            // LoadXml throws on text that is not well-formed XML, and then no root node is
            // created.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);

            mTreeRoot = AddNodeToTree(null, null);

            // Only top-level document children are scanned. Declarations and comments met before
            // the serial element are kept under the root in document order, and the scan stops at
            // the first element named serial.
            foreach (XmlNode node in xmldoc.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.XmlDeclaration)
                {
                    CData_Job job = new CData_Job();
                    job.NodeAttr = EJobNodeAttr.jnaXmlDeclaration;
                    job.Comment = node.Value;
                    AddNodeToTree(mTreeRoot, job);
                }
                else if (node.NodeType == XmlNodeType.Comment)
                {
                    CData_Job job = new CData_Job();
                    job.NodeAttr = EJobNodeAttr.jnaComment;
                    job.Comment = node.Value;
                    AddNodeToTree(mTreeRoot, job);
                }
                else
                    if (node.NodeType == XmlNodeType.Element && node.Name == "serial")
                    return node;
            }

            // A document whose root element is not named serial gives null.
            return null;
        }

        /// <summary>
        /// Decides whether an XML child is part of the flow rather than a setting. Comments,
        /// elements named after a registered job type, and serial or parallel elements count. Text
        /// nodes and other elements, such as name or para, do not, unless a job type has that name.
        /// </summary>
        private bool IsFlowJobNode(XmlNode node)
        {
            //处理注释性文字
            if (node.NodeType == XmlNodeType.Comment)
                return true;


            if (node.NodeType != XmlNodeType.Element)
                return false;

            if (mJobTypeList.GetByName(node.Name.ToString()) != null)
                return true;

            if (node.Name.ToString() != "serial" && node.Name.ToString() != "parallel")
                return false;

            return true;
        }

        /// <summary>
        /// Returns the value of the first direct text child, or an empty string when there is none;
        /// CDATA sections, nested elements and later text nodes are ignored. Example:
        /// &lt;para&gt;a&lt;!--x--&gt;b&lt;/para&gt; gives a.
        /// </summary>
        private string GetNodeValue(XmlNode node)
        {
            for (int attri = 0; attri < node.ChildNodes.Count; attri++)
            {
                if (node.ChildNodes[attri].NodeType == XmlNodeType.Text)
                {
                    return node.ChildNodes[attri].Value;
                }
            }
            return "";
        }
        /// <summary>
        /// Even an empty element yields a value flagged vfSelf, so the setting counts as set by
        /// this node.
        /// </summary>
        private CAttrValue<string> GetNodeSelfAttrValue(XmlNode node)
        {
            CAttrValue<string> value;
            value.vflag = EValueFlag.vfSelf;
            value.value = GetNodeValue(node);
            return value;
        }

        /// <summary>
        /// Text that does not parse as an int falls back to defaultValue but stays flagged vfSelf.
        /// Example: &lt;priority&gt;high&lt;/priority&gt; gives 10, the default the caller passes.
        /// </summary>
        private CAttrValue<int> GetNodeSelfAttrValue(XmlNode node, int defaultValue)
        {
            CAttrValue<int> value;
            value.vflag = EValueFlag.vfSelf;
            int v = 0;
            if (int.TryParse(GetNodeValue(node), out v))
                value.value = v;
            else
                value.value = defaultValue;

            return value;

        }
        /// <summary>
        /// Reads each element child whose trimmed name matches an EJobAttribute member and stores
        /// its text on the job, overwriting inherited and default values. Text, comments and names
        /// that match no member are skipped. When an attribute appears twice, the later one wins.
        /// Always returns true.
        /// </summary>
        private bool SetNodeCommProp(CData_Job jobobject, XmlNode node)
        {
            for (int attri = 0; attri < node.ChildNodes.Count; attri++)
            {
                if (node.ChildNodes[attri].NodeType != XmlNodeType.Element)
                    continue;
                XmlNode chnode = node.ChildNodes[attri];

                EJobAttribute attr;
                if (chnode.Name == null || string.IsNullOrEmpty(chnode.Name.ToString().Trim()))
                    continue;
                // The match is case-sensitive, so an element named Name is ignored.
                if (!Enum.TryParse<EJobAttribute>(chnode.Name.ToString().Trim(), out attr))
                    continue;

                switch (attr)
                {
                    case EJobAttribute.name:
                        jobobject.Name = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.progname:
                        jobobject.ProgName = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.para:
                        jobobject.Para = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.exppara:
                        jobobject.ExpPara = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.jobdesc:
                        jobobject.Desc = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.autorun:
                        jobobject.AutoRun = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.prevshell:
                        jobobject.PrevShell = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.nextshell:
                        jobobject.NextShell = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.agentid:
                        jobobject.AgentID = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.hostuser:
                        jobobject.HostUser = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.period:
                        jobobject.Period = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.datetype:
                        jobobject.DateType = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.timingplan:
                        jobobject.TimingPlan = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.lean:
                        jobobject.Lean = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.ostr:
                        jobobject.Ostr = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.ignoreerr:
                        jobobject.IgnoreErr = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.maxnum:
                        jobobject.MaxNum = GetNodeSelfAttrValue(chnode, 1);
                        break;
                    case EJobAttribute.errdelay:
                        jobobject.ErrDelay = GetNodeSelfAttrValue(chnode, 30);
                        break;
                    // cycle and cyclecount both set CycleCount. Unparsable text leaves 0, and a
                    // negative number becomes 1. Example: -2 gives 1, abc gives 0.
                    case EJobAttribute.cycle:
                    case EJobAttribute.cyclecount:
                        int intv = 0;
                        int.TryParse(GetNodeValue(chnode), out intv);
                        if (intv < 0)
                            intv = 1;
                        jobobject.CycleCount = intv;
                        break;
                    case EJobAttribute.cycleinterval:
                        string str = GetNodeValue(chnode);
                        int tintv = 0;
                        int.TryParse(str, out tintv);
                        // Negative intervals become 0, and unparsable text also gives 0.
                        if (tintv < 0)
                        {
                            tintv = 0;
                        }
                        jobobject.CycleInterval = tintv;
                        break;
                    case EJobAttribute.cyclebreak:
                        jobobject.CycleBreak = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.issplit:
                        jobobject.IsSplit = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.splitcount:
                        jobobject.SplitCount = GetNodeValue(chnode);
                        break;
                    case EJobAttribute.priority:
                        jobobject.Priority = GetNodeSelfAttrValue(chnode, 10);
                        break;
                    case EJobAttribute.virresource:
                        jobobject.VirResource = GetNodeSelfAttrValue(chnode, 0);
                        break;
                    case EJobAttribute.condition:
                        jobobject.Condition = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.timeout:
                        int timeout = 0;
                        int.TryParse(GetNodeValue(chnode), out timeout);
                        // Same clamp for timeout: negative or unparsable text gives 0.
                        if (timeout < 0)
                            timeout = 0;
                        jobobject.Timeout = timeout;
                        break;
                    case EJobAttribute.successv:
                        jobobject.SuccessV = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.errorv:
                        jobobject.ErrorV = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.failedv:
                        jobobject.FailedV = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.warnningv:
                        jobobject.WarnningV = GetNodeSelfAttrValue(chnode);
                        break;
                    case EJobAttribute.monititle:
                        jobobject.MoniTitle = GetNodeSelfAttrValue(chnode);
                        break;
                }

            }
            return true;
        }

        /// <summary>
        /// Sets the node's kind from its element name. serial and parallel become group nodes with
        /// the matching run mode, and any other name is looked up as a job type and becomes a job
        /// node. For a job node, each string setting whose value is empty, and a VirResource of 0,
        /// takes the job type's value flagged vfDefault. This runs before SetNodeCommProp, so it
        /// sees only inherited values, and anything the element sets itself later overwrites the
        /// default.
        /// </summary>
        private bool SetNodeTypeProp(CData_Job jobobject, XmlNode node)
        {

            if (node.Name.ToString() == "serial")
            {
                jobobject.NodeAttr = EJobNodeAttr.jnaGroupNode;
                jobobject.RunAttr = EJobRunAttr.jraSerial;
                jobobject.TypeName = "serial";
            }
            else
            {
                if (node.Name.ToString() == "parallel")
                {
                    jobobject.NodeAttr = EJobNodeAttr.jnaGroupNode;
                    jobobject.RunAttr = EJobRunAttr.jraParallel;
                    jobobject.TypeName = "parallel";
                }
                else
                {
                    // ReadAll reaches this only after IsFlowJobNode accepted the name, and serial
                    // and parallel were handled above, so the name belongs to a registered job
                    // type.
                    CData_JobType jobType = mJobTypeList.GetByName(node.Name.ToString());

                    jobobject.NodeAttr = EJobNodeAttr.jnaJobNode;
                    jobobject.RunAttr = EJobRunAttr.jraJobNode;

                    //如果没有指定参数，则使用默认参数
                    if (PubBase.base_StrLen(jobobject.Para.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.DefaultPara;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.Para = tmpV;
                    }
                    if (PubBase.base_StrLen(jobobject.ExpPara.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.DefaultExpPara;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.ExpPara = tmpV;
                    }


                    if (PubBase.base_StrLen(jobobject.SuccessV.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.SuccessV;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.SuccessV = tmpV;
                    }
                    if (PubBase.base_StrLen(jobobject.FailedV.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.FailedV;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.FailedV = tmpV;
                    }
                    if (PubBase.base_StrLen(jobobject.ErrorV.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.ErrorV;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.ErrorV = tmpV;
                    }
                    if (PubBase.base_StrLen(jobobject.WarnningV.value) <= 0)
                    {
                        CAttrValue<string> tmpV;
                        tmpV.value = jobType.WarnningV;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.WarnningV = tmpV;
                    }
                    if (jobobject.VirResource.value == 0)
                    {
                        CAttrValue<int> tmpV;
                        tmpV.value = jobType.Defaultvirres;
                        tmpV.vflag = EValueFlag.vfDefault;
                        jobobject.VirResource = tmpV;
                    }

                    jobobject.TypeName = jobType.TypeName;
                }
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the module's job tree from its XMLString. The module's own job, found by name
        /// on its grandparent, is the parent job of the top-level serial node, so its settings are
        /// inherited into the flow.
        /// </summary>
        public void Compile(CData_Modul mflowModul)
        {
            // IDs restart at 0 for each compile.
            tmpNodeID = 0;
            mCompileFlag = CompileFlag.Modul;

            mFlowModul = mflowModul;
            mFlowModul.DataContainer_Job.IsJobChangeEventActive = false;
            // Clearing first makes the parse replace the tree rather than add to it; change events
            // stay off until ReadAll returns.
            mFlowModul.DataContainer_Job.Clear();
            XmlNode node = GetFlowRoot(mFlowModul.XMLString);

            //得到当前的模块对应的作业对象
            CData_Job preJob = mflowModul.Parent.Parent.GetJobByName(mflowModul.ModulName);

            //递归解析
            ReadAll(mTreeRoot, preJob, node);
            mFlowModul.DataContainer_Job.IsJobChangeEventActive = true;
        }







        /// <summary>
        /// Turns one accepted XML node into a tree node under father. A comment becomes a comment
        /// node holding its text. Any other node starts as lastjob.Inherit(), or as a fresh job
        /// when there is no parent job, and then gets its type and its own settings.
        /// </summary>
        private CTreeListNode<CData_Job> DealOneFlowNode(CTreeListNode<CData_Job> father, CData_Job lastjob, XmlNode node)
        {
            CData_Job job;

            if (node.NodeType == XmlNodeType.Comment)
            {
                job = new CData_Job();
                job.NodeAttr = EJobNodeAttr.jnaComment;
                job.Comment = node.Value;
                return AddNodeToTree(father, job);
            }

            if (lastjob == null)
                job = new CData_Job();
            else
                job = lastjob.Inherit();

            //如果没有获取到节点的类型，直接返回
            if (!SetNodeTypeProp(job, node))
                return null;

            //获取节点的一些属性
            if (!SetNodeCommProp(job, node))
                return null;

            //流程的参数没有设置，则需要默认一个空值
            if (job.TypeName == "flow")
            {
                // A flow node whose Para is still flagged inherited after its own elements are
                // read gets a single space flagged vfDefault instead, so it does not carry the
                // parent's parameter.
                if (job.Para.vflag == EValueFlag.vfInherit)
                {
                    CAttrValue<string> tmpV;
                    tmpV.value = " ";
                    tmpV.vflag = EValueFlag.vfDefault;
                    job.Para = tmpV;
                }
            }

            return AddNodeToTree(father, job);
        }

        /// <summary>
        /// Reads the flow recursively. The current XML node becomes a tree node, and each of its
        /// XML children is read with that node as father and its job as the parent job. Setting
        /// elements such as name are rejected by IsFlowJobNode and never become tree nodes.
        /// </summary>
        private void ReadAll(CTreeListNode<CData_Job> father, CData_Job lastjob, XmlNode node)
        {
            // Nothing below a job node is read as flow; nesting happens only under serial and
            // parallel groups. Example: an element inside a job element that names a job type is
            // ignored.
            if (father.Data != null && father.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                return;

            //详细分析配置中的节点
            if (!IsFlowJobNode(node))
                return;

            //处理当前节点
            CTreeListNode<CData_Job> curfather = DealOneFlowNode(father, lastjob, node);


            //对所有的子节点进行处理
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // The new node's data is passed as the parent job, so settings inherit one level
                // at a time.
                ReadAll(curfather, curfather.Data, node.ChildNodes[i]);
            }

        }
        /// <summary>
        /// Counter behind the IDs AddNodeToTree assigns; Compile resets it to 0.
        /// </summary>
        private int tmpNodeID = 0;
    }
}
