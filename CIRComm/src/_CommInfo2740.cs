/*
 * Request and reply for transaction 2740, a batch checkout by flow ID. The reply lists one
 * CheckoutInfo per flow with a success flag and a description, plus a count and a flowinfo text.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2740
    {
        protected int JYM = 2740; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public string uniqueid;
        public int records; // 批量
        public List<int> flowIdList; // 流程ID

        public void clear()
        {
            // A list that was never assigned stays null after clear, and records is not reset.
            if (flowIdList != null)
            {
                flowIdList.Clear();
            }
            uniqueid = string.Empty;
        }
    }

    public class CheckoutInfo
    {
        public string flowName; // 流程编号
        public bool isSuccess;  // true则完成检出，否则未完成
        public string checkoutDescription; //检出结果说明
    }

    public class RecvInfo2740
    {
        public ERetCode XYM; // 响应码
        public string retmsg; // 响应文本
        public int records;
        public List<CheckoutInfo> checkoutList; //输出检出结果列表
        public string flowinfo;

        public void clear()
        {
            // After clear, checkoutList is never null, so results can be added directly.
            if (checkoutList == null)
            {
                checkoutList = new List<CheckoutInfo>();
            }
            else
            {
                checkoutList.Clear();
            }

            flowinfo = string.Empty;// 检出内容
            // XYM is the only reply field that clear does not reset.
            records = 0;
            retmsg = string.Empty;
        }
    }

}
