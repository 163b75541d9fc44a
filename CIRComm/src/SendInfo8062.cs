/*
 * Request for 8062 with no field beyond its code 8062.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8062
    {
        protected int JYM = 8062;
    }
}
