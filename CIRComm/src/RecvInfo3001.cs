/*
 * Code-and-message reply for 3001; clear() blanks only the message.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    public class RecvInfo3001
    {
        public ERetCode XYM;
        public string retmsg;
        public void clear()
        {
            retmsg = string.Empty;
        }
    }
}
