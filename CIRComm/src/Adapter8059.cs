/*
 * Sends a group name and an XML text under code 8059 as the body "groupname|xml|". Only success or
 * failure is reported, through CommInfo.mRecvInfo8059.XYM.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 保存远程目录树XML
    /// </summary>
    /// 2015-09-12 11:03:23 
    public class Adapter8059 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // No reply data is read, and RetCode 0 is the only success case.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8059.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8059.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append(CommInfo.mSendInfo8059.groupname + "|");
            sendMsg.Append(CommInfo.mSendInfo8059.xml + "|");
            SocketComm.SetSendMsg(8059, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8059(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
