/*
 * Reply for 8058 with a code and an xml string; clear() blanks the xml and keeps XYM.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8058
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string xml;
        public void clear()
        {
            xml = string.Empty;
        }
    }
}
