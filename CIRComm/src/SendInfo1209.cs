/*
 * Request for 1209 with a server id and a unique id; clear() blanks only uniqueid.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo1209
    {
        protected int JYM = 1209;

        public int svrid;

        public string uniqueid;
        public void clear()
        {
            uniqueid = string.Empty;
        }
    }
}
