using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 获取容器信息
    /// </summary>
    public class SendInfo1203
    {
        /// <summary>
        /// Fixed message code for this request.
        /// </summary>
        protected int JYM = 1203;
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int svrid;
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int appid;

        /// <summary>
        /// 容器ID
        /// </summary>
        public int flowid;

        /// <summary>
        /// 服务器名称，与appid二选一
        /// </summary>
        public string svrname;

        /// <summary>
        /// 服务器名称，与appid二选一
        /// </summary>
        public string appname;


        /// <summary>
        /// 服务器名称，与appid二选一
        /// </summary>
        public string flowname;
        /// <summary>
        /// 数据环境类型
        /// </summary>
        public EDataEnvFlag DataEnvFlag;

        /// <summary>
        /// Resets only the names. IDs, svrname and DataEnvFlag keep their previous values, since
        /// this object is shared.
        /// </summary>
        public void clear()
        {
            appname = "";
            flowname = "";
        }
    }
}
