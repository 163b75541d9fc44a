/*
 * Request for 8010 carrying currentsvrid and svrid; clear() resets neither.
 */
using FensaNia;
using ZalteVex;
using System.Xml.Serialization;

namespace CIRComm
{
    public class SendInfo8010
    {
        protected int JYM = 8010;
        public int currentsvrid;
        public int svrid;
        public void clear()
        {
        }
    }
}
