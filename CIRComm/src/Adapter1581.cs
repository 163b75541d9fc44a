/*
 * Adapter1581 requests transaction 1581 for the tcc id in CommInfo.mSendInfo1581. It fills
 * CommInfo.mRecvInfo1581.archives with one name per reply record. The reply is a count followed by
 * '&'-separated records, and only the first '|'-field of each record is used.
 */
using System.Linq;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1581 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1581.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1581.XYM = ERetCode.success;

                string arr_line = "";

                int count = 0;
                string tmpvalue = PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    // The array is sized to count, so archives[i] lines up with the i-th record.
                    // When the count is not positive, the array is not allocated here and archives
                    // keeps whatever clear() left.
                    CommInfo.mRecvInfo1581.archives = new string[count];
                    // Records begin after the first '|'. For example, "2|x|&y|" gives "x|&y|".
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);
                        // Only field 1 of each record is kept. Any further fields are ignored.
                        string tmparchivename = PubBase.base_GetValue(firstvalue, '|', 1);
                        CommInfo.mRecvInfo1581.archives[i] = tmparchivename;
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1581.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1581.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sbBody = new StringBuilder();
            // The body is the tcc id followed by '|'.
            sbBody.Append(CommInfo.mSendInfo1581.tccid);
            sbBody.Append("|");

            SocketComm.SetSendMsg(1581, sbBody.ToString());
        }
        public Adapter1581(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
