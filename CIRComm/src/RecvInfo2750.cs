/*
 * Reply with result code, message, appid and flowid; clear resets nothing, so values persist
 * between replies.
 */
namespace CIRComm
{
    public class RecvInfo2750
    {
        public ERetCode XYM;
        public string retmsg;

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int appid;
        /// <summary>
        /// 容器ID
        /// </summary>
        public int flowid;


        public void clear()
        {
        }
    }
}
