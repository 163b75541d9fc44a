/*
 * Request for 3169 listing containers, each with a tccid defaulting to "0" and parallel defaulting
 * to 5; clear() empties the list.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo3169
    {
        protected int JYM = 3169;

        public List<SendInfo3169Model> List = new List<SendInfo3169Model>();

        public void clear()
        {
            List.Clear();
        }
    }

    public class SendInfo3169Model
    {
        public string tccid = "0";
        public int parallel = 5;
    }
}
