/*
 * Answers 8062 with success and an empty smsuser XML element, so the recipient list is always
 * empty.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：查询短信收件人交易，功能：查询短信收件人.
    /// </summary>
    public class LocalDeal8062 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8062.XYM = ERetCode.success;
            CommInfo.mRecvInfo8062.SMSInfoXML = "<smsuser></smsuser>";
        }
    }
}
