/*
 * Reply for 8062 with a return code and an SMSInfoXML string.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8062
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        public string SMSInfoXML;
    }
}
