/*
 * Reply for 1209 carrying a code, a message and a flow state description. clear() blanks both
 * strings and leaves XYM unchanged.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo1209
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
        /// 作业流状态描述
        /// </summary>
        public string flowstateinfo;
        public void clear()
        {
            retmsg = string.Empty;
            flowstateinfo = string.Empty;

        }
    }
}
