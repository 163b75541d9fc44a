/*
 * Request for 1130 with code 1130, sysid defaulting to "0", svrid defaulting to 2, a type and four
 * flags. clear() empties type and the flags but keeps sysid and svrid.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo1130
    {
        protected int JYM = 1130;
        public string sysid = "0";

        public int svrid = 2;

        public string type = string.Empty;

        public string flag_1130 = string.Empty;
        public string flag_1131 = string.Empty;
        public string flag_1132 = string.Empty;
        public string flag_1133 = string.Empty;

        public void clear()
        {
            type = string.Empty;
            flag_1130 = string.Empty;
            flag_1131 = string.Empty;
            flag_1132 = string.Empty;
            flag_1133 = string.Empty;
        }
    }
}
