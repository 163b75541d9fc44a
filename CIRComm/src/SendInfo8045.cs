/*
 * Request for 8045 carrying only its code 8045; clear() does nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8045
    {
        protected int JYM = 8045;
        public void clear()
        {
        }
    }
}
