/*
 * Reply for 8057 holding only a return code.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8057
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
    }
}
