/*
 * Request with no fields beyond its JYM 3230; clear does nothing.
 */
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 停止容器
    /// </summary>
    public class SendInfo3230
    {
        protected int JYM = 3230;

        public void clear()
        {

        }
    }
}
