/*
 * Request for 8067 with no field beyond its code 8067.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8067
    {
        protected int JYM = 8067;
    }
}
