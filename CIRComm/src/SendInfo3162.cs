/*
 * Request for 3162 listing containers, each with a tccid defaulting to "0" and a stoptype
 * defaulting to justtcc; clear() empties the list.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo3162
    {
        protected int JYM = 3162;

        public List<SendInfo3162Model> List = new List<SendInfo3162Model>();
        public void clear()
        {
            List.Clear();
        }
    }
    public class SendInfo3162Model
    {
        public string tccid = "0";
        public ESendInfo3162Type stoptype = ESendInfo3162Type.justtcc;
    }
}
