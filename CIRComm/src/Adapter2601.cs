/*
 * Requests a compile of the flows in mSendInfo2601.flowIdList and turns the reply into CompileInfo
 * entries. The send side writes svrid, appid and the records count, then one "id|&" group per
 * flow. The reply starts with a count field, followed by '&'-separated records of flow name, Y/N
 * success, job count and description. GetRemotoRecvInfo parses these records into compileInfoList
 * and hands that list to mRecvInfo2601.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;
using System;

namespace CIRComm
{
    public class Adapter2601 : AdapterBase
    {
        /// <summary>
        /// Created once per adapter; GetRemotoRecvInfo only adds to it and assigns this same
        /// instance to mRecvInfo2601.compileInfoList.
        /// </summary>
        List<CompileInfo> compileInfoList = new List<CompileInfo>();
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo2601.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2601.XYM = ERetCode.success;
                CommInfo.mRecvInfo2601.retmsg = SocketComm.RetMsg;
                int index = 0;
                // A non-numeric count leaves index at 0, so no records are read and records
                // becomes 0.
                int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out index);
                CommInfo.mRecvInfo2601.records = index;
                // value1 is the body after the first '|', that is, the records without the count:
                // for "2|F1|Y|3|ok|&F2|N|0|err|&" it is "F1|Y|3|ok|&F2|N|0|err|&".
                string value1 = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                for (int i = 1; i < index + 1; i++)
                {
                    string value = PubBase.base_GetValue(value1, '&', i);
                    // Empty segments are skipped, so the list can end up with fewer entries than
                    // records says.
                    if (!string.IsNullOrEmpty(value))
                    {
                        CompileInfo temp = new CompileInfo();
                        temp.flowName = PubBase.base_GetValue(value, '|', 1);
                        // Only a trimmed Y counts as success; N, empty or any other text gives
                        // false. A non-numeric job count gives 0.
                        temp.isSuccess = PubBase.base_GetValue(value, '|', 2).Trim() == "Y" ? true : false;
                        int count;
                        int.TryParse(PubBase.base_GetValue(value, '|', 3).Trim(), out count);
                        temp.compileJobCount = count;
                        temp.compileDescription = PubBase.base_GetValue(value, '|', 4);
                        compileInfoList.Add(temp);
                    }
                }
                CommInfo.mRecvInfo2601.compileInfoList = compileInfoList;
            }
            else
            {
                CommInfo.mRecvInfo2601.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2601.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo2601.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2601.appid);
            temp.Append("|");
            // records is sent as set by the caller and is not derived from flowIdList here, so the
            // two have to agree before the call.
            temp.Append(CommInfo.mSendInfo2601.records);
            temp.Append("|");
            foreach (int temp_value in CommInfo.mSendInfo2601.flowIdList)
            {
                temp.Append(temp_value);
                temp.Append("|");
                temp.Append("&");
            }
            SocketComm.SetSendMsg(2601, temp.ToString());
        }
        public Adapter2601(LocalDeal2601 localDeal)
            : base(localDeal)
        {
        }
    }
}
