/*
 * Requests code 8043 with the fixed body "0|" and parses the '|'-separated reply into typed
 * members of CommInfo.mRecvInfo8043. Fields 1 and 3 to 7 are integers read with Int32.TryParse.
 * Fields 2 and 8 are dates read through PubBase.base_GetSvrDate. The raw body is also kept in
 * retmsg.
 */
using System;
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter8043 : AdapterBase
    {
        public Adapter8043(ILocalDeal localDeal)
            : base(localDeal)
        {
        }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8043.XYM = ERetCode.success;
                CommInfo.mRecvInfo8043.retmsg = SocketComm.RecvBody;

                // One temporary serves every integer field, and each TryParse overwrites it. So
                // each value is copied out right after its own parse succeeds.
                Int32 iTemp;
                // Nothing is cleared first, so a missing or unparseable field leaves its member at
                // the earlier value. For example, a body whose third field is "x" updates type and
                // begindate but not years.
                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out iTemp))
                {
                    CommInfo.mRecvInfo8043.type = iTemp;
                }

                DateTime dtmTemp;
                if (PubBase.base_GetSvrDate(PubBase.base_GetValue(SocketComm.RecvBody, '|', 2), out dtmTemp))
                {
                    CommInfo.mRecvInfo8043.begindate = dtmTemp;
                }

                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 3), out iTemp))
                {
                    CommInfo.mRecvInfo8043.years = iTemp;
                }

                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 4), out iTemp))
                {
                    CommInfo.mRecvInfo8043.servnum = iTemp;
                }

                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 5), out iTemp))
                {
                    CommInfo.mRecvInfo8043.magentnum = iTemp;
                }

                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 6), out iTemp))
                {
                    CommInfo.mRecvInfo8043.sagentnum = iTemp;
                }

                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 7), out iTemp))
                {
                    CommInfo.mRecvInfo8043.ysdays = iTemp;
                }

                if (PubBase.base_GetSvrDate(PubBase.base_GetValue(SocketComm.RecvBody, '|', 8), out dtmTemp))
                {
                    CommInfo.mRecvInfo8043.enddate = dtmTemp;
                }
            }
            else
            {
                CommInfo.mRecvInfo8043.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8043.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append("0|");
            SocketComm.SetSendMsg(8043, _SendMsg.ToString());
            base.SetRemotoSendInfo();
        }
    }
}
