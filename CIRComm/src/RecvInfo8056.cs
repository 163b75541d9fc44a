using System.Collections.Generic;
using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// One app entry, with read and write rights held as strings.
    /// </summary>
    public class ReguserInfo
    {
        /// <summary>
        /// 应用id
        /// </summary>
        public int appid;
        /// <summary>
        /// 应用名
        /// </summary>
        public string appname;
        /// <summary>
        /// 应用组可读权限
        /// </summary>
        public string read;
        /// <summary>
        /// 应用组可写权限
        /// </summary>
        public string write;
    }
    /// <summary>
    /// 获取属于指定用户组的用户列表 返回包
    /// </summary>
    public class RecvInfo8056
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 当前查询的用户组名
        /// </summary>
        public string groupname;
        /// <summary>
        /// 用户组描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 记录数
        /// </summary>
        public int recordcount;
        /// <summary>
        /// ReguserInfo对象列表 包含访问组的应用信息
        /// </summary>
        public List<ReguserInfo> reguserinfolist;
    }
}
