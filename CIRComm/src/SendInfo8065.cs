/*
 * Request for 8065 with a username and a message container that starts null; clear() does nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8065
    {
        protected int JYM = 8065;
        public string username;
        public CDataMessageContainer MessageContainer;
        public void clear()
        {
        }
    }
}
