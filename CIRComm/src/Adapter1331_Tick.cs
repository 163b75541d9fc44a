/*
 * Adapter1331_Tick sends transaction 1331 over SocketCommTick with a leading 0 instead of 1. It
 * reads only the count and the field-2 flag of the reply into CommInfo.mRecvInfo1331_Tick and
 * never parses records. Its unique id comes from CommInfo.mSendInfo1331, the same object
 * Adapter1331 reads.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1331_Tick : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1331_Tick.clear();
            if (SocketCommTick.RetCode == 0)
            {
                CommInfo.mRecvInfo1331_Tick.XYM = ERetCode.success;

                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketCommTick.RecvBody, '|', 1);
                // Unlike Adapter1331, this stores a zero or negative count as it is, and it reads
                // the flag whatever the count is.
                if (int.TryParse(tmpvalue, out count))
                {
                    CommInfo.mRecvInfo1331_Tick.count = count;
                }
                CommInfo.mRecvInfo1331_Tick.iscurrinfo = PubBase.base_GetSvrBoolean(FensaNia.PubBase.base_GetValue(SocketCommTick.RecvBody, '|', 2));
            }
            else
            {
                CommInfo.mRecvInfo1331_Tick.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1331_Tick.retmsg = SocketCommTick.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // With uniqueid 42, the body is "0|42|", with no extra trailing '|'.
            string strVer = string.Format("{0}|{1}|", 0, CommInfo.mSendInfo1331.uniqueid);
            SocketCommTick.SetSendMsg(1331, strVer);
        }

        public Adapter1331_Tick(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
