/*
 * Request and reply for transaction 1202, which returns flow state text for a server and session.
 */
namespace CIRComm
{
    public class SendInfo1202
    {
        protected int JYM = 1202;// 交易码
        public string isall = "N";//Y表示扫描日志文件进行猜测,默认不扫描；N的时候以下参数无效
        public int svrid;
        public string uniqueid;

        public void clear()
        {
            // Only uniqueid is reset; isall keeps whatever was last set rather than returning to
            // N.
            uniqueid = string.Empty;
        }
    }
   
    public class RecvInfo1202
    {
        public ERetCode XYM;
        public string retmsg;
        public string flowstateinfo;

        public void clear()
        {
            retmsg = string.Empty;
            flowstateinfo = string.Empty;
        }
    }
}
