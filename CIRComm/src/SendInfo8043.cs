/*
 * Request for 8043 carrying only its code 8043; clear() does nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8043
    {
        protected int JYM = 8043;
        public void clear()
        {
        }
    }
}
