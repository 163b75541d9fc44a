/*
 * Adapter1601_Tick does the same transaction 1601 exchange as Adapter1601, but over
 * SocketCommTick2. It still writes into CommInfo.mRecvInfo1601, the same receive object
 * Adapter1601 fills. Each '&'-separated record becomes a CDataDisableAndLockJob whose locked and
 * disabled flags come from a type code. The request body is empty.
 */
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1601_Tick : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // This shares CommInfo.mRecvInfo1601 with Adapter1601. Whichever adapter runs last
            // decides its contents, and this clear wipes records the other adapter stored.
            CommInfo.mRecvInfo1601.clear();
            if (SocketCommTick2.RetCode == 0)
            {
                CommInfo.mRecvInfo1601.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketCommTick2.RecvBody, '|', 1);
                // A count that is non-numeric or not positive leaves the container empty, with XYM
                // still success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    // Records begin after the first '|'. For example, "1|r" gives "r".
                    arr_line = SocketCommTick2.RecvBody.Substring(PubBase.base_GetCharPos(SocketCommTick2.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataDisableAndLockJob cdataNotify = new ZalteVex.CDataDisableAndLockJob();
                        // The entry is added before it is filled, so a parse failure below leaves
                        // a partial entry and throws out of the method.
                        CommInfo.mRecvInfo1601.container.Add(cdataNotify);


                        // Type 1 sets only IsLocked, and type 2 sets only IsDisabled.
                        int tmptype = int.Parse(PubBase.base_GetValue(firstvalue, '|', 1));
                        if (tmptype == 1)
                        {
                            cdataNotify.IsLocked = true;
                        }
                        else if (tmptype == 2)
                        {
                            cdataNotify.IsDisabled = true;
                        }
                        else
                        {
                            // Any other type, including 0 or a negative value, sets both flags.
                            cdataNotify.IsLocked = true;
                            cdataNotify.IsDisabled = true;
                        }

                        // The tcc id and job id must be integers, or int.Parse throws.
                        cdataNotify.Tccid = int.Parse(PubBase.base_GetValue(firstvalue, '|', 2));
                        cdataNotify.TccName = PubBase.base_GetValue(firstvalue, '|', 3);
                        cdataNotify.Jobid = int.Parse(PubBase.base_GetValue(firstvalue, '|', 4));
                        cdataNotify.JobName = PubBase.base_GetValue(firstvalue, '|', 5);
                        cdataNotify.JobDesc = PubBase.base_GetValue(firstvalue, '|', 6);
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1601.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1601.retmsg = SocketCommTick2.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // The body is an empty string.
            StringBuilder sbBody = new StringBuilder();
            SocketCommTick2.SetSendMsg(1601, sbBody.ToString());
        }
        public Adapter1601_Tick(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
