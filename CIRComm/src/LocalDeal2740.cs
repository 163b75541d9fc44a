/*
 * Checks out flows of one project for the 2740 request. run copies the request, and FlowCheckOut
 * reads each listed flow's XML and module files from the development area. For each flow it marks
 * the matching model flow as checked out and builds one CheckoutInfo plus one flowinfo section. A
 * missing project, a missing file or an unparsable flow stops the whole request with a failed code
 * and message.
 */
namespace CIRComm
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 交易：工程检出交易，功能：检出开发环境中的部分或全部工程数据到工作区。
    /// </summary>
    public class LocalDeal2740 : ILocalDeal
    {
        /// <summary>
        /// Records, not FlowIdList.Count, decides how many ids FlowCheckOut reads, so FlowIdList
        /// must hold at least Records entries.
        /// </summary>
        private int SvrID = 0;
        private int AppID = 0;
        private int FlowID = 0;
        private int Records = 0;
        private List<int> FlowIdList = null;//存储需要检出的容器ID列表
        private List<CheckoutInfo> checkoutList = null;//检出信息（例如，工程信息，容器模型信息等）列表
        private string UniqueID;

        /// <summary>
        /// 开发区容器检出
        /// </summary>
        private void FlowCheckOut()
        {
            StringBuilder flowinfo = new StringBuilder("");

            //获取数据对象
            var dataflow = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(this.AppID);
            // The project is found by AppID, and its AppName locates the development files.
            if (dataflow == null)
            {
                CommInfo.mRecvInfo2740.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2740.retmsg = "该容器对应的工程信息不存在";
                return;
            }

            checkoutList = new List<CheckoutInfo>();

            for (int i = 0; i < this.Records; i++)
            {
                CheckoutInfo checkoutInfo= new CheckoutInfo();

                //读取配置的容器的信息（每个容器包括工程基本信息，容器信息以及其下模型列表信息）
                string strFlowInfoInXml = LocalIOControl.ReadFlowConf(dataflow.AppName, this.FlowIdList[i]);

                // A null read means the file is absent. Returning here leaves checkoutList and
                // flowinfo unset in the reply, so the caller gets only the failure, even for flows
                // already handled.
                if (strFlowInfoInXml == null)
                {
                    CommInfo.mRecvInfo2740.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo2740.retmsg = "开发区不存在对应的容器信息";
                    checkoutInfo.checkoutDescription = "开发区不存在对应的容器信息";
                    return;
                }

                //转换成数据对象
                ZalteVex.CData_Flow flowobject = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertFromXML(strFlowInfoInXml);

                if (flowobject == null)
                {
                    CommInfo.mRecvInfo2740.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo2740.retmsg = "开发区对应的容器信息有误";
                    checkoutInfo.checkoutDescription = "开发区对应的容器信息有误";
                    return;
                }

                checkoutInfo.flowName = flowobject.FlowName;
                checkoutInfo.isSuccess = true;
                //模拟模型中记为已签出，签入（2741）时清除
                ZalteVex.CData_Flow workflow = dataflow.DataContainer_Flow.GetByID(this.FlowIdList[i]);
                if (workflow != null) workflow.IsCheckOut = true;


                checkoutList.Add(checkoutInfo);

                //连接返回消息
                flowinfo.Append(strFlowInfoInXml);
                flowinfo.Append("0B57E56505C2");
                foreach (var item in flowobject.DataContainer_Modul.List)
                {
                    string strModuleName = item.ModulName;
                    //开发区对应的容器模型信息
                    string strModleInfo = LocalIOControl.ReadModule(dataflow.AppName, flowobject.FlowID, strModuleName);
                    flowinfo.Append(strModuleName);
                    flowinfo.Append("0B57E56505C4");
                    flowinfo.Append(strModleInfo);
                    flowinfo.Append("0B57E56505C4");
                    flowinfo.Append("0B57E56505C3");
                }

                flowinfo.Append("0B57E56505C1");
            }
            // The reply fields and success are written only after every listed flow has been read.
            CommInfo.mRecvInfo2740.checkoutList = checkoutList;
            CommInfo.mRecvInfo2740.records = checkoutList.Count;

            CommInfo.mRecvInfo2740.XYM = ERetCode.success;
            CommInfo.mRecvInfo2740.retmsg = "处理成功";
            CommInfo.mRecvInfo2740.flowinfo = flowinfo.ToString();

        }

        /// <summary>
        /// 模拟容控一次完整的工作流程
        /// </summary>
        public void run()
        {
            this.SvrID = CommInfo.mSendInfo2740.svrid;
            this.AppID = CommInfo.mSendInfo2740.appid;
            this.FlowIdList = CommInfo.mSendInfo2740.flowIdList;
            this.Records = CommInfo.mSendInfo2740.records;
            this.UniqueID = CommInfo.mSendInfo2740.uniqueid;
            FlowCheckOut();
        }
    }
}
