/*
 * Request for 8041 carrying only its code 8041; clear() does nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8041
    {
        protected int JYM = 8041;
        public void clear()
        {
        }
    }
}
