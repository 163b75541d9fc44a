/*
 * Request for 3010 with a business name and a list of ZalteVexTimeWindowBussPoint items; clear()
 * empties the list but keeps bussname.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    public class SendInfo3010
    {
        protected int JYM = 3010;
        public string bussname = string.Empty;

        public List<ZalteVexTimeWindowBussPoint> List = new List<ZalteVexTimeWindowBussPoint>();
        public void clear()
        {
            List.Clear();
        }
    }
}
