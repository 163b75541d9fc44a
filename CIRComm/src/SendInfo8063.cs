/*
 * Request for 8063 with no field beyond its code 8063.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8063
    {
        protected int JYM = 8063;
    }
}
