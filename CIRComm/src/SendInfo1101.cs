namespace CIRComm
{
    /// <summary>
    /// 登录
    /// </summary>
    public class SendInfo1101
    {
        /// <summary>
        /// Fixed message code for this request.
        /// </summary>
        protected int JYM = 1101;

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string svrname;

        /// <summary>
        /// 清空参数
        /// </summary>
        public void  clear()
        {
        }

    }
}
