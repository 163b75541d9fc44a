/*
 * Request carrying svrid and flowinfo text, tagged with JYM 2750; clear leaves both fields as they
 * were.
 */
namespace CIRComm
{
    public class SendInfo2750
    {
        protected int JYM = 2750;

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int svrid;

        /// <summary>
        /// 容器信息
        /// </summary>
        public string flowinfo;
        public void clear()
        {
           
        }
    }
}
