/*
 * Local user group query: always success, with an empty usergroups element as the group XML.
 */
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
            CommInfo.mRecvInfo8052.XYM = ERetCode.success;
            CommInfo.mRecvInfo8052.userInfoXML = "<usergroups></usergroups>";
        }
    }
}
