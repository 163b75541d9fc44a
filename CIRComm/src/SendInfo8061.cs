/*
 * Request for 8061 carrying one SMSInfoXML string.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8061
    {
        protected int JYM = 8061;
        public string SMSInfoXML;
    }
}
