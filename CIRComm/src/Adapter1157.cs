/*
 * Requests the list of running jobs with code 1157 over SocketComm and fills
 * CommInfo.mRecvInfo1157.List with one CDataRunningJob per record. The reply body is a count, then
 * '|', then '&'-separated records of eight '|' fields. Adapter1157_Tick parses the same layout
 * into the same shared result through SocketCommTick2. Because each clears before filling, the
 * adapter that ran last decides the contents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1157.调度层服务端获取正在运行任务信息通讯适配器
    /// </summary>
    public class Adapter1157 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo1157.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1157.XYM = ERetCode.success;
                int i = 0;
                //获取总数
                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out i) && i > 0)
                {
                    // The text after the first '|' holds the records. For example, "2|r1&r2"
                    // leaves "r1&r2", and pieces 1 and 2 are read from it. Pieces beyond the count
                    // are ignored.
                    string StrSub = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int k = 0; k < i; k++)
                    {
                        string srtValue = PubBase.base_GetValue(StrSub, '&', k + 1);
                        string tccname = PubBase.base_GetValue(srtValue, '|', 1);
                        string modulname = PubBase.base_GetValue(srtValue, '|', 2);
                        string jobname = PubBase.base_GetValue(srtValue, '|', 3);
                        string jobtype = PubBase.base_GetValue(srtValue, '|', 4);
                        string jobdesc = PubBase.base_GetValue(srtValue, '|', 5);
                        // int.Parse throws on non-numeric text in field 6 or field 8, which stops
                        // the loop with the earlier jobs already added.
                        int ygcosttime = int.Parse(PubBase.base_GetValue(srtValue, '|', 6));
                        DateTime begintime = new DateTime();
                        // An out argument must be assigned by the callee, so the DateTime created
                        // above is always replaced by the value parsed from field 7.
                        PubBase.base_GetSvrDateTime(PubBase.base_GetValue(srtValue, '|', 7), out begintime);
                        int yglasttime = int.Parse(PubBase.base_GetValue(srtValue, '|', 8));
                        CDataRunningJob struRunning = new CDataRunningJob()
                        {
                            Begintime = begintime,
                            Jobdesc = jobdesc,
                            Jobname = jobname,
                            Jobtype = jobtype,
                            Modulname = modulname,
                            Tccname = tccname,
                            Ygcosttime = ygcosttime,
                            Yglasttime = yglasttime,
                        };
                        CommInfo.mRecvInfo1157.List.Add(struRunning);
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1157.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1157.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder builder = new StringBuilder();
            // Request 1157 carries no fields, so the body is a lone "|".
            builder.Append("|");
            SocketComm.SetSendMsg(1157, builder.ToString());
        }

        #region 构造函数
        /// <summary>
        /// 1157.调度层服务端获取正在运行任务信息通讯适配器构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1157(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
