/*
 * Request for 8058 carrying a group name; clear() leaves it unchanged.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8058
    {
        protected int JYM = 8058;
        public string groupname;
        public void clear()
        {
        }
    }
}
