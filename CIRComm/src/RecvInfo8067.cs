/*
 * Reply for 8067 carrying the short-message and mail interface settings as six strings. clear()
 * sets XYM to failed, blanks retmsg and empties all six settings, so a reused reply cannot carry
 * earlier settings.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8067
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;
        public string sms_api_url = "";            // 短信服务器接口地址
        public string sms_api_type = "";           // 短信格式
        public string sms_encode = "";             // 短信编码
        public string mail_api_url = "";           // 邮件服务器接口地址
        public string mail_api_type = "";          // 邮件格式
        public string mail_encode = "";            // 邮件编码
        public void clear()
        {
            XYM = ERetCode.failed;
            retmsg = string.Empty;
            sms_api_url = "";
            sms_api_type = "";
            sms_encode = "";
            mail_api_url = "";
            mail_api_type = "";
            mail_encode = "";
        }
    }
}
