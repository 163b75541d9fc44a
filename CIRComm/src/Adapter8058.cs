/*
 * Sends the group name followed by '|' under code 8058. On success it stores the whole reply body,
 * unparsed, as CommInfo.mRecvInfo8058.xml.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取远程目录树XML
    /// </summary>
    /// 2015-09-12 10:25:20 
    public class Adapter8058 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8058.XYM = ERetCode.success;
                CommInfo.mRecvInfo8058.xml = SocketComm.RecvBody;
                return;
            }
            // Only XYM is set on failure, so xml keeps the text from the last successful call.
            CommInfo.mRecvInfo8058.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append(CommInfo.mSendInfo8058.groupname + "|");
            SocketComm.SetSendMsg(8058, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8058(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
