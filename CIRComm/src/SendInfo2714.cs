using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 2714, which sets a flow's privilege for user groups and owners.
    /// </summary>
    public class SendInfo2714
    {
        /// <summary>
        /// 调度服务器编号
        /// </summary>
        public int svrid;
        /// <summary>
        /// 应用编号
        /// </summary>
        public int appid;
        /// <summary>
        /// 作业流编号
        /// </summary>
        public int flowid;
        /// <summary>
        /// 权限类型
        /// </summary>
        public string privilege;
        /// <summary>
        /// 用户组
        /// </summary>
        public string usergroups;
        /// <summary>
        /// 用户
        /// </summary>
        public string owners;
        /// <summary>
        /// 唯一编号
        /// </summary>
        public string uniqueid;

        protected int JYM = 2714;

        /// <summary>
        /// Blanks only the strings; svrid, appid and flowid keep their last values.
        /// </summary>
        public void clear()
        {
            privilege = string.Empty;
            usergroups = string.Empty;
            owners = string.Empty;
            uniqueid = string.Empty;
        }
    }
}
