using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 获取模块信息
    /// </summary>
    public class SendInfo1204
    {
        /// <summary>
        /// Fixed message code for this request.
        /// </summary>
        protected int JYM = 1204;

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
        /// 模块名称
        /// </summary>
        public string modulename;

        /// <summary>
        /// 数据环境类型
        /// </summary>
        public EDataEnvFlag DataEnvFlag;

        /// <summary>
        /// Resets only appname and flowname. modulename, svrname, the IDs and DataEnvFlag keep
        /// their previous values.
        /// </summary>
        public void clear()
        {
            appname = "";
            flowname = "";
        }
    }
}
