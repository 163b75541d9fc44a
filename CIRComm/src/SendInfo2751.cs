/*
 * Request for 2751 carrying one appsinfo string; clear() changes nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2751
    {
        protected int JYM = 2751;
        public string appsinfo;

        public void clear()
        {
        }
    }
}
