/*
 * Reply for 8061 with a return code and RetMsg text.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8061
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        public string RetMsg;
    }
}
