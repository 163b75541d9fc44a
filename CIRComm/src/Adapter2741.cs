/*
 * Sends a checkin request for the flows in mSendInfo2741.flowIdList and parses the reply into
 * CheckinInfo entries in mRecvInfo2741.checkinList. The request holds svrid, appid, uniqueid and
 * records, then one "id|&" group per flow. The reply holds a count, then that many '&'-separated
 * records of flow name, Y/N success and description.
 */
using System;
using System.Collections.Generic;
using FensaNia;

namespace CIRComm
{
    public class Adapter2741 : AdapterBase
    {
        /// <summary>
        /// Lives as long as the adapter; each successful reply appends to it, and the same instance
        /// is assigned to checkinList.
        /// </summary>
        List<CheckinInfo> mCheckinInfoList = new List<CheckinInfo>();
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo2741.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2741.XYM = ERetCode.success;
                CommInfo.mRecvInfo2741.retmsg = SocketComm.RetMsg;
                // The count decides how many records are read but, unlike in 2740, it is not
                // stored in mRecvInfo2741. A non-integer count makes int.Parse throw.
                int index = int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));

                string value1 = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                for (int i = 1; i < index + 1; i++)
                {
                    // Records are taken by position from the body after the first '|'. For
                    // "1|F1|Y|done|&", record 1 yields flow F1, success true and description done.
                    string value = PubBase.base_GetValue(value1, '&', i);
                    CheckinInfo temp = new CheckinInfo();
                    temp.flowName = PubBase.base_GetValue(value, '|', 1);
                    temp.isSuccess = PubBase.base_GetValue(value, '|', 2).Trim() == "Y" ? true : false;
                    temp.checkinDescription = PubBase.base_GetValue(value, '|', 3);
                    
                    mCheckinInfoList.Add(temp);
                }
                CommInfo.mRecvInfo2741.checkinList = mCheckinInfoList;
            }
            else
            {
                CommInfo.mRecvInfo2741.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2741.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo2741.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2741.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2741.uniqueid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2741.records);
            temp.Append("|");
            foreach (int temp_value in CommInfo.mSendInfo2741.flowIdList)
            {
                temp.Append(temp_value);
                temp.Append("|");
                temp.Append("&");
            }
            SocketComm.SetSendMsg(2741, temp.ToString());
        }
        public Adapter2741(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
