/*
 * Produces the 1209 status dump, a compact form of the 1202 dump for one controller's flows. run
 * stores svrid, and GetFlowStateInfo writes per flow the same header and parameter sections as
 * 1202, but each job line is replaced by just its ordinal and RunState. The result goes to
 * mRecvInfo1209.flowstateinfo together with success.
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
    public class LocalDeal1209 : ILocalDeal
    {

        private int svrid;
        #region 代码部

        private void GetFlowStateInfo()
        {
            StringBuilder flowinfo = new StringBuilder("");

            // Only flows owned by controller svrid are listed.
            List<CData_Flow> AllCData_Flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Where(c => c.Parent.Parent.CtlNode.CtlID == this.svrid).ToList();


            for (int i = 0; i < AllCData_Flow.Count; i++)
            {
                CData_Flow flowobject = AllCData_Flow[i];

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
                // Each job goes out as n|state|&, n being its 1-based place in the Monitor's MoniNodes:
                // modules in tree order (CompileOneFlowForMonitor), their jobs in document order.
                int n = 0;
                // Modules come from MTree rather than List, so the job order can differ from the
                // 1202 dump. Null tree entries are skipped without using up an ordinal. Example:
                // two modules holding two jobs and one job give '1|s|&2|s|&3|s|&', where s is each
                // RunState as an int.
                foreach (CData_Modul modleobject in flowobject.DataContainer_Modul.MTree.ToList())
                {
                    if (modleobject == null) continue;
                    foreach (CData_Job jobobject in modleobject.DataContainer_Job.AllNodes())
                    {
                        // n is declared inside the flow loop, so it counts across all modules of
                        // one flow and starts again from 1 for the next flow.
                        flowinfo.Append(++n);
                        flowinfo.Append("|");
                        flowinfo.Append((int)jobobject.RunState);
                        flowinfo.Append("|&");
                    }
                }

                // Then C2, the flow parameters as name|value|C4, C2, C1.
                flowinfo.Append("0B57E56505C2");
                foreach (CData_Para para in flowobject.DataContainer_FlowPara.List)
                {
                    flowinfo.Append(para.ParaName).Append("|").Append(para.ParaValue).Append("|").Append("0B57E56505C4");
                }
                flowinfo.Append("0B57E56505C2");
                flowinfo.Append("0B57E56505C1");

            }

            // Success is set even when no flow matched and the text is empty.
            CommInfo.mRecvInfo1209.flowstateinfo = flowinfo.ToString();
            CommInfo.mRecvInfo1209.XYM = ERetCode.success;
            CommInfo.mRecvInfo1209.retmsg = "交易成功";

        }
        #endregion


        public void run()
        {
            this.svrid = CommInfo.mSendInfo1209.svrid;
            GetFlowStateInfo();
        }
    }
}
