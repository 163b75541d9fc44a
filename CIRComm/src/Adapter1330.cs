/*
 * Fetches node run states with code 1330, filtered by CommInfo.mSendInfo1330.agentid, over
 * SocketComm. Each '&'-separated record of seventeen '|' fields becomes one CDataCtlNodeTopStruct
 * in CommInfo.mRecvInfo1330.List. Adapter1330_Tick does the same through SocketCommTick2 into the
 * same shared result. Each clears the result before filling it, so the last reply handled by
 * either adapter is the one kept. A code other than success stores the failure and the server
 * message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1330.调度层终端获取节点运行状态通讯适配器
    /// </summary>
    public class Adapter1330 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo1330.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1330.XYM = ERetCode.success;
                int i = 0;
                //获取总数
                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out i) && i > 0)
                {
                    // Records start after the third '|', so the two header fields between the
                    // count and the first record are skipped unread.
                    string StrSub = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 3) + 1);
                    //计算机编号、节点类型、应用代理ID、主机IP、主机端口、资源数、任务数、固定虚拟资源数、可用虚拟资源数、CPU使用率、内存使用率、硬盘使用率、上一节点、下一节点、状态、描述、状态描述
                    for (int k = 0; k < i; k++)
                    {
                        string srtValue = PubBase.base_GetValue(StrSub, '&', k + 1);
                        string ComputerNo = PubBase.base_GetValue(srtValue, '|', 1);//计算机编号
                        // Node type here and state in field 15 are cast from integers without a
                        // check against the defined enum members.
                        ECtlNodeType NodeType = (ECtlNodeType)(int.Parse(PubBase.base_GetValue(srtValue, '|', 2)));
                        string AgentID = PubBase.base_GetValue(srtValue, '|', 3); //应用代理ID
                        string HostIP = PubBase.base_GetValue(srtValue, '|', 4);
                        string HostPort = PubBase.base_GetValue(srtValue, '|', 5); //主机端口
                        // Resource counts and virtual resource counts are kept as text, not
                        // parsed.
                        string MaxRunNum = PubBase.base_GetValue(srtValue, '|', 6);//资源数
                        string CurrRunNum = PubBase.base_GetValue(srtValue, '|', 7); //任务数
                        string MaxVirResVal = PubBase.base_GetValue(srtValue, '|', 8);//固定虚拟资源数
                        string CurrVirResVal = PubBase.base_GetValue(srtValue, '|', 9);//可用虚拟资源数
                        // float.Parse uses the current culture's number format. The same usage
                        // text can therefore give a different value, or throw, on machines that
                        // use another decimal separator.
                        float CPUUsed = float.Parse(PubBase.base_GetValue(srtValue, '|', 10));//CPU使用率
                        float MemUsed = float.Parse(PubBase.base_GetValue(srtValue, '|', 11));//内存使用率
                        float DiskUsed = float.Parse(PubBase.base_GetValue(srtValue, '|', 12));//硬盘使用率
                        string LastNo = PubBase.base_GetValue(srtValue, '|', 13);//上一节点
                        string NextNode = PubBase.base_GetValue(srtValue, '|', 14);//下一节点
                        ECtlNodeState normal = (ECtlNodeState)int.Parse(PubBase.base_GetValue(srtValue, '|', 15)); //获取状态
                        string Desc = PubBase.base_GetValue(srtValue, '|', 16);// 描述
                        string StateDesc = PubBase.base_GetValue(srtValue, '|', 17);//状态描述

                        // Values map field by field. For example, a record with "N1" in field 1,
                        // "1" in field 2 and "0" in field 15 gives Id "N1", Type cast from 1 and
                        // State cast from 0.
                        CDataCtlNodeTopStruct struTop = new CDataCtlNodeTopStruct()
                        {
                            Lastno = LastNo,
                            Memused = MemUsed,
                            Nextnode = NextNode,
                            Cupused = CPUUsed,
                            Desc = Desc,
                            Diskused = DiskUsed,
                            Id = ComputerNo,
                            Ip = HostIP,
                            Port = HostPort,
                            Type = NodeType,
                            State = normal,
                            Currrunnum = CurrRunNum,
                            Maxvirresval = MaxVirResVal,
                            Runmaxnum = MaxRunNum,
                            Currvirresval = CurrVirResVal,
                            Agentid = AgentID,
                            Statedesc = StateDesc
                        };
                        // An exception from any Parse above ends the loop, and the nodes added
                        // before it stay in the list.
                        CommInfo.mRecvInfo1330.List.Add(struTop); //服务端返回
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1330.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1330.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder builder = new StringBuilder();
            // For example, agentid "7" sends the body "7|".
            builder.Append(CommInfo.mSendInfo1330.agentid); //AgentID
            builder.Append("|");
            SocketComm.SetSendMsg(1330, builder.ToString());
        }

        #region 构造函数
        /// <summary>
        /// 1330.调度层终端获取节点运行状态构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1330(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
