using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 8041, returning a cdkey string.
    /// </summary>
    public class RecvInfo8041
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;
        /// <summary>
        /// cdkey
        /// </summary>
        public string cdkey;
        /// <summary>
        /// Does nothing, so cdkey is kept.
        /// </summary>
        public void clear()
        {
        }
    }
}
