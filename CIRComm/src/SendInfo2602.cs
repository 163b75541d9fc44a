using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 2602, which asks for one flow by server, app and flow number; clear() resets
    /// nothing, so reused instances keep old values.
    /// </summary>
    public class SendInfo2602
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
        public string uniqueid;

        protected int JYM = 2602;

        public void clear()
        {
        }
    }
}
