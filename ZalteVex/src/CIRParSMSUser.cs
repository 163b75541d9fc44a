/*
 * Converts SMS notification users between a container and an XML document rooted at smsusers.
 * LoadXML parses the text, clears the container, keeps the sendsmscmd text, and builds one user
 * per smsuser element, each with a telecode, a name, an event list and monitored flows.
 * ConvertToXML writes sendsmscmd first and then each user with its events and moniflows, omitting
 * a flow name when it is empty. The constructor supplies the container, which is cleared and
 * filled in place.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using FensaNia;

namespace ZalteVex 
{
    /// <summary>
    /// xml文件(短信用户-smsusers.ext)与用户短信信息类之间的互转
    /// </summary>
    public class CIRParSMSUser
    {
        /// <summary>
        /// 短信用户集
        /// </summary>
        private CDataContainer_SMSUser mCDataContainer_SMSUser = null;
        /// <summary>
        /// 短信用户集(内存数据)
        /// </summary>
        /// <param name="xmlstring"></param>
        public void LoadXML( string xmlstring )
        {
            // Malformed text throws CIRException before the container is cleared, so existing
            // users survive a failed load.
            XElement eleRoot = GetRootNodeForXML( xmlstring );
            if( eleRoot == null )
                return;

            mCDataContainer_SMSUser.Clear();

            var eles = eleRoot.Elements().ToList();
            foreach( var ele in eles )
            {
                // If sendsmscmd appears more than once, the last value is kept; root children
                // other than sendsmscmd and smsuser are ignored.
                if( ele.Name.LocalName == "sendsmscmd" )
                {
                    mCDataContainer_SMSUser.SendSMSCMD = ele.Value;
                }
                else if( ele.Name.LocalName == "smsuser" )
                {
                    ParseUser( ele );
                }
            }
        }
        /// <summary>
        /// 短信用户集转xml字符串
        /// </summary>
        /// <returns></returns>
        public string ConvertToXML()
        {
            XDocument xdoc = XDocument.Parse( "<smsusers></smsusers>" );
            // A null command is written as an empty element, which LoadXML reads back as an empty
            // string.
            XElement element_sendsmscmd = new XElement( "sendsmscmd", mCDataContainer_SMSUser.SendSMSCMD ?? string.Empty );
            xdoc.Root.Add( element_sendsmscmd );
            foreach (CData_SMSUser _user in mCDataContainer_SMSUser.List)
            {
                XDocument xdoc_user = GetSMSUserXML( _user );
                xdoc.Root.Add( xdoc_user.Root );
            }
            // Returns only the root element's markup, without an XML declaration.
            return xdoc.Root.ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mCDataContainer_SMSUser"></param>
        public CIRParSMSUser( CDataContainer_SMSUser mCDataContainer_SMSUser )
        {
            this.mCDataContainer_SMSUser = mCDataContainer_SMSUser;
        }

        #region xml->类
        /// <summary>
        /// 转成Root节点
        /// </summary>
        /// <param name="xmlstring"></param>
        /// <returns></returns>
        private XElement GetRootNodeForXML( string xmlstring )
        {
            try
            {
                // Any parse error, including empty input, is rethrown as a CIRException of type
                // etyCIRSysErr.
                return XDocument.Parse( xmlstring, LoadOptions.SetLineInfo ).Root;
            }
            catch( Exception )
            {
                throw new CIRException( "初始化短信用户信息失败", EExcptionType.etyCIRSysErr );
            }
        }
        /// <summary>
        /// 解析出User
        /// </summary>
        /// <param name="element"></param>
        private void ParseUser( XElement element )
        {
            // Only the telecode, username, smsevents and moniflows children are read; others are
            // skipped.
            CData_SMSUser _cData_SMSUser = new CData_SMSUser( mCDataContainer_SMSUser );
            foreach (XElement child in element.Elements().ToList())
            {
                switch( child.Name.LocalName )
                {
                    case "telecode":
                        _cData_SMSUser.TeleCode = child.Value;
                        break;
                    case "username":
                        _cData_SMSUser.UserName = child.Value;
                        break;
                    case "smsevents":
                        // Every child of smsevents, whatever its name, contributes its text as one
                        // event, so the event elements written by GetSMSUserXML read back in their
                        // written order.
                        foreach (XElement ele_code in child.Elements().ToList())
                        {
                            _cData_SMSUser.AddEvent( ele_code.Value );
                        }
                        break;
                    case "moniflows":
                        ParseMoniFlows( child, _cData_SMSUser );
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 解析出MoniFlows
        /// </summary>
        /// <param name="element"></param>
        /// <param name="smsUser"></param>
        private void ParseMoniFlows( XElement element, CData_SMSUser smsUser )
        {
            // Each child of moniflows, whatever its name, is parsed as one monitored flow.
            foreach (XElement child in element.Elements().ToList())
            {
                ParseMoniFlow( child, smsUser );
            }
        }
        /// <summary>
        /// 解析出MoniFlow
        /// </summary>
        /// <param name="element"></param>
        /// <param name="smsUser"></param>
        private void ParseMoniFlow( XElement element, CData_SMSUser smsUser )
        {
            // svrid, appname and flowname may come in any order. A missing flowname, as
            // GetMoniFlowXML produces for an empty name, leaves the object's default value.
            CData_SMSMoniFlow _cData_SMSFlow = new CData_SMSMoniFlow( smsUser.CDataContainer_SMSMoniFlow );
            foreach (XElement child in element.Elements().ToList())
            {
                if( child.Name.LocalName == "svrid" )
                {
                    _cData_SMSFlow.SvrID = child.Value;
                }
                else if( child.Name.LocalName == "appname" )
                {
                    _cData_SMSFlow.AppName = child.Value;
                }
                else if( child.Name.LocalName == "flowname" )
                {
                    _cData_SMSFlow.FlowName = child.Value;
                }
            }
        }
        #endregion
        #region 类->xml
        /// <summary>
        /// 类转成User-xml
        /// </summary>
        /// <param name="smsUser"></param>
        /// <returns></returns>
        private XDocument GetSMSUserXML( CData_SMSUser smsUser )
        {
            XDocument xdoc = XDocument.Parse( "<smsuser></smsuser>" );
            XElement ele_telecode = new XElement( "telecode", smsUser.TeleCode );
            xdoc.Root.Add( ele_telecode );
            XElement ele_username = new XElement( "username", smsUser.UserName );
            xdoc.Root.Add( ele_username );

            XElement xsmsevents = new XElement("smsevents");
            // Each event is written as the text of an <event> element, so markup characters such
            // as < or & are escaped.
            smsUser.Events.ForEach( c => xsmsevents.Add( new XElement( "event", c.ToString() ) ) );
            xdoc.Root.Add( xsmsevents ); 

            XElement ele_moniflows = this.GetMoniFlowsXML( smsUser.CDataContainer_SMSMoniFlow ).Root;
            xdoc.Root.Add( ele_moniflows );
            return xdoc;
        }
        /// <summary>
        /// 类转成MoniFlows-xml
        /// </summary>
        /// <param name="mCDataContainer_SMSMoniFlow"></param>
        /// <returns></returns>
        private XDocument GetMoniFlowsXML( CDataContainer_SMSMoniFlow mCDataContainer_SMSMoniFlow )
        {
            XDocument xdoc = XDocument.Parse( "<moniflows></moniflows>" );
            foreach (CData_SMSMoniFlow _moni_flow in mCDataContainer_SMSMoniFlow.List)
            {
                xdoc.Root.Add( GetMoniFlowXML( _moni_flow ).Root );
            }
            return xdoc;
        }
        /// <summary>
        /// 类转成MoniFlow-xml
        /// </summary>
        /// <param name="moniFlow"></param>
        /// <returns></returns>
        private XDocument GetMoniFlowXML( CData_SMSMoniFlow moniFlow )
        {
            XDocument xdoc = XDocument.Parse( "<moniflow></moniflow>" );
            XElement ele_svrid = new XElement( "svrid", moniFlow.SvrID );
            xdoc.Root.Add( ele_svrid );
            XElement ele_appname = new XElement( "appname", moniFlow.AppName );
            xdoc.Root.Add( ele_appname );
            // flowname is omitted for a null or empty name, so readers must treat that element as
            // optional.
            if( !string.IsNullOrEmpty( moniFlow.FlowName ) )
            {
                XElement ele_flowname = new XElement( "flowname", moniFlow.FlowName );
                xdoc.Root.Add( ele_flowname );
            }
            return xdoc;
        }
        #endregion
    }
}
