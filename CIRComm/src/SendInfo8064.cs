/*
 * Request for 8064 carrying a username property; clear() does nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8064
    {
        protected int JYM = 8064;
        public string username { get; set; }
        public void clear()
        {
        }
    }
}
