/*
 * Request for 8068 carrying the short-message and mail interface settings as six strings that
 * start empty. clear() sets all six back to empty. The 8067 reply uses the same six field names.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8068
    {
        protected int JYM = 8068;
        public string sms_api_url = "";            // 短信服务器接口地址
        public string sms_api_type = "";           // 短信格式
        public string sms_encode = "";             // 短信编码
        public string mail_api_url = "";           // 邮件服务器接口地址
        public string mail_api_type = "";          // 邮件格式
        public string mail_encode = "";            // 邮件编码
        public void clear()
        {
            sms_api_url = "";
            sms_api_type = "";
            sms_encode = "";
            mail_api_url = "";
            mail_api_type = "";
            mail_encode = "";
        }
    }
}
