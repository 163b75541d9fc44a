using ZalteVex;
using FensaNia;


/// <summary>
/// 查询用户组信息,本地取用户组信息
/// </summary>
namespace CIRComm
{
    public class LocalDeal8052 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8052.userInfoXML = LocalIOControl.ReadEtcXml("groupuser", LocalDeal8030.UserInfo).ToString();
            CommInfo.mRecvInfo8052.XYM = ERetCode.success;
        }
    }
}
