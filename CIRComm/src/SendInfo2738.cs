/*
 * Request for 2738 naming one parameter of an app. clear() empties paraname and appname and puts
 * svrid back to 2, keeping uniqueid.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2738
    {
        protected int JYM = 2738;

        /// <summary>
        /// 调度服务器编号
        /// </summary>
        public int svrid = 2;

        public string appname;

        public string paraname;

        public string uniqueid;

        public void clear()
        {
            paraname = string.Empty;
            appname = string.Empty;
            svrid = 2;
        }
    }
}
