/*
 * Request and reply for 3902. The request carries four ids that clear() sets to 0. The reply
 * carries a code, a run state, a result and a message, and its clear() blanks only the two
 * strings.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo3902
    {
        public int svrid;
        public int appid;
        public int flowid;
        public int jobid;

        public void clear()
        {
            svrid = 0;
            appid = 0;
            flowid = 0;
            jobid = 0;
        }
    }
    public class RecvInfo3902
    {
        public ERetCode XYM;//返回码
        public EJobRunState runstate;

        public string result;
        public string retmsg;//返回信息

        public void clear()
        {
            result = string.Empty;
            retmsg = string.Empty;
        }
    }

}
