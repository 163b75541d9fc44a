using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// 获取单一用户详细信息 发送包
    /// </summary>
    public class SendInfo8052
    {
        protected int JYM = 8052;
    }
}
