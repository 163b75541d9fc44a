/*
 * Requests code 8062 with the fixed body "0|". On success it stores the reply body in SMSInfoXML
 * of CommInfo.mRecvInfo8062.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8062 : AdapterBase
    {
        public Adapter8062(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // Only a RetCode of 0 copies the body. On failure SMSInfoXML keeps its previous
            // contents, because nothing clears it here.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8062.XYM = ERetCode.success;
                CommInfo.mRecvInfo8062.SMSInfoXML = SocketComm.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo8062.XYM = ERetCode.failed;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append("0|");

            SocketComm.SetSendMsg(8062, _SendMsg.ToString());
            base.SetRemotoSendInfo();
        }
    }
}
