/*
 * Holds one job row of a batch job import as a node of a graph. The constructor maps
 * comma-separated values onto a static header that CreateAttributs sets; that call must come
 * first, and all instances share the header. Nodes are linked into a tree through SetParent,
 * across branches through AddUncle, and into group blocks through InGroup, and Descendant walks
 * the tree on demand. Done-job nodes collect BatchJobRela dependencies through AddDoneRela and can
 * have their lean and jobdesc values rewritten. getXmlNode then turns the node into an XmlElement,
 * which it builds once and caches.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using ZalteVex;
using FensaNia;

namespace Designer.UI.DialogWindow.ImportJob
{
    /// <summary>
    /// 批量作业xml节点记录类，记录每个作业信息
    /// </summary>
    public class BatchJobInfo
    {
        /// <summary>
        /// Scratch list reused by every Descendant read; it is cleared and refilled each time, so a
        /// list returned earlier changes on the next read.
        /// </summary>
        List<BatchJobInfo> mDescendant; //保存后代节点的集合
        /// <summary>
        /// Values in header order; the constructor fills it and only setValue changes it
        /// afterwards.
        /// </summary>
        private string[] values = new string[0];//节点属性值集合
        /// <summary>
        /// Header names shared by every instance and replaced wholesale by CreateAttributs; a node
        /// built before that call gets a zero-length values array.
        /// </summary>
        private static string[] attributes = new string[0];

        /// <summary>
        /// 构造批量作业节点节点
        /// </summary>
        /// <param name="strInfo">节点信息，以逗号分隔的属性值</param>
        /// <param name="isGroupNode"></param>
        public BatchJobInfo(string strInfo, bool isGroupNode = false)
        {
            this.IsGroupNode = isGroupNode;
            this.Uncles = new List<BatchJobInfo>();
            this.Nephews = new List<BatchJobInfo>();
            this.Children = new List<BatchJobInfo>();
            this.InGroupNodes = new List<BatchJobInfo>();
            this.mDescendant = new List<BatchJobInfo>();
            this.DoneRelas = new List<BatchJobRela>();

            // The same marker string is replaced by a comma in getValue, so both places must use
            // identical text.
            strInfo = PubBase.base_GetDoubleQuotes(strInfo, "0B57E56505C0");
            values = new string[attributes.Length];
            // arryInfo 内容必须是与xml节点属性的顺序一样
            string[] arryInfo = strInfo.Split(',');
            // Row values fill header slots by position. A shorter row leaves trailing slots null,
            // which getValue reads as empty, while a row with more fields than the header makes
            // Array.Copy throw.
            Array.Copy(arryInfo, 0, values, 0, arryInfo.Length);

            // 模板的模块列名为 module，早先的文件为 tccname
            this.Module = getValue("module") != string.Empty ? getValue("module") : getValue("tccname");
            this.Name = getValue(EJobAttribute.name.ToString());
            // For example, if the check rejects "123", Name becomes "J_123"; BatchJobRela applies
            // the same rule so relation names match node names.
            if (PubBase.base_ValidateUserInput(this.Name, 15) == false)
            {//兼容以前数字开头的作业
                this.Name = string.Format("J_{0}", this.Name);
            }
            string tn = getValue(EJobAttribute.TypeName.ToString());
            // An empty type falls back to "unknown", which getXmlNode then also uses as the
            // element name.
            if (string.IsNullOrEmpty(tn))
            {
                TypeName = "unknown";
            }
            else
            {
                TypeName = tn;
            }
        }

        /// <summary>
        /// 是否为组节点
        /// </summary>
        public bool IsGroupNode { get; private set; }

        /// <summary>
        /// 是否为并行节点
        /// </summary>
        public bool IsParallelNode
        {
            get
            {
                // TypeName comparison is case-sensitive, so "Parallel" is not a parallel node.
                return (this.IsGroupNode && this.TypeName.Equals("parallel"));
            }
        }

        /// <summary>
        /// 是否为串行节点
        /// </summary>
        public bool IsSerialNode
        {
            get
            {
                return (this.IsGroupNode && this.TypeName.Equals("serial"));
            }
        }

        public BatchJobInfo Parent { get; private set; }

        public List<BatchJobInfo> Children { get; private set; }

        public List<BatchJobInfo> Uncles { get; private set; }

        public List<BatchJobInfo> Nephews { get; private set; }

        public List<BatchJobRela> DoneRelas { get; private set; }

        public int Depth
        {
            get
            {
                // A "begin" parent counts as the root, so begin → A → B gives A a depth of 1 and B
                // a depth of 2.
                if (Parent == null || Parent.TypeName == "begin")
                {
                    return 1;
                }
                return Parent.Depth + 1;
            }
        }

        public List<BatchJobInfo> Descendant
        {
            get
            {
                mDescendant.Clear();
                GenDescendant(this);
                return mDescendant;
            }
        }

        /// <summary>
        /// Pre-order depth-first walk: for A with children B (which has child C) and D, the list is
        /// B, C, D.
        /// </summary>
        private void GenDescendant(BatchJobInfo parent)
        {
            if (parent.Children.Count == 0) return;
            foreach (BatchJobInfo node in parent.Children)
            {
                mDescendant.Add(node);
                GenDescendant(node);
            }
        }

        /// <summary>
        /// 设置父节点，并把本节点加到父节点的直接子节点集合里
        /// </summary>
        /// <param name="parent"></param>
        public void SetParent(BatchJobInfo parent)
        {
            this.Parent = parent;
            // A null parent only clears Parent and adds nothing to any Children list.
            if (this.Parent != null)
            {
                this.Parent.Children.Add(this);
            }
        }

        public bool AddUncle(BatchJobInfo uncle)
        {
            // The uncle is rejected, and false returned, when any of its descendants is already an
            // uncle of this node; on success both sides are linked.
            if (!uncle.Descendant.Exists(c => Uncles.FindIndex(f => f == c) >= 0))
            {
                this.Uncles.Add(uncle);
                uncle.Nephews.Add(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 本组节点所包含的节点集合，按加入顺序或指定位置排列
        /// </summary>
        public List<BatchJobInfo> InGroupNodes { get; private set; }
        public void InGroup(BatchJobInfo node, int? index = null)
        {
            // A node already in the group is ignored, so its position and flags stay as they were.
            if (InGroupNodes.Exists(c => c == node)) { return; }
            // With no index the node is appended; an index past Count makes Insert throw.
            int toIdex = index ?? InGroupNodes.Count;
            InGroupNodes.Insert(toIdex, node);

            node.InGroupFlag = true;
            node.InGroupParent = this;
        }

        /// <summary>
        /// 所属模块
        /// </summary>
        public string Module { get; private set; }
        /// <summary>
        /// 作业名称
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string TypeName { get; private set; }

        private void setValue(string attr, string value)
        {
            // Header entries are compared as stored, so only lower-case entries can match. A name
            // missing from the header gives -1 and makes the assignment throw.
            attr = attr.ToLower();
            int index = Array.IndexOf(attributes, attr);
            values[index] = value;
        }

        internal string getValue(string attr)
        {
            attr = attr.ToLower();
            int index = Array.IndexOf(attributes, attr);
            // Unknown names, slots past the row and null slots all read as an empty string rather
            // than throwing.
            if (index == -1 || values.Length - 1 < index)
            {
                return string.Empty;
            }
            string str = values[index];
            if (str == null)
            {
                return string.Empty;
            }
            // For example, a stored "a0B57E56505C0b" in quotes comes back as a,b without the
            // quotes.
            return str.Replace("0B57E56505C0", ",").Trim('"');
        }

        public static void CreateAttributs(string strAttributes)
        {
            // A plain split with no trimming, so spaces around header names stay part of the name
            // and stop it matching.
            attributes = strAttributes.Split(',');
        }

        public XmlElement getXmlNode(XmlDocument doc = null)
        {
            // Later calls return the cached element even with another document, so setValue
            // changes made after the first call never reach the XML.
            if (element != null)
            {//避免重复建立XmlElement
                return element;
            }
            // The first call needs a document to create the element in.
            if (doc == null) throw new CIRException("没有设置xml文档");
            element = doc.CreateElement(TypeName);
            foreach (var attrKey in attributes)
            {
                // Type and module values are not written as children; the type already names the
                // element.
                if (attrKey.Equals("typename")
                    || attrKey.Equals("module")
                    || attrKey.Equals("tccname"))
                {
                    continue;
                }

                string attrValue = getValue(attrKey);
                // Empty values are left out, so a slot is written only when it holds text.
                if (string.IsNullOrEmpty(attrValue)) continue;

                if (TypeName == "donejob" && attrKey == "name" && !string.IsNullOrEmpty(Module))
                {
                    // For example, with Module "M1", name "M1_J" and jobdesc "X", the written name
                    // is "X_J".
                    attrValue = attrValue.Replace(Module, getValue("jobdesc"));
                }

                // Each attribute becomes a child element holding the value as text, not an XML
                // attribute.
                XmlElement attr = doc.CreateElement(attrKey);
                attr.InnerText = attrValue;
                element.AppendChild(attr);
            }
            return element;
        }
        private XmlElement element;
        /// <summary>
        /// 是否被组节点包含
        /// </summary>
        public bool InGroupFlag { get; private set; }

        /// <summary>
        /// 节点所属的组节点
        /// </summary>
        public BatchJobInfo InGroupParent { get; private set; }

        internal void AddDoneRela(BatchJobRela rela)
        {
            // A relation is skipped only when all four names match an existing one; a different
            // module on either side is kept as a separate entry.
            foreach (var dr in DoneRelas)
            {
                if (dr.Self == rela.Self &&
                    dr.SelfModule == rela.SelfModule &&
                    dr.Prev == rela.Prev &&
                    dr.PrevModule == rela.PrevModule)
                {//只忽略同作业名称、模块的
                    return;
                }
            }
            this.DoneRelas.Add(rela);
        }

        internal void SetDoneLeanAttr(BatchJobInfo leanjob)
        {
            // Only donejob nodes are changed; lean and jobdesc must be in the header or setValue
            // throws.
            if (TypeName != "donejob") return;
            string sjobname = string.Empty;
            sjobname = string.Format("jobname={0}", leanjob.Name);
            setValue(EJobAttribute.lean.ToString(), sjobname);
            string jobdesc = leanjob.Name;
            setValue(EJobAttribute.jobdesc.ToString(), jobdesc);
        }

        internal void SetDoneLeanAttr(BatchJobRela rela)
        {
            if (TypeName != "donejob") return;
            string startcond = string.Empty;
            // For example, module "M2" and job "J_9" give the lean value "tccname=M2,jobname=J_9"
            // and jobdesc "J_9".
            startcond = string.Format("tccname={0},jobname={1}", rela.PrevModule, rela.Prev);
            setValue(EJobAttribute.lean.ToString(), startcond);
            string jobdesc = rela.Prev;
            setValue(EJobAttribute.jobdesc.ToString(), jobdesc);
        }

        public override string ToString()
        {
            // Formats as Module/Name, e.g. "M1/J_9".
            return string.Format("{0}/{1}", this.Module, this.Name);
        }
    }
}
