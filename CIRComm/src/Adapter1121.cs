/*
 * Fetches one monitored task's full state with request 1121 and copies the reply into
 * CommInfo.mRecvInfo1121. Like the _Tick adapters, it sends and reads through SocketCommTick2
 * rather than SocketComm. SetRemotoSendInfo writes the service ID, app ID, TCCID or name, job ID
 * or name, data flag and business date from CommInfo.mSendInfo1121 as '|'-ended fields.
 * GetRemotoRecvInfo marks the result failed and clears it. On a success code it reads 62
 * consecutive '|' fields as raw text; otherwise it keeps only the server message.
 */
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1121.调度层服务端监控任务状态通讯适配器
    /// </summary>
    public class Adapter1121 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Failure is the starting value. Only the success branch changes it, and the else
            // branch below sets just retmsg.
            CommInfo.mRecvInfo1121.XYM = ERetCode.failed;
            CommInfo.mRecvInfo1121.clear();
            if (SocketCommTick2.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1121.XYM = ERetCode.success;
                // iLeanIdx is post-incremented on every read, so each line takes the next field in
                // order, starting from 1. Inserting, removing or reordering any line shifts every
                // later field by one position.
                int iLeanIdx = 1;
                string recvMsg = SocketCommTick2.RecvBody;
                // Each value is stored as the raw text from base_GetValue, with no parsing. For
                // example, a body starting "2|0|15|3|" gives service ID "2", app ID "0", scan ID
                // "15" and node number "3".
                CommInfo.mRecvInfo1121.szServiceID = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //服务ID
                CommInfo.mRecvInfo1121.szAppID = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //应用ID
                CommInfo.mRecvInfo1121.iCtlID = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //流程条件扫描ID 
                CommInfo.mRecvInfo1121.iNodeNo = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //节点编号
                CommInfo.mRecvInfo1121.szNodeName = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //模块名
                CommInfo.mRecvInfo1121.szNodeName = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //任务名 
                CommInfo.mRecvInfo1121.szTypeName = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //任务类型
                CommInfo.mRecvInfo1121.szJobDesc = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //任务描述
                CommInfo.mRecvInfo1121.szProgName = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //程序名
                CommInfo.mRecvInfo1121.szMoniTitle = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //监控名
                // This is field 11, the schedule time, and field 12 (run parameters) follows. Use
                // these positions to check the order against the server's layout.
                CommInfo.mRecvInfo1121.szPeriod = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //调度时间
                CommInfo.mRecvInfo1121.szPara = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //运行参数
                CommInfo.mRecvInfo1121.szExpPara = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //展开参数
                CommInfo.mRecvInfo1121.iMaxNum = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //最大并行数
                CommInfo.mRecvInfo1121.szCondition = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //执行条件
                CommInfo.mRecvInfo1121.szOstr = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);     //OSTR
                CommInfo.mRecvInfo1121.szLean = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //本周 or 上周 
                CommInfo.mRecvInfo1121.szTimingPlan = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //定时规划
                CommInfo.mRecvInfo1121.szAgentID = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //应用代理ID
                // This is field 20, the execution cycle in minutes, still stored as text, so any
                // numeric use needs its own conversion.
                CommInfo.mRecvInfo1121.iCycle = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //执行周期（Min）
                CommInfo.mRecvInfo1121.szDateType = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //日期型(业务日期增加规则)
                CommInfo.mRecvInfo1121.iIsEnd = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //是否最后执行
                CommInfo.mRecvInfo1121.iIsPause = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //是否被暂停状态,（0：否 1：是）
                CommInfo.mRecvInfo1121.iEnable = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //是否有效
                CommInfo.mRecvInfo1121.iPeriodEnb = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //当前周期可运行标志
                CommInfo.mRecvInfo1121.szEgnoreErr = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //忽略事件
                // Fields 27 and 28 hold run state and run result. Like every value here, they are
                // stored unparsed.
                CommInfo.mRecvInfo1121.iRunState = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //运行状态
                CommInfo.mRecvInfo1121.iRunResult = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //运行结果
                CommInfo.mRecvInfo1121.szBeginTime = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //开始时间
                CommInfo.mRecvInfo1121.szEndTime = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //结束时间
                CommInfo.mRecvInfo1121.iReNum = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //次数
                CommInfo.mRecvInfo1121.iOKNum = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //OK数
                CommInfo.mRecvInfo1121.lAverageTC = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //平均耗时
                CommInfo.mRecvInfo1121.lLastTC = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //上次耗时
                // This is field 35, the run attribute, where 0 means real-time and 1 means debug
                // according to its label. The value is stored as text, not checked.
                CommInfo.mRecvInfo1121.iRunAttr = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //运行状态(权限：0实时，1：调试)
                CommInfo.mRecvInfo1121.szGroupName = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //组别名
                CommInfo.mRecvInfo1121.iLock = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //任务锁状态
                CommInfo.mRecvInfo1121.iVirResource = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //虚拟资源数(扩充并发) 
                CommInfo.mRecvInfo1121.szCtlBatch = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //控制批次 
                CommInfo.mRecvInfo1121.szSuccessV = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //成功值
                CommInfo.mRecvInfo1121.szErrorV = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //出错值
                CommInfo.mRecvInfo1121.szFailedV = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //失败值
                CommInfo.mRecvInfo1121.szIgnoreerV = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //忽略错误值
                CommInfo.mRecvInfo1121.szRunMsg = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //运行信息 
                CommInfo.mRecvInfo1121.iMoniState = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);    //监控数据状态
                // This is field 46, the priority. Its label gives a range of 1 to 8, but no range
                // check is made here.
                CommInfo.mRecvInfo1121.iPriority = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //优先级(1~8)
                CommInfo.mRecvInfo1121.szInQTime = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //进队列时间
                CommInfo.mRecvInfo1121.szRunAgent = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //运行代理
                CommInfo.mRecvInfo1121.szHostUser = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //主机用户
                CommInfo.mRecvInfo1121.iErrDelay = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //出错延迟
                CommInfo.mRecvInfo1121.szPrevShell = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //前置脚本
                CommInfo.mRecvInfo1121.szNextShell = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //后置脚本 
                CommInfo.mRecvInfo1121.szManSetBeginTime = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //开始运行时间
                CommInfo.mRecvInfo1121.szAverageBeginTime = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //平均开始时间
                // Fields 55 to 61 hold cycle and split settings in order: interval in seconds,
                // cycle break, auto rerun, timeout, split flag, split count and current split
                // order.
                CommInfo.mRecvInfo1121.cycleinterval = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //周期间隔时间秒
                CommInfo.mRecvInfo1121.cyclebreak = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);  //周期中断
                CommInfo.mRecvInfo1121.autorun = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //自动重跑
                CommInfo.mRecvInfo1121.timeout = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);   //运行超时
                CommInfo.mRecvInfo1121.issplite = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //拆分运行
                CommInfo.mRecvInfo1121.splitecount = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //拆分运行数
                CommInfo.mRecvInfo1121.lCurrSplitNum = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++); //当前拆分次序
                // Field 62 is the last one read. Any further fields in the body are ignored.
                CommInfo.mRecvInfo1121.currtc = PubBase.base_GetValue(recvMsg, '|', iLeanIdx++);//当前耗时
            }
            else
            {
                // On failure only the message is refreshed, and the data fields stay as clear()
                // left them.
                CommInfo.mRecvInfo1121.retmsg = SocketCommTick2.RetMsg;
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder builder = new StringBuilder();
            // Fields are written in a fixed order, each followed by '|'. For example, svrid 2,
            // appid 0, tccidOrName "5", jobidOrName "J1", a dataflag that casts to 0 and a bizdate
            // B give "2|0|5|J1|0|B|".
            builder.Append(CommInfo.mSendInfo1121.svrid); //服务ID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1121.appid); //应用ID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1121.tccidOrName); //TCCID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1121.jobidOrName); //监控名
            builder.Append("|");
            builder.Append((int)CommInfo.mSendInfo1121.dataflag); //dataflag
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1121.bizdate); //业务日期
            builder.Append("|");
            // The message goes out on SocketCommTick2 with code 1121, the same channel that
            // GetRemotoRecvInfo reads from.
            SocketCommTick2.SetSendMsg(1121, builder.ToString());
        }

        #region 构造函数
        /// <summary>
        /// 1121.调度层服务端监控任务状态通讯适配器构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1121(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
