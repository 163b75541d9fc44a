using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 3210.
    /// </summary>
    public class RecvInfo3210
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
        }
    }
}
