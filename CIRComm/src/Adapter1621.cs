/*
 * Sends request 1621 with a begin date, end date and tcc name, and turns the reply into
 * CDataTopException records in the shared CommInfo.mRecvInfo1621. Both overrides call their base
 * method first. The send side joins the fields with '|' and hands them to SocketComm. The receive
 * side clears the shared object and then either parses records or copies the failure message.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 取前N的异常作业
    /// </summary>
    public class Adapter1621 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // The reset comes before the result check, so the success and failure branches both
            // start from a cleared object.
            CommInfo.mRecvInfo1621.clear();

            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo1621.XYM = ERetCode.success;

                #region 解析报文

                int itmpsum = 0;

                // Field 1 is the record count. TryParse means a non-numeric, zero or negative
                // count skips the loop and adds no records.
                if (int.TryParse(SocketComm.RecvBody.base_GetValue('|', 1), out itmpsum) && itmpsum > 0)
                {
                    // Records start after the first '|'. For a body "2|A|J1|3&B|J2|1&", strbuff is
                    // "A|J1|3&B|J2|1&", and record i+1 is the i-th '&' piece.
                    string strbuff = SocketComm.RecvBody.Substring(SocketComm.RecvBody.base_GetCharPos('|', 1) + 1);
                    for (int i = 0; i < itmpsum; i++)
                    {
                        var onestr = strbuff.base_GetValue('&', i + 1);

                        var model = new CDataTopException();
                        // The model is added before its fields are set, so if the int.Parse below
                        // throws, a half-filled entry is already in the container.
                        CommInfo.mRecvInfo1621.container.Add(model);
                        model.TccName = onestr.base_GetValue('|', 1);
                        model.JobName = onestr.base_GetValue('|', 2);
                        model.ErrCount = int.Parse(onestr.base_GetValue('|', 3));
                    }
                }
                #endregion


            }
            else
            {
                CommInfo.mRecvInfo1621.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1621.retmsg = SocketComm.RetMsg;
            }

        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(CommInfo.mSendInfo1621.begindate);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo1621.enddate);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo1621.tccname);
            sendInfo.Append("|");

            SocketComm.SetSendMsg(1621, sendInfo.ToString());
        }

        public Adapter1621(ILocalDeal localDeal)
            : base(localDeal)
        {
        }

    }

}
