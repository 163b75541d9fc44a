/*
 * Reply for 8051 holding only a return code.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8051
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
    }
}
