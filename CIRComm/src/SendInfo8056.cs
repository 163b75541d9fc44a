using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// 获取属于指定用户组的用户列表 发送包
    /// </summary>
    public class SendInfo8056
    {
        protected int JYM = 8056;
        /// <summary>
        /// 用户组名
        /// </summary>
        public string groupnames;
    }
}
