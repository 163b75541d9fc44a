/*
 * Request for 8051 carrying one user info XML string.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8051
    {
        protected int JYM = 8051;
        public string userInfoXML;
        public void clear()
        {
        }
    }
}
