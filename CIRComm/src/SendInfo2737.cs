/*
 * Request for 2737 carrying an app name and one parameter. clear() replaces structPara with a new
 * StructPara, empties appname and puts svrid back to 2, but keeps uniqueid.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2737 
    {
        protected int JYM = 2737;
        /// <summary>
        /// 调度服务器编号
        /// </summary>
        public int svrid = 2;

        public string appname = "";
        /// <summary>
        /// 参数信息
        /// </summary>
        public StructPara structPara;
        /// <summary>
        /// 唯一编号
        /// </summary>
        public string uniqueid;

        public void clear()
        {
            structPara = new StructPara();
            appname = string.Empty;
            svrid = 2;
        }
    }
}
