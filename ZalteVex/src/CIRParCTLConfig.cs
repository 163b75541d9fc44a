/*
 * Reads and writes an XML configuration with three sections: job types, control nodes with their
 * apps and parameters, and a relation tree that links control nodes into EM, server, M-agent and
 * S-agent levels. ConvertFromXML parses the text and walks its root through ParAll, which fills
 * the three containers given to the constructor. ConvertToXml reads those same containers back
 * into a taskctl-cir document. Job types and control nodes must be parsed before relations,
 * because relation entries look up control nodes by name and set their type and parent. Each app
 * points to its owning control node, and output groups apps by that node's name.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Linq;


namespace ZalteVex
{
    /// <summary>
    /// 控制节点配置XML的解析与生成
    /// </summary>
    [Serializable]
    public class CIRParCTLConfig
    {
        /// <summary>
        /// Holds the control nodes. ParCtlNodeNode fills it, the relation parsers look nodes up in
        /// it by name, and ConvertFromXML clears its list before each parse.
        /// </summary>
        private CDataContainer_CtlNode mDataContainer_CtlNode;
        /// <summary>
        /// Holds the job types and their per-attribute enable flags. Parsing adds to it, and
        /// ConvertFromXML does not clear it, so a second parse appends to what it already holds.
        /// </summary>
        private CDataContainer_JobType mDataContainer_JobType;
        /// <summary>
        /// Holds the apps of all control nodes in one list, each tagged with its owner through
        /// CtlNode. ConvertFromXML clears it, and AppsToXML filters it per node.
        /// </summary>
        private CDataContainer_App mDataContainer_App;  


        /// <summary>
        /// Parses the text with line information kept and returns the root element. Any parse
        /// failure, such as malformed or empty text, is replaced by a CIRException of the
        /// system-error type, and the caught exception's detail is not passed on. The root
        /// element's name is not checked.
        /// </summary>
        private XElement GetRootNodeForCFG(string xmlstring)
        {
            XElement rootnode;
            try
            {
                XDocument xmldoc = XDocument.Parse(xmlstring, LoadOptions.SetLineInfo);
                rootnode = xmldoc.Root;
                return rootnode;
            }
            catch (System.Exception)
            {
                throw new FensaNia.CIRException("初始化XML信息失败", FensaNia.EExcptionType.etyCIRSysErr);
            }

        }

        /// <summary>
        /// 解析工作类型节点xml文本
        /// </summary>
        /// <param name="element"></param>
        private void ParJobTypeNode(XElement element)
        {
            // Builds one job type from the child elements in document order. Unknown child names
            // are ignored, and a repeated name overwrites the earlier value.
            CData_JobType jobtype = new CData_JobType();

            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                switch (childnode.Name.LocalName)
                {
                    case "typename":
                        jobtype.TypeName = childnode.Value;
                        break;
                    case "description":
                        jobtype.Description = childnode.Value;
                        break;
                    case "type":
                        // int.Parse throws on text that is not an integer, and nothing here
                        // catches it, so ConvertFromXML fails. The defaultvirres case below uses
                        // TryParse instead.
                        jobtype.TypeID = int.Parse(childnode.Value);
                        break;
                    case "rundrivertype":
                        // The text is trimmed and lower-cased before matching, so " Shell " gives
                        // shell. Any other text, including empty, selects C. JobTypesToXml writes
                        // the enum name back, which maps to the same value on a later parse.
                        switch (childnode.Value.Trim().ToLower())
                        {
                            case "command":
                                jobtype.RunDriverMode = JobTypeDriverMode.command;
                                break;
                            case "shell":
                                jobtype.RunDriverMode = JobTypeDriverMode.shell;
                                break;
                            case "python":
                                jobtype.RunDriverMode = JobTypeDriverMode.python;

                                break;
                            default:
                                jobtype.RunDriverMode = JobTypeDriverMode.C;
                                break;
                        }
                        break;
                    case "stopdrivertype":
                        // Uses the same mapping as rundrivertype, applied to the stop driver.
                        switch (childnode.Value.Trim().ToLower())
                        {
                            case "command":
                                jobtype.StopDriverMode = JobTypeDriverMode.command;
                                break;
                            case "shell":
                                jobtype.StopDriverMode = JobTypeDriverMode.shell;
                                break;
                            case "python":
                                jobtype.StopDriverMode = JobTypeDriverMode.python;

                                break;
                            default:
                                jobtype.StopDriverMode = JobTypeDriverMode.C;
                                break;
                        }
                        break;
                    case "pluginname":
                        jobtype.PlugName = childnode.Value;
                        break;
                    case "stopplugin":
                        jobtype.StopPlugin = childnode.Value;
                        break;
                    case "defaultpara":
                        jobtype.DefaultPara = childnode.Value;
                        break;
                    case "defaultexppara":
                        jobtype.DefaultExpPara = childnode.Value;
                        break;
                    case "successv":
                        jobtype.SuccessV = childnode.Value;
                        break;
                    case "failedv":
                        jobtype.FailedV = childnode.Value;
                        break;
                    case "errorv":
                        jobtype.ErrorV = childnode.Value;
                        break;
                    case "warnningv":
                        jobtype.WarnningV = childnode.Value;
                        break;
                    case "defaultvirres":
                        // Text that is not an integer, such as empty or "abc", falls back to 10
                        // rather than failing the parse.
                        int virres = 0;
                        if (int.TryParse(childnode.Value, out virres))
                            jobtype.Defaultvirres = virres;
                        else
                            jobtype.Defaultvirres = 10;

                        break;
                    case "relapicname":
                        jobtype.RelaPicName = childnode.Value;
                        break;
                    case "treepicname":
                        jobtype.TreePicName = childnode.Value;
                        break;
                    case "enb_progname":
                    case "enb_para":
                    case "enb_exppara":
                    case "enb_hostuser":
                    case "enb_prevshell":
                    case "enb_nextshell":
                    case "enb_errorv":
                    case "enb_successv":
                    case "enb_failedv":
                    case "enb_warnningv":
                        // Drops the four-character "enb_" prefix, so enb_progname gives progname,
                        // the same attribute name JobTypesToXml passes to CheckAttrEnable. Only an
                        // exact "Y" enables the attribute; "y" or any other text disables it. The
                        // flag is keyed by the TypeName read so far, so typename must come before
                        // the enb_ elements in a jobtype for the flag to attach to this type.
                        string attrname = childnode.Name.LocalName.Substring(4);
                        mDataContainer_JobType.ResetAttrEnable(jobtype.TypeName, attrname, childnode.Value == "Y");
                        break;
                }
            }
            // The job type is added only after all its children are read, so the container
            // receives the finished object.
            mDataContainer_JobType.Add(jobtype);
        }

        /// <summary>
        /// 解析工作类型节点列表
        /// </summary>
        /// <param name="element"></param>
        private void ParJobTypesNode(XElement element)
        {
            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                // Matches on the full XName string, which includes any namespace, unlike the
                // LocalName match inside ParJobTypeNode. Only jobtype children are parsed; other
                // elements are skipped.
                switch (childnode.Name.ToString())
                {
                    case "jobtype":
                        ParJobTypeNode(childnode);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads one para element into a parameter and appends it to the node's own parameter
        /// container. Missing children leave their fields at default values.
        /// </summary>
        private void ParParaNode(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            StructPara para = new StructPara();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                    para.ParaName = childnode.Value;
                else if (childnode.Name == "value")
                    para.ParaValue = childnode.Value;
                else if (childnode.Name == "paratype")
                {
                    // The match is exact and case-sensitive: date and comm map to their types, and
                    // every other value, including empty, becomes cont.
                    if (childnode.Value == "date")
                        para.ParaType = ParaType.date;
                    else if (childnode.Value == "comm")
                        para.ParaType = ParaType.comm;
                    else
                        para.ParaType = ParaType.cont;
                }
                else if (childnode.Name == "encry")
                {
                    // Both lower- and upper-case y mean encrypted. ParasToXML writes Y or N.
                    if (childnode.Value == "y" || childnode.Value == "Y")
                        para.IsEncryption = true;
                    else
                        para.IsEncryption = false;
                }
                else if (childnode.Name == "desc")
                    para.Desc = childnode.Value;
            }
            ctlnode.DataContainer_CtlNodePara.Add(para);

        }


        /// <summary>
        /// Only para children are read; anything else under def-para is skipped.
        /// </summary>
        private void ParParasNode(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "para")
                {
                    ParParaNode(childnode, ctlnode);
                }
            }
        }

        /// <summary>
        /// Reads one app element. An appid that is not an integer leaves AppID at its default
        /// instead of failing the parse.
        /// </summary>
        private void ParAppNode(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_App cdata = new CData_App();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                    cdata.AppName = childnode.Value;
                else if (childnode.Name == "bz")
                    cdata.AppBZ = childnode.Value;
                else if (childnode.Name == "appid")
                {
                    int temp = 0;
                    if (int.TryParse(childnode.Value, out temp))
                        cdata.AppID = temp;

                }
            }
            // Links the app to its owning node. AppsToXML later compares this owner's Name to
            // decide which node the app is written under.
            cdata.CtlNode = ctlnode;
            mDataContainer_App.Add(cdata);
        }

        /// <summary>
        /// Only app children are parsed, and each one is added to the shared app list with ctlnode
        /// as its owner.
        /// </summary>
        private void ParAppsNode(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "app")
                {
                    ParAppNode(childnode, ctlnode);
                }
            }
        }

        /// <summary>
        /// Reads one ctlnode element. The def-app and def-para elements are only remembered during
        /// the loop and are parsed after the node is added. If either appears more than once, only
        /// the last one is used.
        /// </summary>
        private void ParCtlNodeNode(XElement element)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_CtlNode ctlnode = new CData_CtlNode();

            XElement xAppNode = null;
            XElement xParaNode = null;

            int temp = 0;
            foreach (XElement childnode in childnodes)
            {
                // int.Parse here and for port throws on non-integer text, which stops the whole
                // parse. The numeric fields below use TryParse and keep their previous value on
                // bad input.
                if (childnode.Name == "id")
                    ctlnode.CtlID = int.Parse(childnode.Value);
                else if (childnode.Name == "name")
                    ctlnode.Name = childnode.Value;
                else if (childnode.Name == "enable")
                {
                    // Empty text is treated as Y. Enum.Parse is case-sensitive here and throws on
                    // a value that is not an ECtlNodeEnable member name or number, which also
                    // stops the parse.
                    ctlnode.Enable = (ECtlNodeEnable)Enum.Parse(typeof(ECtlNodeEnable), string.IsNullOrEmpty(childnode.Value) ? "Y" : childnode.Value);
                }
                else if (childnode.Name == "ip")
                    ctlnode.IP = childnode.Value;
                else if (childnode.Name == "port")
                    ctlnode.Port = int.Parse(childnode.Value);
                else if (childnode.Name == "runmaxnum")
                {
                    // All the TryParse branches share temp. When parsing fails the field is not
                    // assigned, so the node keeps the value the CData_CtlNode constructor gave it.
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.MaxParallel = temp;
                }
                else if (childnode.Name == "maxvirresval")
                {
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.Maxvirresval = temp;
                }
                else if (childnode.Name == "errdelay")
                {
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.ResetErrorInterval = temp;
                }
                else if (childnode.Name == "logsavedays")
                {
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.LogSaveDays = temp;
                }
                else if (childnode.Name == "hissavedays")
                {
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.HisSaveDays = temp;
                }
                else if (childnode.Name == "scandelay")
                {
                    if (int.TryParse(childnode.Value, out temp))
                        ctlnode.ScanProcInterval = temp;
                }
                else if (childnode.Name == "desc")
                    ctlnode.Desc = childnode.Value;
                else if (childnode.Name == "def-app")
                    xAppNode = childnode;
                else if (childnode.Name == "def-para")
                    xParaNode = childnode;
            }
            // The node is added before its apps and parameters are parsed, so it is already in the
            // container when they refer to it.
            mDataContainer_CtlNode.Add(ctlnode);
            if (xAppNode != null) ParAppsNode(xAppNode, ctlnode);
            if (xParaNode != null) ParParasNode(xParaNode, ctlnode);

        }
        private void ParCtlNodesNode(XElement element)
        {
            // Only ctlnode children are parsed, in document order, so the container keeps the
            // document's order.
            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "ctlnode")
                {
                    ParCtlNodeNode(childnode);
                }
            }
        }

        /// <summary>
        /// Marks the node named by the first name child as an S-agent whose parent is ctlnode. The
        /// loop stops at that first name whether or not a node was found, and an unknown name
        /// changes nothing. No deeper levels are read.
        /// </summary>
        private void ParSagtNodeRela(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_CtlNode childnodeobj = null;
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                {
                    childnodeobj = mDataContainer_CtlNode.GetByName(childnode.Value);
                    if (childnodeobj == null)
                        break;
                    childnodeobj.LastCtlNode = ctlnode;
                    childnodeobj.CtlNodeType = ECtlNodeType.cntSAgent;
                    break;
                }
            }
        }
        /// <summary>
        /// Marks the first named node as an M-agent under ctlnode, then parses each sagt-node child
        /// with that node as its parent.
        /// </summary>
        private void ParMagtNodeRela(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_CtlNode childnodeobj = null;
            XElement xsagtnode = null;
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                {
                    childnodeobj = mDataContainer_CtlNode.GetByName(childnode.Value);
                    // An unknown name returns at once, so none of its sagt-node children are
                    // processed. If there is no name child at all, childnodeobj stays null and the
                    // S-agents below get a null parent.
                    if (childnodeobj == null)
                        return;
                    childnodeobj.LastCtlNode = ctlnode;
                    childnodeobj.CtlNodeType = ECtlNodeType.cntMAgent;
                    break;
                }
            }

            // This second pass over the same children lets sagt-node elements appear before or
            // after name.
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "sagt-node") {
                    xsagtnode = childnode;
                    ParSagtNodeRela(xsagtnode, childnodeobj);
                }
            }
        }
        /// <summary>
        /// Applies the same two-pass pattern one level up: marks the named node as a server under
        /// ctlnode and passes it to each magt-node child.
        /// </summary>
        private void ParSrvNodeRela(XElement element, CData_CtlNode ctlnode)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_CtlNode childnodeobj = null;

            XElement xmagtnode = null;
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                {
                    childnodeobj = mDataContainer_CtlNode.GetByName(childnode.Value);
                    if (childnodeobj == null)
                        return;
                    childnodeobj.CtlNodeType = ECtlNodeType.cntServer;
                    childnodeobj.LastCtlNode = ctlnode;
                    break;
                }
            }

            // Every magt-node child is parsed, each with this server as its parent. An unknown
            // server name has already returned above, so its agents are not processed.
            foreach (XElement childnode in childnodes) {
                if (childnode.Name == "magt-node") {
                    xmagtnode = childnode;
                    ParMagtNodeRela(xmagtnode, childnodeobj);
                }
            }
        }
        /// <summary>
        /// Handles the top of the relation tree. The named node becomes the EM with no parent, and
        /// each srv-node child is parsed with it as parent.
        /// </summary>
        private void ParEMNodeRela(XElement element)
        {
            List<XElement> childnodes = element.Elements().ToList();
            CData_CtlNode childnodeobj = null;

            XElement xsrvnode = null;
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "name")
                {
                    childnodeobj = mDataContainer_CtlNode.GetByName(childnode.Value);
                    if (childnodeobj == null)
                        return;
                    childnodeobj.CtlNodeType = ECtlNodeType.cntEM;
                    // The parent is set to null explicitly, so a node that carried a parent from
                    // earlier data becomes a root.
                    childnodeobj.LastCtlNode = null;
                    break;
                }
            }

            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "srv-node")
                {
                    xsrvnode = childnode;
                    ParSrvNodeRela(xsrvnode, childnodeobj);
                }
            }
        }

        /// <summary>
        /// Only the first em-node is parsed, so one EM root is built per parse and any later
        /// em-node siblings are ignored.
        /// </summary>
        private void ParNodeRela(XElement element)
        {

            List<XElement> childnodes = element.Elements().ToList();
            foreach (XElement childnode in childnodes)
            {
                if (childnode.Name == "em-node")
                {
                    ParEMNodeRela(childnode);
                    break;
                }
            }
        }

        /// <summary>
        /// Each section is found by its own pass over the root's children, so the order of sections
        /// in the document does not matter, and only the first element with each name is used.
        /// Relations are parsed last because they look up nodes already added from def-ctlnode.
        /// </summary>
        private void ParAll(XElement rootnode)
        {
            List<XElement> rootchildnodes = rootnode.Elements().ToList();
            XElement xJobTypes = null;
            XElement xCTLNodes = null;
            XElement xNodeRela = null;
            foreach (XElement rootchildnode in rootchildnodes)
            {
                if (rootchildnode.Name == "def-jobtype")
                {
                    xJobTypes = rootchildnode;
                    ParJobTypesNode(xJobTypes);
                    break;
                }
            }
            foreach (XElement rootchildnode in rootchildnodes)
            {
                if (rootchildnode.Name == "def-ctlnode")
                {
                    xCTLNodes = rootchildnode;
                    ParCtlNodesNode(xCTLNodes);
                    break;
                }
            }
            // With no control nodes, every relation lookup would find nothing, so the relation
            // section is skipped.
            if (mDataContainer_CtlNode.List.Count <= 0) return;
            foreach (XElement rootchildnode in rootchildnodes)
            {
                if (rootchildnode.Name == "def-noderela")
                {
                    xNodeRela = rootchildnode;
                    ParNodeRela(xNodeRela);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes one jobtype element per non-system job type, with the same child names
        /// ParJobTypeNode reads, so the output can be parsed back.
        /// </summary>
        private XDocument JobTypesToXml()
        {
            XDocument doc_jobtypes = XDocument.Parse("<def-jobtype></def-jobtype>");
            for (int i = 0; i < mDataContainer_JobType.List.Count; i++)
            {
                XElement element_jobtype = new XElement("jobtype");
                CData_JobType jobtype = mDataContainer_JobType.List[i];
                // System job types are not written; the element created above is discarded for
                // them.
                if (!jobtype.IsSysType)
                {
                    XElement element_typename = new XElement("typename", jobtype.TypeName);
                    element_jobtype.Add(element_typename);
                    XElement element_description = new XElement("description", jobtype.Description);
                    element_jobtype.Add(element_description);
                    XElement element_type = new XElement("type", jobtype.TypeID);
                    element_jobtype.Add(element_type);
                    XElement element_rundrivertype = new XElement("rundrivertype", jobtype.RunDriverMode.ToString());
                    element_jobtype.Add(element_rundrivertype);
                    XElement element_stopdrivertype = new XElement("stopdrivertype", jobtype.StopDriverMode.ToString());
                    element_jobtype.Add(element_stopdrivertype);
                    XElement element_pluginname = new XElement("pluginname", jobtype.PlugName);
                    element_jobtype.Add(element_pluginname);
                    XElement element_stopplugin = new XElement("stopplugin", jobtype.StopPlugin);
                    element_jobtype.Add(element_stopplugin);
                    XElement element_defaultpara = new XElement("defaultpara", jobtype.DefaultPara);
                    element_jobtype.Add(element_defaultpara);
                    XElement element_defaultexppara = new XElement("defaultexppara", jobtype.DefaultExpPara);
                    element_jobtype.Add(element_defaultexppara);
                    XElement element_successv = new XElement("successv", jobtype.SuccessV);
                    element_jobtype.Add(element_successv);
                    XElement element_failedv = new XElement("failedv", jobtype.FailedV);
                    element_jobtype.Add(element_failedv);
                    XElement element_errorv = new XElement("errorv", jobtype.ErrorV);
                    element_jobtype.Add(element_errorv);
                    XElement element_warnningv = new XElement("warnningv", jobtype.WarnningV);
                    element_jobtype.Add(element_warnningv);
                    XElement element_defaultvirres = new XElement("defaultvirres", jobtype.Defaultvirres);
                    element_jobtype.Add(element_defaultvirres);
                    XElement element_relapicname = new XElement("relapicname", jobtype.RelaPicName);
                    element_jobtype.Add(element_relapicname);
                    XElement element_treepicname = new XElement("treepicname", jobtype.TreePicName);
                    element_jobtype.Add(element_treepicname);

                    // Each enable flag is read for the Flow context and written as Y or N.
                    // ParJobTypeNode sets it back with an exact Y test.
                    XElement element_enb_progname = new XElement("enb_progname", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.progname.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_progname);
                    XElement element_enb_para = new XElement("enb_para", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.para.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_para);
                    XElement element_enb_exppara = new XElement("enb_exppara", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.exppara.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_exppara);
                    XElement element_enb_hostuser = new XElement("enb_hostuser", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.hostuser.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_hostuser);
                    XElement element_enb_prevshell = new XElement("enb_prevshell", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.prevshell.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_prevshell);
                    XElement element_enb_nextshell = new XElement("enb_nextshell", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.nextshell.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_nextshell);
                    XElement element_enb_errorv = new XElement("enb_errorv", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.errorv.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_errorv);
                    XElement element_enb_successv = new XElement("enb_successv", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.successv.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_successv);
                    XElement element_enb_failedv = new XElement("enb_failedv", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.failedv.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_failedv);
                    XElement element_enb_warnningv = new XElement("enb_warnningv", mDataContainer_JobType.CheckAttrEnable(ETCCType.Flow, jobtype.TypeName, EJobAttribute.warnningv.ToString()) ? "Y" : "N");
                    element_jobtype.Add(element_enb_warnningv);
                    doc_jobtypes.Root.Add(element_jobtype);
                }
            }

            return doc_jobtypes;
        }

        /// <summary>
        /// Rebuilds the relation tree from each node's CtlNodeType and LastCtlNode, matching
        /// parents by Name. One em-node holds a name for each EM node, and after each name it holds
        /// a srv-node for every server.
        /// </summary>
        private XDocument NodeRelaToXML()
        {
            XDocument doc_noderela = XDocument.Parse("<def-noderela></def-noderela>");
            XElement element_emnode = new XElement("em-node");

            List<CData_CtlNode> emlist = mDataContainer_CtlNode.List.Where<CData_CtlNode>(c => c.CtlNodeType == ECtlNodeType.cntEM).ToList();
            List<CData_CtlNode> srvlist = mDataContainer_CtlNode.List.Where<CData_CtlNode>(c => c.CtlNodeType == ECtlNodeType.cntServer).ToList();
            List<CData_CtlNode> magtlist = mDataContainer_CtlNode.List.Where<CData_CtlNode>(c => c.CtlNodeType == ECtlNodeType.cntMAgent).ToList();
            List<CData_CtlNode> magtlist2 = mDataContainer_CtlNode.List.Where<CData_CtlNode>(c => c.CtlNodeType == ECtlNodeType.cntSAgent).ToList();

            // For example, take EM E, servers S1 and S2, M-agent M1 whose LastCtlNode is S1, and
            // S-agent A1 whose LastCtlNode is M1. They give em-node(name E, srv-node(name S1,
            // magt-node(name M1, sagt-node(name A1))), srv-node(name S2)).
            for (int i = 0; i < emlist.Count; i++)
            {
                XElement element_emnodename = new XElement("name", emlist[i].Name);
                element_emnode.Add(element_emnodename);

                for (int j = 0; j < srvlist.Count; j++)
                {
                    XElement element_srvnode = new XElement("srv-node");
                    XElement element_srvnodename = new XElement("name", srvlist[j].Name);
                    element_srvnode.Add(element_srvnodename);

                    // Each M-agent is built with all its S-agents and is then attached only if its
                    // parent's name equals this server's name.
                    for (int k = 0; k < magtlist.Count; k++)
                    {

                        XElement element_magtnode = new XElement("magt-node");
                        XElement element_magtnodename = new XElement("name", magtlist[k].Name);
                        element_magtnode.Add(element_magtnodename);

                        for (int n = 0; n < magtlist2.Count; n++)
                        {
                            XElement element_magtnode2 = new XElement("sagt-node");
                            XElement element_magtnodename2 = new XElement("name", magtlist2[n].Name);
                            element_magtnode2.Add(element_magtnodename2);
                            // LastCtlNode is dereferenced here and for M-agents below, so every
                            // S-agent and M-agent must have a parent set.
                            if (magtlist2[n].LastCtlNode.Name == magtlist[k].Name)
                                element_magtnode.Add(element_magtnode2);

                        }
                        if (magtlist[k].LastCtlNode.Name == srvlist[j].Name)
                            element_srvnode.Add(element_magtnode);
                    }

                    element_emnode.Add(element_srvnode);
                }

            }
            doc_noderela.Root.Add(element_emnode);
            return doc_noderela;
        }

        /// <summary>
        /// Writes the node's parameters as a def-para element whose children match what ParParaNode
        /// reads.
        /// </summary>
        private XDocument ParasToXML(CData_CtlNode ctlnode)
        {


            XDocument doc_paras = XDocument.Parse("<def-para></def-para>");

            for (int i = 0; i < ctlnode.DataContainer_CtlNodePara.List.Count; i++)
            {
                XElement element_para = new XElement("para", "");
                CData_Para para = ctlnode.DataContainer_CtlNodePara.List[i];
                XElement element_paraname = new XElement("name", para.ParaName);
                element_para.Add(element_paraname);
                XElement element_paravalue = new XElement("value", para.ParaValue);
                element_para.Add(element_paravalue);
                // paratype is written as the enum's name, which ParParaNode maps back through its
                // exact date and comm test.
                XElement element_paratype = new XElement("paratype", para.Type.ToString());
                element_para.Add(element_paratype);

                string value;
                if (para.IsEncryption)
                    value = "Y";
                else
                    value = "N";
                XElement element_paraencry = new XElement("encry", value);
                element_para.Add(element_paraencry);

                XElement element_paradesc = new XElement("desc", para.Desc);


                element_para.Add(element_paradesc);
                doc_paras.Root.Add(element_para);

            }
            return doc_paras;
        }

        /// <summary>
        /// Scans the shared app list and keeps only apps whose owner's Name equals this node's
        /// Name. Apps of two nodes with the same name are therefore written under both nodes.
        /// </summary>
        private XDocument AppsToXML(CData_CtlNode ctlnode)
        {
            XDocument doc_apps = XDocument.Parse("<def-app></def-app>");
            for (int i = 0; i < mDataContainer_App.List.Count; i++)
            {
                CData_App cdata = mDataContainer_App.List[i];
                // Each app's CtlNode is dereferenced, so every app in the list needs an owner.
                // ParAppNode always sets one.
                if (ctlnode.Name != cdata.CtlNode.Name)
                    continue;
                XElement element_app = new XElement("app");
                XElement element_appid = new XElement("appid", cdata.AppID);
                element_app.Add(element_appid);
                XElement element_appname = new XElement("name", cdata.AppName);
                element_app.Add(element_appname);
                XElement element_appdec = new XElement("bz", cdata.AppBZ);
                element_app.Add(element_appdec);
                doc_apps.Root.Add(element_app);
            }
            return doc_apps;
        }

        /// <summary>
        /// Writes each control node with the fields ParCtlNodeNode reads, plus its apps and
        /// parameters nested as def-app and def-para, which the parser picks up again.
        /// </summary>
        private XDocument CtlNodesToXML()
        {
            XDocument doc_ctlnodes = XDocument.Parse("<def-ctlnode></def-ctlnode>");

            for (int i = 0; i < mDataContainer_CtlNode.List.Count; i++)
            {
                CData_CtlNode ctlnode = mDataContainer_CtlNode.List[i];

                XElement element_ctlnode = new XElement("ctlnode");
                XElement element_ctlnodeid = new XElement("id", ctlnode.CtlID);
                element_ctlnode.Add(element_ctlnodeid);
                XElement element_ctlnodename = new XElement("name", ctlnode.Name);
                element_ctlnode.Add(element_ctlnodename);
                XElement element_ctlnodedec = new XElement("desc", ctlnode.Desc);
                element_ctlnode.Add(element_ctlnodedec);
                XElement element_ctlnodeip = new XElement("ip", ctlnode.IP);
                element_ctlnode.Add(element_ctlnodeip);
                XElement element_ctlnodeport = new XElement("port", ctlnode.Port);
                element_ctlnode.Add(element_ctlnodeport);
                XElement element_ctlnodeenable = new XElement("enable", ctlnode.Enable.ToString());
                element_ctlnode.Add(element_ctlnodeenable);
                XElement element_ctlnoderunmaxnum = new XElement("runmaxnum", ctlnode.MaxParallel);
                element_ctlnode.Add(element_ctlnoderunmaxnum);
                XElement element_ctlnodemaxvirresval = new XElement("maxvirresval", ctlnode.Maxvirresval);
                element_ctlnode.Add(element_ctlnodemaxvirresval);
                XElement element_ctlnodeerrdelay = new XElement("errdelay", ctlnode.ResetErrorInterval);
                element_ctlnode.Add(element_ctlnodeerrdelay);
                // msgcommlog, msgscancel, vjobflag, vjobrtime and plugmaxnum are written empty,
                // and ParCtlNodeNode does not read them back.
                XElement element_ctlnodemsgcommlog = new XElement("msgcommlog", "");
                element_ctlnode.Add(element_ctlnodemsgcommlog);
                XElement element_ctlnodemsgscancel = new XElement("msgscancel", "");
                element_ctlnode.Add(element_ctlnodemsgscancel);
                XElement element_ctlnodelogsavedays = new XElement("logsavedays", ctlnode.LogSaveDays);
                element_ctlnode.Add(element_ctlnodelogsavedays);
                XElement element_ctlnodevjobflag = new XElement("vjobflag", "");
                element_ctlnode.Add(element_ctlnodevjobflag);
                XElement element_ctlnodevjobrtime = new XElement("vjobrtime", "");
                element_ctlnode.Add(element_ctlnodevjobrtime);
                XElement element_ctlnodeplugmaxnum = new XElement("plugmaxnum", "");
                element_ctlnode.Add(element_ctlnodeplugmaxnum);
                XElement element_ctlnodehissavedays = new XElement("hissavedays", ctlnode.HisSaveDays);
                element_ctlnode.Add(element_ctlnodehissavedays);
                XElement element_ctlnodescandelay = new XElement("scandelay", ctlnode.ScanProcInterval);
                element_ctlnode.Add(element_ctlnodescandelay);
                XDocument doc_apps = AppsToXML(ctlnode);
                element_ctlnode.Add(doc_apps.Root);
                XDocument doc_paras = ParasToXML(ctlnode);
                element_ctlnode.Add(doc_paras.Root);
                doc_ctlnodes.Root.Add(element_ctlnode);
            }
            return doc_ctlnodes;
        }

        /// <summary>
        /// 将CIRXml转换为内部变量
        /// </summary>
        /// <param name="xmlstring"></param>
        public void ConvertFromXML(string xmlstring)
        {
            // Control nodes and apps are cleared before parsing, but job types are not. If the
            // text fails to parse, the cleared lists stay empty.
            mDataContainer_CtlNode.List.Clear();
            mDataContainer_App.List.Clear();

            XElement rootnode = GetRootNodeForCFG(xmlstring);
            ParAll(rootnode);
        }

        /// <summary>
        /// 将内存转换为CIRXml
        /// </summary>
        /// <returns></returns>
        public string ConvertToXml()
        {
            // The three sections are appended in the order job types, control nodes, relations.
            // XDocument.ToString returns indented text without an XML declaration.
            XDocument doc = XDocument.Parse("<taskctl-cir></taskctl-cir>");
            //工作类型转Xml
            XDocument tmpDoc = JobTypesToXml();
            doc.Root.Add(tmpDoc.Root);
            //控制节点定义转Xml
            tmpDoc = CtlNodesToXML();
            doc.Root.Add(tmpDoc.Root);
            //节点关系转Xml
            tmpDoc = NodeRelaToXML();
            doc.Root.Add(tmpDoc.Root);
            return doc.ToString();
        }
        /// <summary>
        /// 类的构造函数
        /// </summary>
        public CIRParCTLConfig(CDataContainer_CtlNode mContainer_CtlNode, CDataContainer_JobType mContainer_JobType, CDataContainer_App mContainer_App)
        {
            // The containers are stored without null checks, so a null container only fails when a
            // parse or write first uses it.
            this.mDataContainer_CtlNode = mContainer_CtlNode;
            this.mDataContainer_JobType = mContainer_JobType;
            this.mDataContainer_App = mContainer_App;
        }
    }
}
