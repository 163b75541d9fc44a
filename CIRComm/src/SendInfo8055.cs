using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// 获取属于当前用户的默认用户组名 发送包
    /// </summary>
    public class SendInfo8055
    {
        protected int JYM = 8055;
    }
}
