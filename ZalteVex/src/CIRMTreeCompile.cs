/*
 * Walks a module's job tree to settle each node's effective settings, then writes the tree back
 * out as XML text. Compile numbers nodes in depth-first order. For every inheritable attribute a
 * node did not set itself, it copies the parent's value and flags it as inherited. GetXMLString
 * runs Compile and then TreeToString, which rebuilds an XmlDocument through AddAllNode and
 * OneJobNodeToXMLNode. Flagged settings are written only when flagged as the node's own, so the
 * values Compile fills in are not written back. The nodeno counter and mCDataContainer_Job are set
 * by Compile before the recursion reads them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FensaNia;
using System.Xml;
using System.IO;

namespace ZalteVex
{
    /// <summary>
    /// 流程树编译
    /// </summary>
    [Serializable]
    public class CIRMTreeCompile
    {
        /// <summary>
        /// Job container of the module being compiled; Compile assigns it before DealOneFlowJobNode
        /// uses it to list child nodes.
        /// </summary>
        private CDataContainer_Job mCDataContainer_Job;

        /// <summary>
        /// Builds one element named after the job's TypeName, with a name child always present and
        /// one child element for each other setting worth writing. Flagged attributes are written
        /// only when flagged vfSelf, so inherited values and job-type defaults are left out. Plain
        /// string fields are written when non-empty, and the cycle and timeout numbers only when
        /// they differ from their implied value. Children are appended in this fixed order, which
        /// is their order in the output text.
        /// </summary>
        private XmlElement OneJobNodeToXMLNode(XmlDocument xmldoc, CData_Job job)
        {
            XmlElement xmlnode = xmldoc.CreateElement(job.TypeName);

            XmlElement val = xmldoc.CreateElement(EJobAttribute.name.ToString());
            val.InnerText = job.Name;
            xmlnode.AppendChild(val);

            XmlElement val1;
            // Written only when base_StrLen reports a length above zero.
            if (PubBase.base_StrLen(job.ProgName) > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.progname.ToString());
                val1.InnerText = job.ProgName;
                xmlnode.AppendChild(val1);
            }
            // Only a value the node set itself is written; a value copied from the parent or
            // filled from job-type defaults would otherwise be saved on the child as if it were
            // its own.
            if (job.Para.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.para.ToString());
                val1.InnerText = job.Para.value;
                xmlnode.AppendChild(val1);
            }
            if (job.ExpPara.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.exppara.ToString());
                val1.InnerText = job.ExpPara.value;
                xmlnode.AppendChild(val1);
            }

            if (PubBase.base_StrLen(job.Desc) > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.jobdesc.ToString());
                val1.InnerText = job.Desc;
                xmlnode.AppendChild(val1);
            }
            if (PubBase.base_StrLen(job.AutoRun) > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.autorun.ToString());
                val1.InnerText = job.AutoRun;
                xmlnode.AppendChild(val1);
            }
            if (PubBase.base_StrLen(job.PrevShell) > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.prevshell.ToString());
                val1.InnerText = job.PrevShell;
                xmlnode.AppendChild(val1);
            }
            if (PubBase.base_StrLen(job.NextShell) > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.nextshell.ToString());
                val1.InnerText = job.NextShell;
                xmlnode.AppendChild(val1);
            }

            if (job.AgentID.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.agentid.ToString());
                val1.InnerText = job.AgentID.value;
                xmlnode.AppendChild(val1);
            }
            if (job.HostUser.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.hostuser.ToString());
                val1.InnerText = job.HostUser.value;
                xmlnode.AppendChild(val1);
            }
            if (job.Period.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.period.ToString());
                val1.InnerText = job.Period.value;
                xmlnode.AppendChild(val1);
            }

            if (job.DateType.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.datetype.ToString());
                val1.InnerText = job.DateType.value;
                xmlnode.AppendChild(val1);
            }
            if (job.TimingPlan.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.timingplan.ToString());
                val1.InnerText = job.TimingPlan.value;
                xmlnode.AppendChild(val1);
            }
            if (!string.IsNullOrEmpty(job.Lean))
            {
                val1 = xmldoc.CreateElement(EJobAttribute.lean.ToString());
                val1.InnerText = job.Lean;
                xmlnode.AppendChild(val1);
            }
            if (!string.IsNullOrEmpty(job.Ostr))
            {
                val1 = xmldoc.CreateElement(EJobAttribute.ostr.ToString());
                val1.InnerText = job.Ostr;
                xmlnode.AppendChild(val1);
            }
            if (job.IgnoreErr.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.ignoreerr.ToString());
                val1.InnerText = job.IgnoreErr.value;
                xmlnode.AppendChild(val1);
            }
            if (job.MaxNum.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.maxnum.ToString());
                val1.InnerText = job.MaxNum.value.ToString();
                xmlnode.AppendChild(val1);
            }
            if (job.ErrDelay.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.errdelay.ToString());
                val1.InnerText = job.ErrDelay.value.ToString();
                xmlnode.AppendChild(val1);
            }
            // A cycle count of 1 is the implied value and is left out; any other value, including
            // 0, is written. Example: CycleCount 3 gives a cyclecount element with text 3.
            if (job.CycleCount != 1)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.cyclecount.ToString());
                val1.InnerText = job.CycleCount.ToString();
                xmlnode.AppendChild(val1);
            }
            // Written only when positive; the parser in CIRModulCompile1 turns negative or
            // unparsable intervals into 0, so 0 is the implied value.
            if (job.CycleInterval > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.cycleinterval.ToString());
                val1.InnerText = job.CycleInterval.ToString();
                xmlnode.AppendChild(val1);
            }
            if (!string.IsNullOrEmpty(job.CycleBreak))
            {
                val1 = xmldoc.CreateElement(EJobAttribute.cyclebreak.ToString());
                val1.InnerText = job.CycleBreak;
                xmlnode.AppendChild(val1);
            }
            if (!string.IsNullOrEmpty(job.IsSplit))
            {
                val1 = xmldoc.CreateElement(EJobAttribute.issplit.ToString());
                val1.InnerText = job.IsSplit;
                xmlnode.AppendChild(val1);
            }
            if (!string.IsNullOrEmpty(job.SplitCount))
            {
                val1 = xmldoc.CreateElement(EJobAttribute.splitcount.ToString());
                val1.InnerText = job.SplitCount;
                xmlnode.AppendChild(val1);
            }
            if (job.Priority.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.priority.ToString());
                val1.InnerText = job.Priority.value.ToString();
                xmlnode.AppendChild(val1);
            }
            if (job.VirResource.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.virresource.ToString());
                val1.InnerText = job.VirResource.value.ToString();
                xmlnode.AppendChild(val1);
            }
            if (job.Condition.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.condition.ToString());
                val1.InnerText = job.Condition.value;
                xmlnode.AppendChild(val1);
            }
            // Same rule as the cycle interval: the parser clamps a negative timeout to 0, so only
            // positive values are written.
            if (job.Timeout > 0)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.timeout.ToString());
                val1.InnerText = job.Timeout.ToString();
                xmlnode.AppendChild(val1);
            }

            if (job.SuccessV.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.successv.ToString());
                val1.InnerText = job.SuccessV.value;
                xmlnode.AppendChild(val1);
            }
            if (job.ErrorV.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.errorv.ToString());
                val1.InnerText = job.ErrorV.value;
                xmlnode.AppendChild(val1);
            }
            if (job.FailedV.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.failedv.ToString());
                val1.InnerText = job.FailedV.value;
                xmlnode.AppendChild(val1);
            }
            if (job.WarnningV.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.warnningv.ToString());
                val1.InnerText = job.WarnningV.value;
                xmlnode.AppendChild(val1);
            }
            if (job.MoniTitle.vflag == EValueFlag.vfSelf)
            {
                val1 = xmldoc.CreateElement(EJobAttribute.monititle.ToString());
                val1.InnerText = job.MoniTitle.value;
                xmlnode.AppendChild(val1);
            }


            return xmlnode;
        }
        /// <summary>
        /// Appends the children of a tree node under the given XML element, depth-first and in
        /// child order. Comment nodes become XML comments holding their stored text, and every
        /// other child becomes an element through OneJobNodeToXMLNode.
        /// </summary>
        private void AddAllNode(XmlDocument xmldoc, XmlElement xmlnode, CTreeListNode<CData_Job> jobtreenode)
        {
            List<CTreeListNode<CData_Job>> chNodes = jobtreenode.Children;
            for (int i = 0; i < chNodes.Count; i++)
            {
                if (chNodes[i].Data.NodeAttr == EJobNodeAttr.jnaComment)
                {
                    XmlComment com = xmldoc.CreateComment(chNodes[i].Data.Comment);
                    xmlnode.AppendChild(com);
                }
                else
                {
                    XmlElement subnode = OneJobNodeToXMLNode(xmldoc, chNodes[i].Data);
                    xmlnode.AppendChild(subnode);
                    // Only group nodes descend further; the tree children of a job node, if any,
                    // are not written.
                    if (chNodes[i].Data.NodeAttr == EJobNodeAttr.jnaGroupNode)
                        AddAllNode(xmldoc, subnode, chNodes[i]);
                }
            }
        }

        /// <summary>
        /// Serializes the whole job tree to XML text. Only three kinds of direct root child are
        /// handled: an XML declaration, a group node with its subtree, and a comment. A top-level
        /// node of any other kind, such as a plain job node, is skipped. The result is the saved
        /// document as a string, with the byte order mark removed.
        /// </summary>
        private string TreeToString(CTreeList<CData_Job> tree)
        {
            XmlDocument xmldoc = new XmlDocument();
            List<CTreeListNode<CData_Job>> chNodes = tree.Root.Children;
            for (int i = 0; i < chNodes.Count; i++)
            {
                if (chNodes[i].Data.NodeAttr == EJobNodeAttr.jnaXmlDeclaration)
                {
                    // The declaration is always rebuilt as version 1.0, utf-8, with no standalone
                    // value; the text stored in the node's Comment is not used.
                    XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    xmldoc.AppendChild(xmldecl);
                }
                else if (chNodes[i].Data.NodeAttr == EJobNodeAttr.jnaGroupNode)
                {
                    XmlElement subnode = OneJobNodeToXMLNode(xmldoc, chNodes[i].Data);
                    // An XmlDocument accepts a single root element and throws on a second, so the
                    // tree is expected to hold exactly one top-level group.
                    xmldoc.AppendChild(subnode);
                    AddAllNode(xmldoc, subnode, chNodes[i]);
                }
                else if (chNodes[i].Data.NodeAttr == EJobNodeAttr.jnaComment)
                {
                    XmlComment com = xmldoc.CreateComment(chNodes[i].Data.Comment);
                    xmldoc.AppendChild(com);
                }
            }

            MemoryStream stream = new MemoryStream();
            // Saving the XmlDocument to a stream writes UTF-8 with a byte order mark, and
            // GetString keeps it as a leading U+FEFF character, which is removed below.
            xmldoc.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);

            // The stream was rewound to 0, so the whole saved document is read back in one call;
            // the int cast limits the size to what an int can count.
            int length = (int)stream.Length;
            byte[] buffer = new byte[length];
            stream.Read(buffer, 0, length);
            string sval = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            if (sval.Length > 0 && sval[0] == '\uFEFF')
                sval = sval.Substring(1);
            return sval;

        }


        /// <summary>
        /// Next node ID to hand out; Compile resets it to 1 and SetOneByParent takes one value for
        /// each node that has a parent.
        /// </summary>
        private int nodeno;
        /// <summary>
        /// Assigns the node its ID and fills each inheritable attribute with the parent's value,
        /// flagged vfInherit. This happens for every value not flagged vfSelf, so job-type defaults
        /// flagged vfDefault are replaced too. Parents are handled before their children, so the
        /// parent's value is already resolved and a setting passes down any number of levels.
        /// Example: parent Priority 5 flagged self and child Priority 10 flagged default give the
        /// child 5, flagged inherited.
        /// </summary>
        private void SetOneByParent(CData_Job parent, CData_Job node)
        {
            node.NodeID = nodeno++;

            //继承基本属性
            if (node.MoniTitle.vflag != EValueFlag.vfSelf)
            {
                // CAttrValue is a struct, so v is a copy, and changing its flag leaves the
                // parent's flag unchanged.
                CAttrValue<string> v = parent.MoniTitle;
                v.vflag = EValueFlag.vfInherit;
                node.MoniTitle = v;
            }

            // A node typed flow keeps its own Para and never takes the parent's.
            if (node.Para.vflag != EValueFlag.vfSelf && node.TypeName != "flow")
            {
                CAttrValue<string> v = parent.Para;
                v.vflag = EValueFlag.vfInherit;
                node.Para = v;
            }
            if (node.ExpPara.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.ExpPara;
                v.vflag = EValueFlag.vfInherit;
                node.ExpPara = v;
            }

            if (node.SuccessV.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> vs = parent.SuccessV;
                vs.vflag = EValueFlag.vfInherit;
                node.SuccessV = vs;
            }
            if (node.ErrorV.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> vs = parent.ErrorV;
                vs.vflag = EValueFlag.vfInherit;
                node.ErrorV = vs;
            }
            if (node.FailedV.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> vs = parent.FailedV;
                vs.vflag = EValueFlag.vfInherit;
                node.FailedV = vs;
            }
            if (node.WarnningV.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> vs = parent.WarnningV;
                vs.vflag = EValueFlag.vfInherit;
                node.WarnningV = vs;
            }

            if (node.AgentID.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.AgentID;
                v.vflag = EValueFlag.vfInherit;
                node.AgentID = v;
            }
            if (node.HostUser.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.HostUser;
                v.vflag = EValueFlag.vfInherit;
                node.HostUser = v;
            }
            if (node.Period.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.Period;
                v.vflag = EValueFlag.vfInherit;
                node.Period = v;
            }
            if (node.DateType.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.DateType;
                v.vflag = EValueFlag.vfInherit;
                node.DateType = v;
            }
            if (node.TimingPlan.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.TimingPlan;
                v.vflag = EValueFlag.vfInherit;
                node.TimingPlan = v;
            }

            if (node.Condition.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.Condition;
                v.vflag = EValueFlag.vfInherit;
                node.Condition = v;
            }


            //必须确保MaxNum的值有效
            if (node.MaxNum.vflag != EValueFlag.vfSelf)
            {
                // MaxNum comes from the parent whenever the node did not set it, so every node
                // below a resolved parent ends up with a resolved count.
                CAttrValue<int> v = parent.MaxNum;
                v.vflag = EValueFlag.vfInherit;
                node.MaxNum = v;
            }

            if (node.ErrDelay.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<int> v = parent.ErrDelay;
                v.vflag = EValueFlag.vfInherit;
                node.ErrDelay = v;
            }
            if (node.Priority.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<int> v = parent.Priority;
                v.vflag = EValueFlag.vfInherit;
                node.Priority = v;
            }
            if (node.IgnoreErr.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<string> v = parent.IgnoreErr;
                v.vflag = EValueFlag.vfInherit;
                node.IgnoreErr = v;
            }
            if (node.VirResource.vflag != EValueFlag.vfSelf)
            {
                CAttrValue<int> v = parent.VirResource;
                v.vflag = EValueFlag.vfInherit;
                node.VirResource = v;
            }
        }

        /// <summary>
        /// Resolves the current node against its parent, then recurses into each child with the
        /// current node's data as that child's parent, giving a preorder walk. Child lists come
        /// from the container's ChildNodes rather than the node itself.
        /// </summary>
        private void DealOneFlowJobNode(CData_Job parent, CTreeListNode<CData_Job> node)
        {
            CData_Job curnode = node.Data;

            // With a null parent the node gets no ID and inherits nothing, but its children still
            // use its data as their parent.
            if (parent != null)
            {
                //执行单个节点的编译
                SetOneByParent(parent, curnode);

            }

            //对所有的子节点进行处理
            List<CTreeListNode<CData_Job>> chNodes = mCDataContainer_Job.ChildNodes(node);
            for (int i = 0; i < chNodes.Count; i++)
            {
                DealOneFlowJobNode(curnode, chNodes[i]);

            }

        }

        /// <summary>
        /// 流程树编译
        /// </summary>
        public void Compile(CData_Modul modul)
        {
            mCDataContainer_Job = modul.DataContainer_Job;
            // Change events are off during the bulk update and switched back on once the walk
            // finishes.
            mCDataContainer_Job.IsJobChangeEventActive = false;
            // IDs restart at 1 on each compile. Example: when the module's job is found, the root
            // gets 1, its first child 2, that child's first child 3, and so on in preorder.
            nodeno = 1;
            CTreeListNode<CData_Job> node = mCDataContainer_Job.RootNode();

            // The module's own job object is looked up by name on the module's grandparent. It
            // acts as the parent of the tree root, so settings pass from the job that runs this
            // module into the module's tree.
            CData_Job jobnode = modul.Parent.Parent.GetJobByName(modul.ModulName);

            DealOneFlowJobNode(jobnode, node);
            mCDataContainer_Job.IsJobChangeEventActive = true;

        }
        /// <summary>
        /// Compile runs first so IDs and inherited values are current, although only values the
        /// nodes set themselves appear in the returned text.
        /// </summary>
        public string GetXMLString(CData_Modul modul)
        {
            Compile(modul);
            return TreeToString(modul.DataContainer_Job.JobTree);
        }
    }
}
