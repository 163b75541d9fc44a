using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8057
    {
        /// <summary>
        /// 交易码
        /// </summary>
        protected int JYM = 8057;
        /// <summary>
        /// 用户名
        /// </summary>
        public string username;
        /// <summary>
        /// 用户密码
        /// </summary>
        public string password;
        public void clear()
        {
        }
    }
}
