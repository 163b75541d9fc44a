/*
 * Request for 8042 carrying a licence string that starts empty.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8042
    {
        protected int JYM = 8042;
        public string licence = string.Empty;
        public void clear()
        {
        }
    }
}
