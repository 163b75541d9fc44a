using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 开始容器
    /// </summary>
    public class SendInfo3101
    {
        /// <summary>
        /// Fixed message code for this request.
        /// </summary>
        protected int JYM = 3101;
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
        /// 运行模式
        /// </summary>
        public int runmode = 0;
        /// <summary>
        /// 仿真频率
        /// </summary>
        public int virualrate = 5;
        /// <summary>
        /// 传递启动参数 ruinpara1|runpara2|runpara3....
        /// </summary>
        public string strparas;
        /// <summary>
        /// 是否带参数强制启动
        /// </summary>
        public bool issure = false;

        /// <summary>
        /// Restores runmode 0, virualrate 5, empty parameters and no forced start, matching the
        /// field defaults. The IDs are left as they were.
        /// </summary>
        public void clear()
        {
            runmode = 0;
            virualrate = 5;
            strparas = string.Empty;
            issure = false;
        }
    }
}
