/*
 * Request for 3001 with a unique id and a string-to-int map; clear() empties only the map.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    public class SendInfo3001
    {
        protected int JYM = 3001;
        public string uniqueid;

        public Dictionary<string, int> ReadList = new Dictionary<string, int>();
        public void clear()
        {
            ReadList.Clear();
        }
    }
}
