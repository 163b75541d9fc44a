/*
 * Produces the 1202 status dump for every flow of one controller, read entirely from the in-memory
 * model. run stores svrid and calls GetFlowStateInfo, which writes one record per flow into
 * mRecvInfo1202.flowstateinfo and then reports success. Each record is a '|' terminated flow
 * header, C2, one C3 terminated line per job, C2, the flow parameters, C2 and C1. No request
 * filter on project or flow is applied, unlike the 1201 dump.
 */
namespace CIRComm
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using FensaNia;
    using ZalteVex;

    /// <summary>
    /// 交易：容器状态信息获取交易，功能：获取控制器下的所有容器的状态信息
    /// </summary>
    public class LocalDeal1202 : ILocalDeal
    {
        private int svrid;
        #region 代码部

        private void GetFlowStateInfo()
        {
            StringBuilder flowinfo = new StringBuilder("");

            // Only the controller filter applies, so every flow of svrid is listed in the order
            // GetAllCData_Flow returns them.
            var AllCData_Flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Where(c => c.Parent.Parent.CtlNode.CtlID == svrid).ToList();

            for (int i = 0; i < AllCData_Flow.Count; i++)
            {
                CData_Flow flowobject = AllCData_Flow[i];

                // State goes out as an int, and every header field is followed by '|', so the
                // header ends with '|' just before C2.
                flowinfo.Append(flowobject.AppName);
                flowinfo.Append("|");
                flowinfo.Append(flowobject.FlowName);
                flowinfo.Append("|");
                flowinfo.Append((int)flowobject.State);
                flowinfo.Append("|");
                flowinfo.Append(flowobject.RunMode);//执行方式
                flowinfo.Append("|");
                flowinfo.Append(flowobject.MaxJob);//最大并行数
                flowinfo.Append("|");
                flowinfo.Append(flowobject.CtlBatch);//批次
                flowinfo.Append("|");
                flowinfo.Append(flowobject.LogSaveDays);//日志保存天数
                flowinfo.Append("|");
                flowinfo.Append("0B57E56505C2");
                // Jobs are walked module by module in List order, and each module's jobs come
                // through AllNodes(); a module with no jobs adds nothing.
                for (int j = 0; j < AllCData_Flow[i].DataContainer_Modul.List.Count; j++)
                {
                    CData_Modul modleobject = AllCData_Flow[i].DataContainer_Modul.List[j];
                    List<CData_Job> jobInModel = modleobject.DataContainer_Job.AllNodes();
                    for (int k = 0; k < jobInModel.Count; k++)
                    {
                       CData_Job jobobject = jobInModel[k];
                       // Each job line has 23 '|' terminated fields, empty ones included, so a
                       // reader can split it by position. Enums are written as ints and booleans
                       // as 1 or 0.
                       flowinfo.Append(modleobject.ModulName);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.Name);
                        flowinfo.Append("|");
                        flowinfo.Append((int)jobobject.RunState);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.RunResult);
                        flowinfo.Append("|");
                        // Times go out as the reader's yyyyMMddHHmmss (PubBase.base_GetSvrDateTime).
                        flowinfo.Append(jobobject.StartTime.ToString("yyyyMMddHHmmss"));
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.EndTime.ToString("yyyyMMddHHmmss"));
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.LastCostTime);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.AvgCostTime);
                        flowinfo.Append("|");
                        // A null CurrCostTime is sent as 0, so this field is never empty.
                        flowinfo.Append(jobobject.CurrCostTime ?? 0);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.OkNum);
                        flowinfo.Append("|");
                        flowinfo.Append((int)jobobject.IsEnable);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.IsPause ? "1" : "0");
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.IsPeriodEnb ? "1" : "0");
                        // One empty field sits before the last run state and three after the message.
                        flowinfo.Append("||");
                        flowinfo.Append((int)jobobject.LastRunState);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.RunMsg);
                        flowinfo.Append("||||");
                        flowinfo.Append(jobobject.ReNum);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.Priority.value);
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.InQueTime.ToString("yyyyMMddHHmmss"));
                        flowinfo.Append("|");
                        flowinfo.Append(jobobject.RunAgent);
                        flowinfo.Append("|");
                        flowinfo.Append("0B57E56505C3");
                    }
                }

                // The first C2 closes the job list, which is empty for a flow without jobs; the
                // flow parameters follow as name|value|C4 and close with C2, C1.
                flowinfo.Append("0B57E56505C2");
                // With no flow parameters, the two C2 markers sit side by side before C1.
                foreach (CData_Para para in flowobject.DataContainer_FlowPara.List)
                {
                    flowinfo.Append(para.ParaName).Append("|").Append(para.ParaValue).Append("|").Append("0B57E56505C4");
                }
                flowinfo.Append("0B57E56505C2");
                flowinfo.Append("0B57E56505C1");

            }

            CommInfo.mRecvInfo1202.flowstateinfo = flowinfo.ToString();


            // Success is reported even when svrid owns no flows; flowstateinfo is then an empty
            // string.
            CommInfo.mRecvInfo1202.XYM = ERetCode.success;
            CommInfo.mRecvInfo1202.retmsg = "交易成功";

        }
        #endregion

        public void run()
        {
            // svrid must be set before GetFlowStateInfo, which reads it for its filter.
            this.svrid = CommInfo.mSendInfo1202.svrid;
            GetFlowStateInfo();
        }
    }
}
