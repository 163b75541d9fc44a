/*
 * Converts a flow definition between a CData_Flow object graph and an XML string rooted at
 * def-flow. ConvertFromXML parses the text, seeds a new flow with default ownership and batch
 * values, and calls ParseFlow. ParseFlow reads the scalar children, hands the def-module and
 * def-para sections to ParseModules and ParseParas, and then resolves the start module by name.
 * ConvertToXML stores the given flow in the same mFlow field, and FlowToXML builds the document
 * back, nesting the output of ModuleToXML and FlowParaToXML. The mFlow field and the start-module
 * name are instance state shared by the helpers, and each public call replaces mFlow before the
 * helpers read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 解析xml(平台png配置文件/CIRFlow数据交换文件/SVR绑定信息)
    /// </summary>
    [Serializable]
    public class CIRParFlowFile
    {
        /// <summary>
        /// 启动模块名
        /// </summary>
        private string mStartModulName;
        /// <summary>
        /// 交换作业
        /// </summary>
        private CData_Flow mFlow = null;
        /// <summary>
        /// 参数内容到xml
        /// </summary>
        /// <param name="mContainer_Para"></param>
        /// <returns></returns>
        private XDocument FlowParaToXML( CDataContainer_Para mContainer_Para )
        {
            // Builds one para element per list entry, in list order, each with the children name,
            // value, paratype, encry and desc in that order; an empty list yields a bare def-para
            // root. string.Format with no arguments returns the literal unchanged.
            XDocument xdoc = XDocument.Parse( string.Format( @"<def-para></def-para>" ) );
            for (int i = 0; i < mContainer_Para.List.Count ; i ++)
            {
                CData_Para para = mContainer_Para.List[i];

                XElement ele_Para = new XElement( "para", "" );

                XElement ele_Para_Name = new XElement( "name", para.ParaName );
                ele_Para.Add( ele_Para_Name );

                XElement ele_Para_Value = new XElement( "value", para.ParaValue );
                ele_Para.Add( ele_Para_Value );

                string _tempstr = "";
                // The cont and date types are written by name, and every other ParaType value is
                // written as comm. ParsePara reverses this but treats any unrecognised text as
                // cont, so a value such as Comm becomes cont when read back.
                if (para.Type == ParaType.cont)
                {
                    _tempstr = "cont";
                }
                else if (para.Type == ParaType.date)
                {
                    _tempstr = "date";
                }
                else
                { 
                    _tempstr = "comm";
                }

                XElement element_paratype = new XElement( "paratype", _tempstr);
                ele_Para.Add(element_paratype);

                string _tempstr_encry = "";
                // Encryption is written as upper-case Y or N; ParsePara compares
                // case-insensitively against y, so Y reads back as true.
                if (para.IsEncryption)
                {
                    _tempstr_encry = "Y";
                }
                else
                { 
                    _tempstr_encry = "N";
                }
                XElement element_encry = new XElement("encry", _tempstr_encry);
                ele_Para.Add(element_encry);

                XElement element_desc = new XElement("desc", para.Desc);
                ele_Para.Add(element_desc);

                xdoc.Root.Add( ele_Para );
            }
            return xdoc;
        }
        /// <summary>
        /// 模块到xml
        /// </summary>
        /// <param name="mContainer_Modul"></param>
        /// <returns></returns>
        private XDocument ModuleToXML( CDataContainer_Modul mContainer_Modul )
        {
            // Each module becomes a module element holding only name and desc, which are the two
            // children ParseModule reads back.
            XDocument xdoc = XDocument.Parse(@"<def-module></def-module>");
            for (int i = 0; i < mContainer_Modul.List.Count ; i ++)
            {
                CData_Modul module = mContainer_Modul.List[i];

                XElement ele_Module = new XElement( "module", "" );

                XElement ele_Module_Name = new XElement( "name", module.ModulName );
                ele_Module.Add( ele_Module_Name );

                XElement ele_Module_Desc = new XElement( "desc", module.Desc );
                ele_Module.Add( ele_Module_Desc );
                 
                xdoc.Root.Add( ele_Module );
            }
            return xdoc;
        }
        /// <summary>
        /// 作业到xml
        /// </summary>
        /// <returns></returns>
        private XDocument FlowToXML()
        {
            XDocument mAssemble_Flow = XDocument.Parse(@"<def-flow></def-flow>");
            // With no flow set, the result is the bare def-flow root with no children.
            if (mFlow != null)
            {
                // The application id comes from the flow's grandparent through two Parent links;
                // ParseFlow has no appid case, so this value is ignored when the text is read
                // back.
                XElement ele_AppID = new XElement( "appid", mFlow.Parent.Parent.AppID );
                mAssemble_Flow.Root.Add( ele_AppID );
                // Written from AppName, while ParseFlow stores the appname element into
                // InitAppName.
                XElement ele_AppName = new XElement("appname", mFlow.AppName);
                mAssemble_Flow.Root.Add( ele_AppName );

                XElement ele_FlowID = new XElement( "flowid", mFlow.FlowID );
                mAssemble_Flow.Root.Add( ele_FlowID );
                XElement ele_FlowName = new XElement( "flowname", mFlow.FlowName );
                mAssemble_Flow.Root.Add( ele_FlowName );
                XElement ele_Desc = new XElement( "desc", mFlow.Desc );
                mAssemble_Flow.Root.Add( ele_Desc );

                XElement ele_FlowState = new XElement( "flowstate");
                // Each state is written under its enum member name, which is the exact text
                // ParseFlow switches on. A State value outside these ten cases leaves flowstate
                // empty, and ParseFlow turns empty text into fstInit.
                switch(mFlow.State)
                {
                    case EFlowState.fstInit:
                        ele_FlowState.Value = "fstInit"; //"初始化";
                        break;
                    case EFlowState.fstPause:
                        ele_FlowState.Value = "fstPause"; //"暂停";
                        break;
                    case EFlowState.fstRunning:
                        ele_FlowState.Value = "fstRunning"; //"执行中";
                        break;
                    case EFlowState.fstBeginning:
                        ele_FlowState.Value = "fstBeginning"; //"初始化";
                        break;
                    case EFlowState.fstEndding:
                        ele_FlowState.Value = "fstEndding"; //"正常结束";
                        break;
                    case EFlowState.fstIdle:
                        ele_FlowState.Value = "fstIdle"; //"空闲";
                        break;
                    case EFlowState.fstQuit:
                        ele_FlowState.Value = "fstQuit"; //"意外退出";
                        break;
                    case EFlowState.fstEnd:
                        ele_FlowState.Value = "fstEnd"; //"正常退出";
                        break;
                    case EFlowState.fstQuitting:
                        ele_FlowState.Value = "fstQuitting"; //"正在退出";
                        break;
                    case EFlowState.fstLock:
                        ele_FlowState.Value = "fstLock"; //"锁定";
                        break;
                }
                mAssemble_Flow.Root.Add( ele_FlowState );

                // StartModul is dereferenced for its name, so the flow needs a start module set
                // before conversion.
                XElement ele_StartModule = new XElement( "startmodule", mFlow.StartModul.ModulName );
                mAssemble_Flow.Root.Add( ele_StartModule );
                XElement ele_Privilege = new XElement( "pri_rwx", mFlow.Privilege );
                mAssemble_Flow.Root.Add( ele_Privilege );
                XElement ele_CtlBatch = new XElement( "ctlbatch", mFlow.CtlBatch );
                mAssemble_Flow.Root.Add( ele_CtlBatch );
                XElement ele_CreateUser = new XElement( "createuser", mFlow.CreateUser );
                mAssemble_Flow.Root.Add( ele_CreateUser );
                XElement ele_UserGroups = new XElement( "usergroups", mFlow.UserGroups );
                mAssemble_Flow.Root.Add( ele_UserGroups );
                XElement ele_Owners = new XElement( "owners", mFlow.Owners );
                mAssemble_Flow.Root.Add( ele_Owners );
                XElement ele_CreateTime = new XElement( "createtime", mFlow.CreateTime );
                mAssemble_Flow.Root.Add( ele_CreateTime );
                XElement ele_MaxJob = new XElement( "maxjob", mFlow.MaxJob );
                mAssemble_Flow.Root.Add( ele_MaxJob );
                XElement ele_LogSaveDays = new XElement( "logsavedays", mFlow.LogSaveDays );
                mAssemble_Flow.Root.Add( ele_LogSaveDays );

                XElement ele_IsSubFlow = new XElement("issubflow");
                // Upper-case Y or N here matches the exact, case-sensitive Y and N checks in
                // ParseFlow.
                ele_IsSubFlow.Value = mFlow.IsSubFlow ? "Y" : "N"; //是否管线
                mAssemble_Flow.Root.Add( ele_IsSubFlow );

                XElement ele_FlowType = new XElement("flowtype");
                // The flow type is stored as its underlying integer; for example, a member with
                // value 2 is written as 2, and ParseFlow casts int.Parse of that text back to
                // ETCCType.
                ele_FlowType.Value = ( (int)(mFlow.MFlowType)).ToString();
                mAssemble_Flow.Root.Add( ele_FlowType );

                // The module and parameter sections are appended after all scalar elements. Each
                // root already belongs to its own XDocument, so LINQ to XML adds a copy rather
                // than moving it.
                XDocument mDocument_Module = this.ModuleToXML( mFlow.DataContainer_Modul );
                mAssemble_Flow.Root.Add( mDocument_Module.Root );
                XDocument mDocument_Flow_Para = this.FlowParaToXML( mFlow.DataContainer_FlowPara );
                mAssemble_Flow.Root.Add( mDocument_Flow_Para.Root );
            }
            return mAssemble_Flow;
        }

        /// <summary>
        /// 解析CIRPara.para
        /// </summary>
        /// <param name="root"></param>
        private void ParsePara( XElement root )
        {
            // Starts from a fresh StructPara and overwrites one field per recognised child.
            // Unknown children are skipped, and a missing child leaves that field at its
            // StructPara default.
            var eles = root.Elements().ToList();
            StructPara para = new StructPara();
            foreach( var ele in eles )
            {
                switch( ele.Name.LocalName )
                {
                    case "name":
                        para.ParaName = ele.Value;
                        break;
                    case "value":
                        para.ParaValue = ele.Value;
                        break;
                    case "paratype":
                        // Exact, case-sensitive match: comm and date map to their types, and any
                        // other text, including an empty value, becomes cont.
                        if( ele.Value == "comm" )
                            para.ParaType = ParaType.comm;
                        else if (ele.Value == "date")
                            para.ParaType = ParaType.date;
                        else
                            para.ParaType = ParaType.cont;
                        break;
                    case "encry":
                        // Lower-casing first means Y and y both count as encrypted; any other
                        // text, such as N or an empty value, means not encrypted.
                        para.IsEncryption = ele.Value.ToLower() == "y";
                        break;
                    case "desc":
                        para.Desc = ele.Value;
                        break;
                    default:
                        break;
                }
            }
            // Every para element produces one entry, even one with no name child.
            mFlow.DataContainer_FlowPara.Add( para );
        }

        /// <summary>
        /// 解析def-Para
        /// </summary>
        /// <param name="root"></param>
        private void ParseParas( XElement root )
        {
            var eles = root.Elements().ToList();
            // The parameter container is cleared before it is refilled, so parameters present
            // before the load are replaced rather than merged.
            mFlow.DataContainer_FlowPara.clear();
            foreach( XElement ele in eles )
            {
                // The XName comparison matches only an unqualified para element, unlike ParseFlow,
                // which matches on the local name. Other children of def-para are ignored.
                if( ele.Name == "para" )
                    ParsePara( ele );
            }
        }
        /// <summary>
        /// 解析module
        /// </summary>
        /// <param name="root"></param>
        private void ParseModule( XElement root )
        {
            var eles = root.Elements().ToList();
            // Name and desc may come in either order because the description is applied after the
            // loop.
            string _desc = string.Empty;
            CData_Modul _module = null;
            foreach( var ele in eles )
            {
                if( ele.Name == "name" )
                {
                    // Each name child creates a module through the container. A module element
                    // with two names therefore creates two modules, and only the last one receives
                    // the description.
                    _module = mFlow.DataContainer_Modul.Create( ele.Value );
                }
                else if( ele.Name == "desc" )
                {
                    _desc = ele.Value;
                }
            }
            // A module element without a name creates nothing, and its description is discarded.
            if( _module != null )
                _module.Desc = _desc;
        }

        /// <summary>
        /// 解析def-module
        /// </summary>
        /// <param name="root"></param>
        private void ParseModules( XElement root )
        {
            var eles = root.Elements().ToList();
            foreach( var xele in eles )
            {
                if( xele.Name == "module" )
                {
                    ParseModule( xele );
                }
            }
        }
        /// <summary>
        /// 解析Flow
        /// </summary>
        /// <param name="root"></param>
        private void ParseFlow( XElement root )
        {
            // Reads the flow's children in document order. The def-para and def-module sections
            // are only remembered here and parsed after the loop, so their position among the
            // other elements does not matter.
            var eles = root.Elements().ToList();
            XElement xcode = null, xmodule = null;
            foreach (var ele in eles)
            {
                // Matching on LocalName ignores any namespace on the child elements; unknown names
                // fall through to the empty default.
                switch( ele.Name.LocalName )
                {
                    case "appname":
                        mFlow.InitAppName = ele.Value;
                        break;
                    case "flowname":
                        mFlow.FlowName = ele.Value; // CIRFlowPE123
                        break;
                    case "flowid":
                        // int.Parse throws on empty or non-numeric text for flowid, maxjob,
                        // logsavedays and flowtype. The try in ConvertFromXML covers only
                        // XDocument.Parse, so that exception reaches its caller.
                        mFlow.FlowID = int.Parse( ele.Value );
                        break;
                    case "desc":
                        mFlow.Desc = ele.Value; // *金审系统通用交换作业
                        break;
                    case "maxjob":
                        mFlow.MaxJob = int.Parse( ele.Value );
                        break;
                    case "logsavedays":
                        mFlow.LogSaveDays = int.Parse( ele.Value );
                        break;
                    case "flowtype":
                        // The integer is cast to ETCCType without a range check, so a number with
                        // no named member still becomes an ETCCType value.
                        mFlow.MFlowType = (ETCCType) ( int.Parse( ele.Value ) );
                        break;
                    case "flowstate":
                        switch(ele.Value)
                        { 
                            case "fstInit":
                                mFlow.State = EFlowState.fstInit; //"初始化";
                                break;
                            case "fstPause":
                                mFlow.State = EFlowState.fstPause; //"暂停";
                                break;
                            case "fstRunning":
                                mFlow.State = EFlowState.fstRunning; //"执行中";
                                break;
                            case "fstBeginning":
                                mFlow.State = EFlowState.fstBeginning; //"初始化";
                                break;
                            case "fstEndding":
                                mFlow.State = EFlowState.fstEndding; //"正常结束";
                                break;
                            case "fstIdle":
                                mFlow.State = EFlowState.fstIdle; //"空闲";
                                break;
                            case "fstQuit":
                                mFlow.State = EFlowState.fstQuit; //"意外退出";
                                break;
                            case "fstEnd":
                                mFlow.State = EFlowState.fstEnd; //"正常退出";
                                break;
                            case "fstQuitting":
                                mFlow.State = EFlowState.fstQuitting; //"正在退出";
                                break;
                            case "fstLock":
                                mFlow.State = EFlowState.fstLock; //"锁定";
                                break;
                            // Unrecognised or empty state text falls back to fstInit.
                            default :
                                mFlow.State = EFlowState.fstInit;
                                break;
                        }
                        break;
                    case "startmodule":
                        // Only the name is kept here; the module object is looked up after the
                        // modules have been parsed.
                        mStartModulName = ele.Value;
                        break;
                    case "workdateparaname":
                        // Lower-cased on read; FlowToXML writes no workdateparaname element.
                        mFlow.WorkDateParaName = ele.Value.ToLower();
                        break;
                    case "issubflow":
                        // Only an exact Y or N changes IsSubFlow; any other text leaves the value
                        // already on the flow.
                        if (ele.Value == "Y")
                        {
                            mFlow.IsSubFlow = true;
                        }
                        else if (ele.Value == "N")
                        {
                            mFlow.IsSubFlow = false;
                        }
                        break;
                    case "def-para":
                        // If def-para or def-module appears more than once, the last occurrence
                        // wins because the variable is overwritten.
                        xcode = ele;
                        break;
                    case "def-module":
                        xmodule = ele;
                        break;
                    case "ctlbatch":
                        // These overwrite the defaults that ConvertFromXML sets before calling
                        // ParseFlow; when an element is absent, its default stays.
                        mFlow.CtlBatch = ele.Value;
                        break;
                    case "pri_rwx":
                        mFlow.Privilege = ele.Value;
                        break;
                    case "createuser":
                        mFlow.CreateUser = ele.Value;
                        break;
                    case "usergroups":
                        mFlow.UserGroups = ele.Value;
                        break;
                    case "owners":
                        mFlow.Owners = ele.Value;
                        break;
                    case "createtime":
                        mFlow.CreateTime = ele.Value;
                        break;
                    default:
                        break;
                }
            }

            // Modules are parsed before the start-module lookup below, so the name can resolve to
            // a module created from this document.
            if (xmodule != null)
                ParseModules(xmodule);
            if (xcode != null)
                ParseParas(xcode);
            // GetByName receives the name stored from the startmodule element and looks it up in
            // the flow's module container.
            mFlow.StartModul = mFlow.DataContainer_Modul.GetByName(mStartModulName);
        }

        /// <summary>
        /// 连接作业
        /// </summary>
        /// <param name="xmlstring"></param>
        /// <returns></returns>
        public CData_Flow ConvertFromXML( string xmlstring )
        {
            XElement eleRoot = null;
            // The new flow replaces any previous one before parsing, so even a failed parse leaves
            // mFlow pointing at an empty flow rather than at the last result.
            mFlow = new CData_Flow();
            try
            {
                // XDocument.Parse throws on empty text or malformed markup. That case shows an
                // error box and returns null instead of throwing.
                eleRoot = XDocument.Parse( xmlstring ).Root;
            }
            catch (Exception)
            {
                CIRMessageBox.ShowError( "文件存在不可识别的字符!" );
                return null;
            }
            
            // Defaults are assigned before ParseFlow, so ctlbatch, createtime, usergroups,
            // createuser, pri_rwx and owners elements in the XML override them.
            mFlow.CtlBatch = "$(sdpath)01";
            // Stored as "yyyyMMddHHmmss", the 24-hour form that CData_Flow uses.
            mFlow.CreateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            mFlow.UserGroups = "admin,";
            mFlow.CreateUser = "admin";
            mFlow.Privilege = "rwxrwxrwx";
            mFlow.Owners = "admin,";
            // ParseFlow does not check the root element's name, so any well-formed root is read as
            // a flow.
            ParseFlow( eleRoot );
            return mFlow;
        }
        /// <summary>
        /// 转成xml字符串
        /// </summary>
        /// <param name="mData_Flow"></param>
        /// <returns></returns>
        public string ConvertToXML( CData_Flow mData_Flow )
        {
            // The supplied flow becomes the shared mFlow that FlowToXML reads, so a later
            // ConvertToXML or ConvertFromXML call on this instance replaces it.
            mFlow = mData_Flow;
            // XDocument.ToString returns indented markup without any XML declaration.
            return this.FlowToXML().ToString();
        }
    }
}
