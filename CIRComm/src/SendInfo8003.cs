namespace CIRComm
{
    /// <summary>
    /// 获取Server配置
    /// </summary>
    public class SendInfo8003
    {
        /// <summary>
        /// Fixed message code. svrid is a string here, unlike the int IDs in other requests.
        /// </summary>
        protected int JYM = 8003;

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string svrname;

        /// <summary>
        /// 服务器ID
        /// </summary>
        public string svrid;
        /// <summary>
        /// Does nothing, so both fields keep their previous values.
        /// </summary>
        public void clear()
        {
        }
    }
}
