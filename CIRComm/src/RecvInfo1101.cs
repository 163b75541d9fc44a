/*
 * Login reply carrying only the result code; clear leaves it unchanged.
 */
namespace CIRComm
{
    /// <summary>
    /// 登录
    /// </summary>
    public class RecvInfo1101
    {
        public ERetCode XYM;

        public void clear()
        {
        }
    }
}
