/*
 * Request and reply for transaction 2741, a batch check-in by flow ID. The reply lists one
 * CheckinInfo per flow with a success flag and a description.
 */
using System.Collections.Generic;
using FensaNia;

namespace CIRComm
{
    public class SendInfo2741
    {
        protected int JYM = 2741; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public string uniqueid; // UUID
        public int records; // 批量
        /// <summary>
        /// Created with the object, so it is not null unless set to null later.
        /// </summary>
        public List<int> flowIdList = new List<int>(); // 流程ID

        public void clear()
        {
            records = 0;
            uniqueid = string.Empty;
            if (flowIdList != null)
            {
                flowIdList.Clear();
            }
        }
    }

    public class CheckinInfo
    {
        public string flowName; // 流程编号
        public bool isSuccess;  // true则完成检入，否则未完成
        public string checkinDescription; //检入结果说明
    }

    public class RecvInfo2741
    {
        public ERetCode XYM; // 响应码
        public string retmsg; // 响应文本
        public int records;
        public List<CheckinInfo> checkinList; //输出检入结果列表

        public void clear()
        {
            // checkinList is not created here; it stays null until assigned.
            if (checkinList != null)
            {
                checkinList.Clear();
            }
            retmsg = string.Empty;
            records = 0;
        }
    }

}
