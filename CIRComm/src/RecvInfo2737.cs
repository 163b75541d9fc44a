using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 2737; clear() leaves both fields as they are.
    /// </summary>
    public class RecvInfo2737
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
