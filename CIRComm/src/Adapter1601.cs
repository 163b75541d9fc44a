/*
 * Adapter1601 sends transaction 1601 on SocketComm with an empty body. It reads the reply into
 * CDataDisableAndLockJob entries in CommInfo.mRecvInfo1601.container. Each '&'-separated record
 * carries a type code, a tcc id and name, and a job id, name and description. The type code
 * decides which of the locked and disabled flags are set. On a non-zero RetCode, only the failed
 * flag and RetMsg are stored.
 */
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1601 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1601.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1601.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                // A count that is non-numeric or not positive leaves the container empty, while
                // XYM still reads success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataDisableAndLockJob cdataNotify = new ZalteVex.CDataDisableAndLockJob();
                        // The entry is added before parsing, so an int.Parse failure on the type
                        // or an id leaves a partial entry and throws out of the method.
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
                            // Any other type, including 0 or a negative value, marks the job both
                            // locked and disabled.
                            cdataNotify.IsLocked = true;
                            cdataNotify.IsDisabled = true;
                        }

                        // Fields 2 and 4 must be integers, or int.Parse throws.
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
                CommInfo.mRecvInfo1601.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // The builder stays empty, so the request body is an empty string.
            StringBuilder sbBody = new StringBuilder();
            SocketComm.SetSendMsg(1601, sbBody.ToString());
        }
        public Adapter1601(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
