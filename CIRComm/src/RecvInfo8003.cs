/*
 * Server configuration reply with result code and cfgfile text; clear resets neither.
 */
namespace CIRComm
{
    /// <summary>
    /// 获取Server配置
    /// </summary>
    public class RecvInfo8003
    {
        public ERetCode XYM;
        public string cfgfile; 

        public void clear()
        {
        }
    }
}
