/*
 * Converts user and group permission data between two in-memory containers and an XML document
 * rooted at groupuser, with groups and users sections. LoadXML parses the text, clears both
 * containers, and walks the sections in document order. It builds groups with their
 * per-application rights, and users whose group memberships are resolved by name against the
 * groups already loaded. ConvertToXML does the reverse and writes groups before users, so its own
 * output reloads with memberships intact. The constructor supplies the containers, and this class
 * fills or reads them through the stored references.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// xml文件(权限文件-ucode.ext)与用户组织机构类之间的互转
    /// </summary>
    public class CIRParGroupUser
    {
        /// <summary>
        /// 组数据
        /// </summary>
        private CDataContainer_Group mCDataContainer_Group = null;
        /// <summary>
        /// 用户数据
        /// </summary>
        private CDataContainer_User mCDataContainer_User = null;
        /// <summary>
        /// xml字符串装载到类中
        /// </summary>
        /// <param name="xmlstring"></param>
        public void LoadXML( string xmlstring )
        {
            // A parse failure throws CIRException from GetRootNodeForXML before anything is
            // cleared, so existing data survives malformed input.
            XElement eleRoot = GetRootNodeForXML( xmlstring );
            if( eleRoot == null )
                return;

            // Both containers are emptied, so a load replaces their contents rather than merging
            // into them.
            mCDataContainer_Group.Clear();
            mCDataContainer_User.Clear();

            var eles = eleRoot.Elements().ToList();
            // Sections are handled in document order. Users resolve groups by name, so if the
            // users section comes before groups, the lookups find nothing and those memberships
            // are not recorded.
            foreach( var ele in eles )
            {
                if( ele.Name.LocalName == "groups" )
                {
                    ParseGroups( ele );
                }
                else if( ele.Name.LocalName == "users" )
                {
                    ParseUsers( ele );
                }
            }
        }
        /// <summary>
        /// 类转成xml字符串
        /// </summary>
        /// <returns></returns>
        public string ConvertToXML()
        {
            // groups is appended before users, which is the order LoadXML needs to resolve
            // memberships.
            XDocument xdoc = XDocument.Parse( "<groupuser></groupuser>" );

            XDocument xdoc_groups = GetGroupsXML();
            xdoc.Root.Add( xdoc_groups.Root );

            XDocument xdoc_users = GetUsersXML();
            xdoc.Root.Add( xdoc_users.Root );

            // Returns only the root element's markup, without an XML declaration.
            return xdoc.Root.ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mCDataContainer_Group"></param>
        /// <param name="mCDataContainer_User"></param>
        public CIRParGroupUser( CDataContainer_Group mCDataContainer_Group, CDataContainer_User mCDataContainer_User )
        {
            this.mCDataContainer_Group = mCDataContainer_Group;
            this.mCDataContainer_User = mCDataContainer_User;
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
                throw new CIRException( "初始化用户信息失败", EExcptionType.etyCIRSysErr );
            }
        }
        /// <summary>
        /// 解析出Groups
        /// </summary>
        /// <param name="element"></param>
        private void ParseGroups( XElement element )
        {
            // Every child is treated as a group, whatever its element name.
            foreach (XElement child in element.Elements().ToList())
            {
                ParseGroup( child );
            }
        }
        /// <summary>
        /// 解析出Group
        /// </summary>
        /// <param name="element"></param>
        private void ParseGroup( XElement element )
        {
            CData_Group _cData_Group = new CData_Group( mCDataContainer_Group );
            foreach (XElement child in element.Elements().ToList())
            {
                if( child.Name.LocalName == "groupname" )
                {
                    _cData_Group.GroupName = child.Value;
                }
                else if( child.Name.LocalName == "desc" )
                {
                    _cData_Group.Desc = child.Value;
                }
                else if( child.Name.LocalName == "admin_pri" )
                {
                    // Any value other than N, compared case-insensitively, grants the right. An
                    // empty element or text such as no (upper-cased to NO) therefore gives true,
                    // and GetGroupXML always writes Y or N.
                    _cData_Group.Admin_pri = ( child.Value?.ToUpper() != "N" ); //向下兼容
                }
                else if( child.Name.LocalName == "designer_pri" )
                {
                    _cData_Group.Designer_pri = ( child.Value?.ToUpper() != "N" );
                }
                else if( child.Name.LocalName == "monitor_pri" )
                {
                    _cData_Group.Monitor_pri = ( child.Value?.ToUpper() != "N" );
                }
                else if( child.Name.LocalName == "apps_pri" )
                {
                    ParseAppsPris( child, _cData_Group );
                }
            }
        }
        /// <summary>
        /// 解析出AppPris
        /// </summary>
        /// <param name="element"></param>
        /// <param name="_group"></param>
        private void ParseAppsPris( XElement element, CData_Group _group )
        {
            // Each child, whatever its name, becomes one application right of the group.
            foreach (XElement child in element.Elements().ToList())
            {
                ParseAppPri( child, _group );
            }
        }
        /// <summary>
        /// 解析出AppPri
        /// </summary>
        /// <param name="element"></param>
        /// <param name="_group"></param>
        private void ParseAppPri( XElement element, CData_Group _group )
        {
            CData_AppPri _cData_AppPri = new CData_AppPri( _group.CDataContainer_AppPri );
            // Read, write and execute are true only for an exact upper-case Y. A lower-case y or
            // any other text sets them false, unlike the group rights above, which are granted
            // unless the value is N.
            foreach (XElement child in element.Elements().ToList())
            {
                switch( child.Name.LocalName )
                {
                    case "appname":
                        _cData_AppPri.AppName = child.Value;
                        break;
                    case "read":
                        _cData_AppPri.CanRead = ( child.Value == "Y" );
                        break;
                    case "write":
                        _cData_AppPri.CanWrite = ( child.Value == "Y" );
                        break;
                    case "execute":
                        _cData_AppPri.CanExecute = ( child.Value == "Y" );
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 解析出Users
        /// </summary>
        /// <param name="element"></param>
        private void ParseUsers( XElement element )
        {
            // Every child of users becomes one user, whatever its element name.
            foreach (XElement child in element.Elements().ToList())
            {
                ParseUser( child );
            }
        }
        /// <summary>
        /// 解析出User
        /// </summary>
        /// <param name="element"></param>
        private void ParseUser( XElement element )
        {
            CData_User _cData_User = new CData_User( mCDataContainer_User );
            foreach (XElement child in element.Elements().ToList())
            {
                switch( child.Name.LocalName )
                {
                    case "username":
                        _cData_User.UserName = child.Value;
                        break;
                    case "userxm":
                        _cData_User.UserXM = child.Value;
                        break;
                    // The element name mobbile is matched exactly, and GetUserXML writes the same
                    // spelling, so both sides must change together.
                    case "mobbile":
                        _cData_User.Mobile = child.Value;
                        break;
                    case "usercw":
                        _cData_User.UserCW = child.Value;
                        break;
                    case "email":
                        _cData_User.EMail = child.Value;
                        break;
                    case "admin_pri":
                        // Only an exact upper-case Y marks the user as an admin.
                        _cData_User.IsAdmin = ( child.Value == "Y" );
                        break;
                    case "groupnames":
                        // Each child's text is looked up as a group name, and names with no loaded
                        // group are skipped without error.
                        foreach (XElement ele_groupname in child.Elements())
                        {
                            CData_Group _group = mCDataContainer_Group.GetByName( ele_groupname.Value );
                            if( _group != null )
                                _cData_User.BelongGroups.Add( _group );
                        }
                        break;
                }
            }
        }
        #endregion
        #region 类->xml
        /// <summary>
        /// 类转成Groups-xml
        /// </summary>
        /// <returns></returns>
        private XDocument GetGroupsXML()
        {
            XDocument xdoc = XDocument.Parse( "<groups></groups>" );
            // Groups are written in container list order; each carries its name, desc, three Y/N
            // rights and an apps_pri list.
            foreach (CData_Group _group in mCDataContainer_Group.List)
            {
                xdoc.Root.Add( GetGroupXML( _group ).Root );
            }
            return xdoc;
        }
        /// <summary>
        /// 类转成Group-xml
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        private XDocument GetGroupXML( CData_Group group )
        {
            XDocument xdoc = XDocument.Parse( "<group></group>" );
            XElement ele_groupname = new XElement( "groupname", group.GroupName );
            xdoc.Root.Add( ele_groupname );
            XElement ele_desc = new XElement( "desc", group.Desc );
            xdoc.Root.Add( ele_desc );
            XElement ele_admin_pri = new XElement( "admin_pri", group.Admin_pri ? "Y" : "N" );
            xdoc.Root.Add( ele_admin_pri );
            XElement ele_designer_pri = new XElement( "designer_pri", group.Designer_pri ? "Y" : "N" );
            xdoc.Root.Add( ele_designer_pri );
            XElement ele_monitor_pri = new XElement( "monitor_pri", group.Monitor_pri ? "Y" : "N" );
            xdoc.Root.Add( ele_monitor_pri );
            XElement ele_AppPris = GetAppPrisXML( group.CDataContainer_AppPri.List ).Root;
            xdoc.Root.Add( ele_AppPris );
            return xdoc;
        }
        /// <summary>
        /// 类转成AppPris-xml
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private XDocument GetAppPrisXML( System.Collections.Generic.List<CData_AppPri> list )
        {
            XDocument xdoc = XDocument.Parse( "<apps_pri></apps_pri>" );
            foreach (CData_AppPri _app_pri in list)
            {
                xdoc.Root.Add( GetAppPriXML( _app_pri ).Root );
            }
            return xdoc;
        }
        /// <summary>
        /// 类转成AppPri-xml
        /// </summary>
        /// <param name="apppri"></param>
        /// <returns></returns>
        private XDocument GetAppPriXML( CData_AppPri apppri )
        {
            XDocument xdoc = XDocument.Parse( "<app_pri></app_pri>" );
            XElement ele_appname = new XElement( "appname", apppri.AppName );
            xdoc.Root.Add( ele_appname );
            // Rights are written as upper-case Y or N, the only form ParseAppPri treats as
            // granted.
            XElement ele_read = new XElement( "read", apppri.CanRead ? "Y" : "N" );
            xdoc.Root.Add( ele_read );
            XElement ele_write = new XElement( "write", apppri.CanWrite ? "Y" : "N" );
            xdoc.Root.Add( ele_write );
            XElement ele_execute = new XElement( "execute", apppri.CanExecute ? "Y" : "N" );
            xdoc.Root.Add( ele_execute );
            return xdoc;
        }
        /// <summary>
        /// 类转成Users-xml
        /// </summary>
        /// <returns></returns>
        private XDocument GetUsersXML()
        {
            XDocument xdoc = XDocument.Parse( "<users></users>" );
            foreach (CData_User _user in mCDataContainer_User.List)
            {
                xdoc.Root.Add( GetUserXML( _user ).Root );
            }
            return xdoc;
        }
        /// <summary>
        /// 类转成User-xml
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private XDocument GetUserXML( CData_User user )
        {
            // Children are written in the order username, userxm, usercw, mobbile, email,
            // admin_pri, groupnames. The parser matches by name, so this order is not required on
            // read.
            XDocument xdoc = XDocument.Parse( "<user></user>" );
            XElement ele_username = new XElement( "username", user.UserName );
            xdoc.Root.Add( ele_username );
            XElement ele_userxm = new XElement( "userxm", user.UserXM );
            xdoc.Root.Add( ele_userxm );
            XElement ele_usercw = new XElement( "usercw", user.UserCW );
            xdoc.Root.Add( ele_usercw );
            XElement ele_mobile = new XElement( "mobbile", user.Mobile );
            xdoc.Root.Add( ele_mobile );
            XElement ele_mail = new XElement( "email", user.EMail );
            xdoc.Root.Add( ele_mail );
            XElement ele_admin = new XElement( "admin_pri", user.IsAdmin ? "Y" : "N" );
            xdoc.Root.Add( ele_admin );
            XElement ele_groups = new XElement( "groupnames" );
            xdoc.Root.Add( ele_groups );
            // Memberships are written as group names, which LoadXML turns back into group objects
            // only when those groups appear in the groups section.
            foreach (CData_Group _group in user.BelongGroups)
            {
                ele_groups.Add( new XElement( "groupname", _group.GroupName ) );
            }
            return xdoc;
        }
        #endregion
    }
}
