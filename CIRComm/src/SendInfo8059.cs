/*
 * Request for 8059 with a group name and an xml string, both blanked by clear().
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8059
    {
        protected int JYM = 8059;
        public string groupname;
        public string xml;
        public void clear()
        {
            groupname = string.Empty;
            xml = string.Empty;
        }
    }
}
