/*
 * Reply for 8064 with a code and a message container created up front; clear() empties the
 * container and keeps XYM.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8064
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public CDataMessageContainer MessageContainer = new CDataMessageContainer();
        public void clear()
        {
            MessageContainer.Clear();
        }
    }
}
