using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8057
    {
        /// <summary>
        /// Holds 80567, a five-digit value, although the class is named 8057.
        /// </summary>
        protected int JYM = 80567;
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
