/*
 * Adapter1611 requests schedules with transaction 1611, sending the lastdays value from
 * CommInfo.mSendInfo1611. It stores one CDataSchedule per reply record in
 * CommInfo.mRecvInfo1611.container. The reply is a count followed by '&'-separated records.
 */
using System.Linq;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1611 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1611.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1611.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                // A count that is non-numeric or not positive leaves the container empty, while
                // XYM still reads success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    // Records begin after the first '|'. For example, "2|a&b" gives "a&b".
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        // The whole raw record string goes to the CDataSchedule constructor. This
                        // adapter does no field splitting of its own.
                        CommInfo.mRecvInfo1611.container.Add(new ZalteVex.CDataSchedule(firstvalue));
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1611.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1611.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            System.Text.StringBuilder sbBody = new System.Text.StringBuilder();
            // The body is lastdays followed by '|'.
            sbBody.Append(CommInfo.mSendInfo1611.lastdays);
            sbBody.Append("|");

            SocketComm.SetSendMsg(1611, sbBody.ToString());
        }

        public Adapter1611(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
