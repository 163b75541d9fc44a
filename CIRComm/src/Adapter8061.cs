/*
 * Sends the text in SMSInfoXML as the whole body under code 8061 and records success or failure in
 * CommInfo.mRecvInfo8061. On failure it keeps SocketComm.RetMsg in RetMsg.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8061 : AdapterBase
    {
        public Adapter8061(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8061.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo8061.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8061.RetMsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder _SendMsg = new StringBuilder();
            // The text is passed as-is, without the '|' separators or trailing '|' that the
            // field-based adapters add.
            _SendMsg.Append(CommInfo.mSendInfo8061.SMSInfoXML);

            SocketComm.SetSendMsg(8061, _SendMsg.ToString());
            base.SetRemotoSendInfo();
        }
    }
}
