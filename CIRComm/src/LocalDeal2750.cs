/*
 * Imports a flow sent as one container string. The flow definition part is parsed, its project
 * must exist in the model, and the flow is matched by name against both the in-memory model and
 * the flowinfo files on disk. Only when the two agree (both absent or both present) is the
 * definition and each module written to disk, with a new flow also added to the project; a
 * mismatch is reported as a failure. run copies the request into fields and then calls ImportFlow,
 * which writes the reply to CommInfo.mRecvInfo2750.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaNia;
using ZalteVex;

/// <summary>
/// 导入流程
/// </summary>
namespace CIRComm
{
    public class LocalDeal2750 : ILocalDeal
    {
        /// <summary>
        /// Set from the request by run before ImportFlow reads them; the values stay on the object
        /// between calls.
        /// </summary>
        int SvrID;
        string FlowInfo;

        /// <summary>
        /// 生成可用流程ID
        /// </summary>
        /// <returns></returns>
        private int GenFlowID()
        {
            // Returns the smallest positive ID not used by any flow in the model; for example,
            // with flows 1, 2 and 4 it gives 3. It checks the model only and rescans the whole
            // list for each candidate.
            List<CData_Flow> flowlist = LocalDealGlobal.ZalteVex.GetAllCData_Flow();

            bool finduse = false;
            int flowid = 1;
            for (; ; )
            {
                finduse = true;
                //遍历流程，查找是否存在这个流程号
                for (int idx = 0; idx < flowlist.Count; idx++)
                {
                    if (flowid == flowlist[idx].FlowID)
                    {
                        finduse = false;
                        break;
                    }
                }

                //不存在使用的流程ID，跳出
                if (finduse == true)
                {
                    break;
                }
                flowid++;
            }

            return flowid;
        }

        private void ImportFlow()
        {
            int Flowid = 0;
            int Appid = 0;
            int repeatflag = 0;//标识库里是否存在该流程信息，等于0表示不存在，不等于0表示存在
            int Contaniner = 0;//判断容器中是否有该流程，0表示没有，1表示有
            int Existme = 0;

            //导入界面传过来的容器信息，返回导入前的信息和容器xmlinfo是否匹配，返回flowid和appid给导入界面
            if (FlowInfo == null)
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2750.retmsg = "容器信息格式错误";
                return;
            }

            string xmlinfo1 = PubBase.base_GetValue(FlowInfo, "0B57E56505C2", 1);//获取容器信息1，只有流程信息
            //判断xmlinfo1的流程是匹配，返回流程名和工程名
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertFromXML(xmlinfo1);
            // A definition part that does not parse gives the same failure message as a missing
            // FlowInfo.
            if (flow == null)
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2750.retmsg = "容器信息格式错误";
                return;
            }

            //容器中的工程是否在本产品中存在
            ZalteVex.CData_App objApp = LocalDealGlobal.ZalteVex.DataContainer_App.GetByName(flow.AppName);
            if (objApp == null)
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2750.retmsg = "容器对应的" + flow.AppName + "工程不存在,导入失败";
                return;
            }
            else
            {
                Appid = objApp.AppID;
            }

            //得到匹配的死流程
            ZalteVex.CData_Flow objFlow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(objApp.AppName, flow.FlowName);
            // Contaniner records whether the model already has a flow of that name in the project.
            // An existing flow keeps its ID; a new one gets the smallest free ID.
            if (objFlow != null)
            {
                Flowid = objFlow.FlowID;
                Contaniner = 1;
            }
            else
            {
                Flowid = GenFlowID();
                Contaniner = 0;
            }

            //循环找到在本地是否有重名的流程
            string[] FlowIDList = (LocalIOControl.GetFlowNameList(objApp.AppName)).Split(new char[] { '|' });
            List<string> flowidlist = FlowIDList.ToList();
            for (int i = 0; i < flowidlist.Count; i++)
            {
                if (!string.IsNullOrEmpty(flowidlist[i]))
                {
                    string tempinfo = LocalIOControl.ReadFlowConf(objApp.AppName, int.Parse(flowidlist[i]));
                    ZalteVex.CData_Flow tempflow = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertFromXML(tempinfo);
                    if (flow.FlowName == tempflow.FlowName)
                    {
                        repeatflag = 1;
                        break;
                    }
                    else
                    {
                        repeatflag = 0;
                    }
                }
            }

            //容器中的flowid替换成本地获取到的flowid
            flow.FlowID = Flowid;

            //重复导入不允许
            if (Contaniner == 0 && repeatflag == 0)
            {
                // Case table: absent in both the model and on disk adds the parsed flow to the
                // project and imports it; present in both overwrites the existing files; present
                // in only one leaves Existme at 0, and the import fails.
                objApp.DataContainer_Flow.Add(flow);
                Existme = 1;
            }
            if (Contaniner == 1 && repeatflag == 1)
            {
                Existme = 1;
            }

            //判断xmlinfo1的流程是匹配且上下文都不存在时，保存堆流程XML容器信息
            if (Existme == 1)
            {
                //替换xmlinfo1里的flowid和appid
                xmlinfo1 = FensaNia.PubBase.base_ReplaceXML(xmlinfo1, "appid", Appid.ToString());
                // The appid and flowid values in the stored definition are replaced with the local
                // IDs, so the file matches the flowNNNN folder it is saved in.
                xmlinfo1 = FensaNia.PubBase.base_ReplaceXML(xmlinfo1, "flowid", Flowid.ToString());
                LocalIOControl.SaveFlowConf(objApp.AppName, Flowid, xmlinfo1);


                //替换其它流程，模块信息
                string xmlinfo2 = FensaNia.PubBase.base_GetValue(FlowInfo, "0B57E56505C2", 2);
                // The module count comes from the parsed definition. For each index i from 1, part
                // i of the module section yields a string whose part 1 is the module name and part
                // 2 its XML, saved as <name>.mxm.
                for (int i = 1; i <= flow.DataContainer_Modul.List.Count; i++)
                {
                    string xmlinfo3 = FensaNia.PubBase.base_GetValue(xmlinfo2, "0B57E56505C3", i);

                    string modulename = FensaNia.PubBase.base_GetValue(xmlinfo3, "0B57E56505C4", 1);
                    string xmlinfo4 = FensaNia.PubBase.base_GetValue(xmlinfo3, "0B57E56505C4", 2);
                    LocalIOControl.SaveModule(flow.AppName, Flowid, modulename, xmlinfo4);
                }

                //通知界面，导入成功,返回flowid和appid
                CommInfo.mRecvInfo2750.XYM = ERetCode.success;
                CommInfo.mRecvInfo2750.retmsg = "导入成功";
                // The local project and flow IDs are returned to the caller, not the ones carried
                // in the container.
                CommInfo.mRecvInfo2750.appid = Appid;
                CommInfo.mRecvInfo2750.flowid = Flowid;
            }
            else
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2750.retmsg = "容器信息不匹配导入失败";
            }
        }

        public void run()
        {
            SvrID = CommInfo.mSendInfo2750.svrid;
            FlowInfo = CommInfo.mSendInfo2750.flowinfo;

            // ImportFlow depends on the two fields set just above.
            ImportFlow();
        }

    }
}
