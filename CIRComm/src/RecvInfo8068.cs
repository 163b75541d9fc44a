/*
 * Reply for 8068. clear() sets XYM to failed and blanks the message, so a reply that is never
 * filled in afterwards reports failure.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8068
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
            XYM = ERetCode.failed;
            retmsg = string.Empty;
        }
    }
}
