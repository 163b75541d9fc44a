/*
 * Sends request 2611 with svrid, appid, a record count and each flow id followed by "|&". The
 * reply is read as a count in field 1, then that many '&'-separated compile results. Each result
 * becomes a CompileInfo holding a flow name, a success flag, a job count and a description. The
 * list lives on the adapter instance and is not emptied here, so repeated receives on one instance
 * keep appending to it. The same list object is assigned to CommInfo.mRecvInfo2611 each time.
 */
using System.Collections.Generic;
using System.Text;
using FensaNia;

namespace CIRComm
{

    public class Adapter2611 : AdapterBase
    {
        List<CompileInfo> compileInfoList = new List<CompileInfo>();
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo2611.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo2611.XYM =ERetCode.success;
                CommInfo.mRecvInfo2611.retmsg = SocketComm.RetMsg;
                int sourcecode = 0;
                // A non-numeric count leaves sourcecode at 0, which records 0 and skips the loop.
                int.TryParse(SocketComm.RecvBody.base_GetValue('|', 1), out sourcecode);
                CommInfo.mRecvInfo2611.records = sourcecode;
                string buffer = SocketComm.RecvBody.Substring(SocketComm.RecvBody.base_GetCharPos('|', 1) + 1);
                // The index is 1-based: a count of 2 reads '&' pieces 1 and 2.
                for (int i = 1; i < sourcecode + 1; i++)
                {
                    string info = buffer.base_GetValue('&', i);
                    // Empty pieces are skipped, so the list can hold fewer entries than records
                    // says.
                    if (!string.IsNullOrEmpty(info))
                    {
                        CompileInfo model = new CompileInfo();
                        model.flowName = info.base_GetValue('|', 1);
                        // Only a trimmed "Y" counts as success; "y", "N" or empty give false.
                        model.isSuccess = (info.base_GetValue('|', 2).Trim() == "Y") ? true : false;
                        int num = 0;
                        // A job count that is not a number becomes 0.
                        int.TryParse(info.base_GetValue('|', 3).Trim(), out num);
                        model.compileJobCount = num;
                        model.compileDescription = info.base_GetValue('|', 4);

                        compileInfoList.Add(model);
                    }
                }

                CommInfo.mRecvInfo2611.compileInfoList = this.compileInfoList;
            }

            else
            {
                CommInfo.mRecvInfo2611.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2611.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(CommInfo.mSendInfo2611.svrid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2611.appid);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo2611.records);
            sendInfo.Append("|");
            // Flow ids {5, 7} append "5|&7|&" after the records field.
            foreach (int item in CommInfo.mSendInfo2611.flowIdList)
            {
                sendInfo.Append(item);
                sendInfo.Append("|&");
            }

            SocketComm.SetSendMsg(2611, sendInfo.ToString());
        }

        public Adapter2611(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }

}
