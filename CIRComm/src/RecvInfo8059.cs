/*
 * Reply for 8059 holding a return code; clear() changes nothing.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8059
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        public void clear()
        {
        }
    }
}
