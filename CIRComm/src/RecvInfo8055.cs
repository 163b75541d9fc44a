using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 获取属于当前用户的默认用户组名  返回包
    /// </summary>
    public class RecvInfo8055
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 当前用户的默认用户组名  返回包
        /// </summary>
        public string name;
        /// <summary>
        /// 当前用户的显示名
        /// </summary>
        public string xm;
        /// <summary>
        /// 是否是管理员。该字段取值范围是(0,1);1表示是管理员
        /// </summary>
        public string admin_pri;
        /// <summary>
        /// 当前操作用户所属的组 字符串中以逗号分割
        /// </summary>
        public string groupnames;
    }
}
