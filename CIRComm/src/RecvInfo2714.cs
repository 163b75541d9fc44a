/*
 * Reply for 2714 with only a code and a message; clear() blanks the message but keeps XYM.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo2714
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;

        public void clear()
        {
            retmsg = string.Empty;
        }
    }
}
