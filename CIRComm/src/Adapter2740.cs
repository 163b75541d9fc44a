/*
 * Sends a checkout request for the flows in mSendInfo2740.flowIdList and parses the reply into
 * CheckoutInfo entries plus a trailing flow-info text. The reply starts with a record count, then
 * that many '&'-terminated records of flow name, Y/N success and description. GetFlowInfo returns
 * whatever follows the last of those records, and both parsed values are stored in mRecvInfo2740.
 */
using System;
using System.Collections.Generic;
using FensaNia;

namespace CIRComm
{
    public class Adapter2740 : AdapterBase
    {
        /// <summary>
        /// Kept for the adapter's lifetime; each successful reply appends to it, and the same
        /// instance is assigned to mRecvInfo2740.checkoutList.
        /// </summary>
        private List<CheckoutInfo> mCheckoutInfoList = new List<CheckoutInfo>();
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo2740.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2740.XYM = ERetCode.success;
                CommInfo.mRecvInfo2740.retmsg = SocketComm.RetMsg;
                // int.Parse throws if the count field is not a valid integer, whereas 2601 reads
                // its count with TryParse.
                int index = int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                CommInfo.mRecvInfo2740.records = index;
                string value1 = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                // Every segment becomes an entry, even an empty one, so each reply adds exactly
                // index entries.
                for (int i = 1; i < index + 1; i++)
                {
                    string value = PubBase.base_GetValue(value1, '&', i);
                    CheckoutInfo temp = new CheckoutInfo();
                    temp.flowName = PubBase.base_GetValue(value, '|', 1);
                    temp.isSuccess = PubBase.base_GetValue(value, '|', 2).Trim() == "Y" ? true : false;
                    temp.checkoutDescription = PubBase.base_GetValue(value, '|', 3);
                    mCheckoutInfoList.Add(temp);
                }
                CommInfo.mRecvInfo2740.checkoutList = mCheckoutInfoList;
                CommInfo.mRecvInfo2740.flowinfo = GetFlowInfo(index);
            }
            else
            {
                CommInfo.mRecvInfo2740.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2740.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// Drops the first index '&amp;'-terminated segments of the whole body, count field
        /// included: for "2|A|Y|ok|&amp;B|N|bad|&amp;FLOWS" with index 2 it returns "FLOWS". If no
        /// '&amp;' remains, IndexOf gives -1 and Substring(0) leaves the text as it is, so extra
        /// passes change nothing.
        /// </summary>
        private string GetFlowInfo(int index)
        {
            string flowInfo = string.Empty;
            flowInfo = SocketComm.RecvBody;
            for (int i = 0; i < index; i++)
            {
                flowInfo = flowInfo.Substring(flowInfo.IndexOf("&") + 1);
            }
            return flowInfo;
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo2740.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2740.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo2740.uniqueid);
            temp.Append("|");
            // records is sent as set by the caller, ahead of one "id|&" group for each entry in
            // flowIdList.
            temp.Append(CommInfo.mSendInfo2740.records);
            temp.Append("|");
            foreach (int temp_value in CommInfo.mSendInfo2740.flowIdList)
            {
                temp.Append(temp_value);
                temp.Append("|");
                temp.Append("&");
            }
            SocketComm.SetSendMsg(2740, temp.ToString());
        }
        public Adapter2740(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
