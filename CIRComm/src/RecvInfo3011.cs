/*
 * Code-and-message reply for 3011; clear() changes nothing.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    public class RecvInfo3011
    {
        public ERetCode XYM;
        public string retmsg;
        public void clear()
        {
        }
    }
}
