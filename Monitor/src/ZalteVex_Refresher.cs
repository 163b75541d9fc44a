/*
 * Polls every server control node in the background for flow, job and parameter state and applies
 * the results to the shared data model. A BackgroundWorker runs an endless loop that sends
 * requests through static CommInfo send and receive buffers. Each request follows the same order:
 * clear the send buffer, fill it, run the adapter tick, then read the receive buffer. The
 * delimited reply strings are parsed into small carrier objects on the worker thread and passed
 * back through ReportProgress, where the progress number serves as an event code.
 * backWorker_ProgressChanged then copies the carried values onto the model objects.
 * AsyncJobRunInfo is a separate, on-demand query for one job that runs on the caller's thread.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Monitor
{
    /// <summary>
    /// Created after login, because the constructor reads the login settings and starts polling at
    /// once.
    /// </summary>
    public class ZalteVexRefresher: IDisposable
    {
        private BackgroundWorker backWorker;
        /// <summary>
        /// Checked only when updates are applied. The worker keeps polling while this is set, and
        /// its results are discarded.
        /// </summary>
        private bool mIsStop;

        /// <summary>
        /// Also requests a full snapshot, so the first poll after a restart replaces every state
        /// that was missed.
        /// </summary>
        public void Stop()
        {
            mIsStop = true;
            IsRefreshAll = true;
        }

        public void Start()
        {
            mIsStop = false;
            IsRefreshAll = true;
        }

        /// <summary>
        /// Static, so every refresher instance shares this one lock.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// Read by the worker at the start of each poll. Start, Stop and the worker itself set it
        /// to ask for a full snapshot.
        /// </summary>
        private bool IsRefreshAll
        {
            get
            {
                lock (locker)
                    return mIsRefreshAll;
            }
            set
            {
                mIsRefreshAll = value;
            }
        }

        /// <summary>
        /// Starts true, so the first regular poll asks for a full snapshot.
        /// </summary>
        private bool mIsRefreshAll = true;
        /// <summary>
        /// Milliseconds the worker sleeps between polls. Each loop resets it to 5000, and
        /// UpdateAllFlow lowers it to 2000 when any reply contains at least one flow record. A busy
        /// system is therefore polled every 2 s and an idle one every 5 s.
        /// </summary>
        private int REFRESH_TICK = 2000;

        /// <summary>
        /// Both tick channels get the same login settings and channel number.
        /// </summary>
        public ZalteVexRefresher()
        {
            SocketCommTick.IP = CIRGlobal.LoginIP;
            SocketCommTick.Port = CIRGlobal.LoginPort;
            SocketCommTick.Username = CIRGlobal.LoginUser;
            SocketCommTick.Password = CIRGlobal.LoginPassword;
            SocketCommTick.Channel = 2;
            // 第二条定时通道：作业窗口的 1121 走它，概要监控打开之前也要能用
            SocketCommTick2.IP = CIRGlobal.LoginIP;
            SocketCommTick2.Port = CIRGlobal.LoginPort;
            SocketCommTick2.Username = CIRGlobal.LoginUser;
            SocketCommTick2.Password = CIRGlobal.LoginPassword;
            SocketCommTick2.Channel = 2;

            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
            backWorker.WorkerReportsProgress = true;
            backWorker.ProgressChanged += new ProgressChangedEventHandler(backWorker_ProgressChanged);
            // ProgressChanged handlers run through the synchronization context captured here.
            // Constructing on the UI thread makes them run there.
            backWorker.RunWorkerAsync();
        }
            

        /// <summary>
        /// Does the one-time setup, compiling flows and loading the initial states, and then polls
        /// forever. A setup failure is only logged, and polling starts anyway.
        /// </summary>
        private void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CompileAllFlow();
                InitMonitorState();
            }
            catch (Exception ex)
            {
                CIRLogger.Error("初始化监控数据错误", ex);
            }

            // Counts polls between message checks. The 1331 tick runs when the count reaches 7,
            // which is every seventh pass: about 14 s at 2 s sleeps, or 35 s at 5 s sleeps, plus
            // request time.
            int ctick = 0;
            while (true)
            {
                REFRESH_TICK = 5000;

                try
                {
                    RefreshMonitorState();
                    ctick++;
                    if (ctick > 6)
                    {
                        CommInfo.mSendInfo1331.uniqueid = CIRGlobal.UniqueID;
                        CIRAdapters.MAdapter1331_Tick.RunTick();
                        // The reply is handed to the UI side as EVENT_MESSAGE.
                        backWorker.ReportProgress(EVENT_MESSAGE, CommInfo.mRecvInfo1331_Tick);
                        ctick = 0;
                    }
                }
                catch (Exception exce)
                {
                    CIRLogger.Error("刷新监控数据错误", exce);
                    // Any exception in a pass, including a number that fails to parse in a reply,
                    // makes the next pass ask for a full snapshot.
                    IsRefreshAll = true;
                }

                Thread.Sleep(REFRESH_TICK);
            }
        }

        /// <summary>
        /// Event codes carried in ReportProgress's percentage argument. Each code selects a branch
        /// in backWorker_ProgressChanged, and each branch expects a specific UserState type.
        /// </summary>
        private const int EVENT_JOB = 1;
        private const int EVENT_MODUL = 2;
        private const int EVENT_FLOW = 3;
        private const int EVENT_PARA = 4;
        private const int EVENT_JOB_LITE = 5;
        private const int EVENT_ALLJOB = 6;
        private const int EVENT_ALLJOB_LITE = 7;
        private const int EVENT_ALL_MODUL = 8;
        private const int EVENT_EXCEP_FLOW = 9;
        private const int EVENT_EXCEP_JOB = 10;
        private const int EVENT_EXCEP_PARAM = 11;
        private const int EVENT_EXCEPTION = 12;
        private const int EVENT_MESSAGE = 13;
        /// <summary>
        /// Applies one reported event to the model. An exception in any branch is logged with its
        /// message only, so the remaining events still get applied.
        /// </summary>
        private void backWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // While stopped, updates are dropped, not queued. The full refresh forced by Start
            // makes up for them later.
            if (mIsStop)
                return;

            try
            {
                switch (e.ProgressPercentage)
                {
                    case EVENT_ALLJOB_LITE:
                        (e.UserState as List<ZalteVexRefresherJob>).ForEach(c => RefreshJobLite(c));
                        break;
                    case EVENT_ALLJOB:
                        (e.UserState as List<ZalteVexRefresherJob>).ForEach(c => RefreshJob(c));
                        break;
                    case EVENT_JOB_LITE:
                        RefreshJobLite(e.UserState as ZalteVexRefresherJob);
                        break;
                    case EVENT_JOB:
                        RefreshJob(e.UserState as ZalteVexRefresherJob);
                        break;
                    case EVENT_ALL_MODUL:
                        (e.UserState as List<CData_Modul>).ForEach(c => c.TotalJobRunState());
                        break;
                    case EVENT_MODUL:
                        (e.UserState as CData_Modul).TotalJobRunState();
                        break;
                    case EVENT_FLOW:
                        ZalteVexRefresherFlow mFlowRefresh = e.UserState as ZalteVexRefresherFlow;
                        // LogSaveDays travels in the carrier but is not copied here.
                        mFlowRefresh.MFlow.State = mFlowRefresh.MEFlowState;
                        mFlowRefresh.MFlow.RunMode = mFlowRefresh.MFlowRunMode;
                        mFlowRefresh.MFlow.RunCtlBatch = mFlowRefresh.RunCtlBatch;
                        mFlowRefresh.MFlow.MaxJob = mFlowRefresh.MaxJob;
                        break;
                    case EVENT_PARA:
                        ZalteVexRefresherPara mParaRefresh = e.UserState as ZalteVexRefresherPara;
                        mParaRefresh.MPara.ParaName = mParaRefresh.ParaName;
                        mParaRefresh.MPara.ParaValue = mParaRefresh.ParaValue;
                        break;
                    case EVENT_MESSAGE:
                        {
                            RecvInfo1331 mRecvInfo = e.UserState as RecvInfo1331;
                            // The count is stored only for a reply with iscurrinfo False and a
                            // positive count. Message.IsCurrInfo ends up True.
                            if (mRecvInfo != null && mRecvInfo.iscurrinfo == ECtlBool.False && mRecvInfo.count > 0)
                            {
                                Global.Message.Count = mRecvInfo.count;
                                Global.Message.IsCurrInfo = mRecvInfo.iscurrinfo;
                                Global.Message.IsCurrInfo = ECtlBool.True;
                            }
                        }
                        break; 
                }
            }
            catch(Exception ex)
            {
                CIRLogger.Error(string.Format("状态刷新异步数据同步到主线程报错：{0}", ex.Message));
            }
        }

        /// <summary>
        /// Lite path: only the run state is applied.
        /// </summary>
        private static void RefreshJobLite(ZalteVexRefresherJob job_refresher)
        {
            job_refresher.TryToSetRunState();
        }

        /// <summary>
        /// Full path: every carried field is applied.
        /// </summary>
        private static void RefreshJob(ZalteVexRefresherJob job_refresher)
        {
            job_refresher.TryToSetAsyncJob();
        }

        /// <summary>
        /// Compiles every flow for monitoring and then calls GetAllCData_Job(true). This runs
        /// before InitMonitorState, which parses the job states.
        /// </summary>
        private void CompileAllFlow()
        {
            foreach (var flow in Global.ZalteVex.GetAllCData_Flow())
            {
                Global.ZalteVex.CIRCompile.CompileOneFlowForMonitor(flow);
            }

            Global.ZalteVex.GetAllCData_Job(true);
        }

        /// <summary>
        ///  初始下载全部流程数据
        /// </summary>
        private void InitMonitorState()
        {
            // Requests a state download with transaction 1209 from each server node and parses it
            // in lite form. A node whose reply is not success is skipped without logging.
            foreach (var itemNode in Global.ZalteVex.DataContainer_CtlNode.List)
            {
                if (itemNode.CtlNodeType == ECtlNodeType.cntServer)
                {
                    CommInfo.mSendInfo1209.clear();
                    CommInfo.mSendInfo1209.uniqueid = CIRGlobal.UniqueID;
                    CommInfo.mSendInfo1209.svrid = itemNode.CtlID;
                    CIRAdapters.MAdapter1209.RunTick();
                    if (CommInfo.mRecvInfo1209.XYM == ERetCode.success)
                    {
                        UpdateAllFlow(CommInfo.mRecvInfo1209.flowstateinfo, true);
                    }
                }
            }
        }

        /// <summary>
        /// 刷新监控状态
        /// </summary>
        private void RefreshMonitorState()
        {            
            // The flag is read once, so every server in the pass gets the same "ALL" or "ADD"
            // request.
            bool refreshAll = IsRefreshAll;
            bool anyFailed = false;
            foreach (var itemNode in Global.ZalteVex.DataContainer_CtlNode.List)
            {
                if (itemNode.CtlNodeType == ECtlNodeType.cntServer)
                {
                    CommInfo.mSendInfo1202.clear();
                    CommInfo.mSendInfo1202.uniqueid = CIRGlobal.UniqueID;
                    CommInfo.mSendInfo1202.svrid = itemNode.CtlID;
                    // "ALL" asks for a full snapshot and "ADD" for changes only. The flag is
                    // cleared only after every server's reply succeeded.
                    CommInfo.mSendInfo1202.isall = refreshAll ? "ALL" : "ADD";

                    var _ticktime = DateTime.Now;
                    CIRLogger.Debug(string.Format("[{0}]请求状态刷新交易", _ticktime.ToString("HHmmss")));
                    CIRAdapters.MAdapter1202.RunTick();
                    if (CommInfo.mRecvInfo1202.XYM != ERetCode.success)
                    {
                        CIRLogger.Debug(string.Format("[{0}]请求状态刷新交易错误：{1}", _ticktime.ToString("HHmmss"), CommInfo.mRecvInfo1202.retmsg));
                        IsRefreshAll = true;
                        anyFailed = true;
                    }
                    else
                    {
                        CIRLogger.Debug(string.Format("[{0}]接收状态刷新交易：{1}", _ticktime.ToString("HHmmss"), CommInfo.mRecvInfo1202.flowstateinfo));
                        UpdateAllFlow(CommInfo.mRecvInfo1202.flowstateinfo, false);
                    }
                }
            }
            // For example, with two servers where the first answers and the second fails, the flag
            // stays true and the next pass asks both for "ALL" again.
            if (refreshAll && !anyFailed)
                IsRefreshAll = false;
        }

        /// <summary>
        /// The reply is a list of flow records separated by one separator string. Each record is
        /// split by a second separator into flow header, job body and parameter body, taken by
        /// 1-based position. The loop stops at the first empty record, and islite selects the job
        /// body format.
        /// </summary>
        private void UpdateAllFlow(string flowstateinfo, bool islite)
        {
            int jjj = 0;
            while (true)
            {
                jjj++;
                var oneflowinfo = PubBase.base_GetValue(flowstateinfo, "0B57E56505C1", jjj);
                if (string.IsNullOrEmpty(oneflowinfo))
                    break;

                REFRESH_TICK = 2000;

                var flowbody = PubBase.base_GetValue(oneflowinfo, "0B57E56505C2", 1);
                var flowObj = UpdateFlow(flowbody);
                // A flow unknown to the model skips only its own record, and later flows are still
                // read.
                if (flowObj == null)
                    continue;

                var jobbody = PubBase.base_GetValue(oneflowinfo, "0B57E56505C2", 2);
                if (islite)
                    UpdateJobs_Lite(jobbody, flowObj);
                else
                    UpdateJobs(jobbody, flowObj);

                var parabody = PubBase.base_GetValue(oneflowinfo, "0B57E56505C2", 3);
                UpdatePara(parabody, flowObj);
            }
        }

        /// <summary>
        /// The header has seven '|' fields: module, flow, state, run mode, max jobs, batch and log
        /// days. For "M|F|2|0|10|B|30", the carrier gets state (EFlowState)2, mode 0, MaxJob 10,
        /// batch "B" and 30 days. A non-numeric field makes int.Parse throw, and the exception
        /// reaches the DoWork loop. Returns null when the module and flow names match no model
        /// flow.
        /// </summary>
        private CData_Flow UpdateFlow(string flowinfo)
        {
            var modulName = PubBase.base_GetValue(flowinfo, '|', 1);
            var flowname = PubBase.base_GetValue(flowinfo, '|', 2);
            var flowObj = Global.ZalteVex.GetDataObject_Flow(modulName, flowname);
            if (flowObj == null)
                return null;

            string state = PubBase.base_GetValue(flowinfo, '|', 3);
            string _mode = PubBase.base_GetValue(flowinfo, '|', 4);
            string maxJob = PubBase.base_GetValue(flowinfo, '|', 5);
            string batch = PubBase.base_GetValue(flowinfo, '|', 6);
            string _day = PubBase.base_GetValue(flowinfo, '|', 7);

            var mFlowRefresh = new ZalteVexRefresherFlow();
            mFlowRefresh.MFlow = flowObj;            
            mFlowRefresh.MFlowRunMode = int.Parse(_mode);
            mFlowRefresh.MEFlowState = (EFlowState)int.Parse(state);
            mFlowRefresh.RunCtlBatch = batch;
            mFlowRefresh.LogSaveDays = int.Parse(_day);
            mFlowRefresh.MaxJob = int.Parse(maxJob);
            // Reported before the flow's jobs and parameters are parsed, so the flow is applied
            // before them.
            backWorker.ReportProgress(EVENT_FLOW, mFlowRefresh);

            return flowObj;
        }

        /// <summary>
        /// Job records are separated by a third separator. Within a record, '|' field 2 is the job
        /// name and fields 3 to 23 are state values. Fields 14, 17, 18 and 19 are not read. A name
        /// not found in the flow ends the loop, so later records in that body are not applied. One
        /// EVENT_ALLJOB report carries all parsed jobs.
        /// </summary>
        private void UpdateJobs(string jobbody, CData_Flow flowObj)
        {
            var jobstatelist = new List<ZalteVexRefresherJob>();
            var jj = 0;
            var modullist = new List<CData_Modul>();
            while (true)
            {
                jj++;
                var str_job = PubBase.base_GetValue(jobbody, "0B57E56505C3", jj);
                if (string.IsNullOrEmpty(str_job))
                    break;
                string jobname = PubBase.base_GetValue(str_job, '|', 2);
                var jobObj = flowObj.GetJobByName(jobname);
                if (jobObj == null)
                    break;
                var mRefresher = new ZalteVexRefresherJob(jobObj);
                mRefresher.EJobRunState = (EJobRunState)int.Parse(PubBase.base_GetValue(str_job, '|', 3));
                mRefresher.RunResult = int.Parse(PubBase.base_GetValue(str_job, '|', 4));
                mRefresher.StartTime = PubBase.base_GetSvrDateTime(PubBase.base_GetValue(str_job, '|', 5));
                mRefresher.EndTime = PubBase.base_GetSvrDateTime(PubBase.base_GetValue(str_job, '|', 6));
                mRefresher.LastCostTime = int.Parse(PubBase.base_GetValue(str_job, '|', 7));
                mRefresher.AvgCostTime = int.Parse(PubBase.base_GetValue(str_job, '|', 8));
                mRefresher.CurrCostTime = int.Parse(PubBase.base_GetValue(str_job, '|', 9));
                mRefresher.OkNum = int.Parse(PubBase.base_GetValue(str_job, '|', 10));
                mRefresher.IsEnable = (EJobEnable)int.Parse(PubBase.base_GetValue(str_job, '|', 11));
                mRefresher.IsPause = PubBase.base_GetValue(str_job, '|', 12) == "1";
                mRefresher.IsPeriodEnb = PubBase.base_GetValue(str_job, '|', 13) == "1";
                mRefresher.LastRunState = (EJobRunState)int.Parse(PubBase.base_GetValue(str_job, '|', 15));
                mRefresher.RunMsg = PubBase.base_GetValue(str_job, '|', 16);
                mRefresher.ReNum = int.Parse(PubBase.base_GetValue(str_job, '|', 20));
                mRefresher.Priority = int.Parse(PubBase.base_GetValue(str_job, '|', 21));
                mRefresher.InQueTime = PubBase.base_GetSvrDateTime(PubBase.base_GetValue(str_job, '|', 22));
                mRefresher.RunAgent = PubBase.base_GetValue(str_job, '|', 23);
                jobstatelist.Add(mRefresher);

                // Collects each distinct module, the job's grandparent compared by reference, so
                // each affected module is totalled once per flow.
                if (!modullist.Exists(c => c == jobObj.Parent.Parent))
                    modullist.Add(jobObj.Parent.Parent);
            }
            backWorker.ReportProgress(EVENT_ALLJOB, jobstatelist);
            TotalModuls(modullist);
        }

        /// <summary>
        /// Records are separated by "&amp;". Field 1 is a 1-based index into the flow's MoniNodes,
        /// and field 2 is the run state. "3|1" sets MoniNodes[2] to state 1. An index outside the
        /// list throws, and the exception reaches the DoWork loop.
        /// </summary>
        private void UpdateJobs_Lite(string jobbody, CData_Flow flowObj)
        {
            var jobstatelist = new List<ZalteVexRefresherJob>();
            var jj = 0;
            var modullist = new List<CData_Modul>();
            while (true)
            {
                jj++;
                var str_job = PubBase.base_GetValue(jobbody, "&", jj);
                if (string.IsNullOrEmpty(str_job))
                    break;
                string jobObjIndex = PubBase.base_GetValue(str_job, '|', 1);
                var jobObj = flowObj.MoniNodes[int.Parse(jobObjIndex) - 1];
                if (jobObj == null)
                    break;

                var state = PubBase.base_GetValue(str_job, '|', 2);
                var mRefresher = new ZalteVexRefresherJob(jobObj);
                mRefresher.EJobRunState = (EJobRunState)int.Parse(state);
                jobstatelist.Add(mRefresher);

                if (!modullist.Exists(c => c == jobObj.Parent.Parent))
                    modullist.Add(jobObj.Parent.Parent);
            }
            backWorker.ReportProgress(EVENT_ALLJOB_LITE, jobstatelist);
            TotalModuls(modullist);
        }

        /// <summary>
        /// An empty list produces no report.
        /// </summary>
        private void TotalModuls(List<CData_Modul> modullist)
        {
            if (modullist == null || modullist.Count == 0)
                return;

            backWorker.ReportProgress(EVENT_ALL_MODUL, modullist);
        }

        /// <summary>
        /// Parameter records are separated by a fourth separator and hold a name and a value. Each
        /// record is reported on its own, and a name not found in the flow ends the loop.
        /// </summary>
        private void UpdatePara(string parabody, CData_Flow flowObj)
        {
            var modullist = new List<CData_Modul>();
            var jjj = 0;
            while (true)
            {
                jjj++;
                var str_para = PubBase.base_GetValue(parabody, "0B57E56505C4", jjj);
                if (string.IsNullOrEmpty(str_para))
                    break;
                string paraname = PubBase.base_GetValue(str_para, '|', 1);
                string paravalue = PubBase.base_GetValue(str_para, '|', 2);

                var mPara = flowObj.DataContainer_FlowPara.GetByName(paraname);
                if (mPara == null)
                    break;

                var mRefresher = new ZalteVexRefresherPara();
                mRefresher.MPara = mPara;
                mRefresher.ParaName = paraname;
                mRefresher.ParaValue = paravalue;
                backWorker.ReportProgress(EVENT_PARA, mRefresher);
            }
        }

        /// <summary>
        /// 异步刷新指定作业的信息
        /// </summary>
        public ZalteVexRefresherJob AsyncJobRunInfo(CData_Job mJob)
        {
            try
            {
                CommInfo.mSendInfo1121.clear();
                var flowObj = mJob.Parent.Parent.Parent.Parent;
                CommInfo.mSendInfo1121.svrid = flowObj.Parent.Parent.CtlNode.CtlID;
                CommInfo.mSendInfo1121.appid = flowObj.Parent.Parent.AppID;
                CommInfo.mSendInfo1121.tccidOrName = flowObj.FlowName;
                CommInfo.mSendInfo1121.jobidOrName = mJob.Name;
                CommInfo.mSendInfo1121.dataflag = EDataEnvFlag.work;
                CommInfo.mSendInfo1121.bizdate = "";
                CIRAdapters.MAdapter1121.RunTick2();
                if (CommInfo.mRecvInfo1121.XYM != ERetCode.success)
                    return null;

                var mRefresh = new ZalteVexRefresherJob(mJob);
                mRefresh.EJobRunState = (EJobRunState)int.Parse(CommInfo.mRecvInfo1121.iRunState);
                mRefresh.StartTime = PubBase.base_GetSvrDateTime(CommInfo.mRecvInfo1121.szBeginTime);
                mRefresh.EndTime = PubBase.base_GetSvrDateTime(CommInfo.mRecvInfo1121.szEndTime);
                mRefresh.AvgCostTime = int.Parse(CommInfo.mRecvInfo1121.lAverageTC);
                mRefresh.LastCostTime = int.Parse(CommInfo.mRecvInfo1121.lLastTC);
                mRefresh.CurrCostTime = int.Parse(CommInfo.mRecvInfo1121.currtc);
                mRefresh.RunResult = int.Parse(CommInfo.mRecvInfo1121.iRunResult);
                mRefresh.ReNum = int.Parse(CommInfo.mRecvInfo1121.iReNum);
                mRefresh.OkNum = int.Parse(CommInfo.mRecvInfo1121.iOKNum);
                mRefresh.IsPeriodEnb = CommInfo.mRecvInfo1121.iPeriodEnb == "1";
                mRefresh.IsPause = CommInfo.mRecvInfo1121.iIsPause == "1";
                mRefresh.IsEnable = (EJobEnable)int.Parse(CommInfo.mRecvInfo1121.iEnable);
                mRefresh.CtlBatch = CommInfo.mRecvInfo1121.szCtlBatch;
                mRefresh.RunMsg = CommInfo.mRecvInfo1121.szRunMsg;
                mRefresh.LastRunState = (EJobRunState)int.Parse(CommInfo.mRecvInfo1121.iMoniState);
                mRefresh.Priority = int.Parse(CommInfo.mRecvInfo1121.iPriority);
                mRefresh.InQueTime = PubBase.base_GetSvrDateTime(CommInfo.mRecvInfo1121.szInQTime);
                mRefresh.RunAgent = CommInfo.mRecvInfo1121.szRunAgent;
                mRefresh.CurrSplitNum = int.Parse(CommInfo.mRecvInfo1121.lCurrSplitNum);
                return mRefresh;
            }
            catch
            {
                return null;
            }
        }

        public void Dispose()
        {
            backWorker.Dispose();
        }
    }

    /// <summary>
    /// Flow values parsed on the worker thread and applied on the UI side by EVENT_FLOW.
    /// </summary>
    public class ZalteVexRefresherFlow
    {
        private CData_Flow mFlow;
        public CData_Flow MFlow
        {
            get { return mFlow; }
            set { mFlow = value; }
        }

        private EFlowState mEFlowState;
        public EFlowState MEFlowState
        {
            get { return mEFlowState; }
            set { mEFlowState = value; }
        }
        public int MFlowRunMode { get; set; }
        public int MaxJob { get; set; }

        public string RunCtlBatch { get; set; }
        public int LogSaveDays { get; set; }
    }

    /// <summary>
    /// Parameter name and value parsed on the worker thread and copied onto MPara by EVENT_PARA.
    /// </summary>
    public class ZalteVexRefresherPara
    {
        private CData_Para mPara;
        public CData_Para MPara
        {
            get { return mPara; }
            set { mPara = value; }
        }

        public string ParaName { get; set; }
        public string ParaValue { get; set; }
    }

    /// <summary>
    /// Wraps one job and the values parsed for it. Nothing reaches the job until one of the Try
    /// methods is called.
    /// </summary>
    public class ZalteVexRefresherJob
    {
        CData_Job mJob;

        public EJobRunState EJobRunState { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime InQueTime { get; set; }

        /// <summary>
        /// 上次运行耗时
        /// </summary>
        public int LastCostTime { get; set; }

        /// <summary>
        /// 平均运行耗时
        /// </summary>
        public int AvgCostTime { get; set; }

        /// <summary>
        /// 运行中作业当前已花费时间
        /// </summary>
        public int CurrCostTime { get; set; }

        /// <summary>
        /// 上次运行结果
        /// </summary>
        public int RunResult { get; set; }

        /// <summary>
        /// 成功次数（OKNUM）
        /// </summary>
        public int OkNum { get; set; }

        public int ReNum { get; set; }
        public EJobEnable IsEnable { get; set; }

        public bool IsPause { get; set; }

        /// <summary>
        /// 是否周期运行
        /// </summary>
        public bool IsPeriodEnb { get; set; }

        /// <summary>
        /// 作业运行批次
        /// </summary>
        public string CtlBatch { get; set; }

        public EJobRunState LastRunState { get; set; }

        public string RunMsg { get; set; }

        public int Priority { get; set; }

        public string RunAgent { get; set; }

        /// <summary>
        /// Set only by AsyncJobRunInfo, and not copied to the job by TryToSetAsyncJob.
        /// </summary>
        public int CurrSplitNum { get; internal set; }

        public ZalteVexRefresherJob(CData_Job mJob)
        {
            this.mJob = mJob;
        }

        /// <summary>
        /// Returns false instead of throwing when the job's RunState setter fails.
        /// </summary>
        public bool TryToSetRunState()
        {
            try
            {
                mJob.RunState = EJobRunState;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the fields in order. If one setter throws, the fields before it have already been
        /// applied, and the method returns false.
        /// </summary>
        public bool TryToSetAsyncJob()
        {
            try
            {
                #region Async 扩展

                mJob.RunState = EJobRunState;
                mJob.StartTime = StartTime;
                mJob.EndTime = EndTime;
                mJob.AvgCostTime = AvgCostTime;
                mJob.LastCostTime = LastCostTime;
                mJob.CurrCostTime = CurrCostTime;
                mJob.RunResult = RunResult;
                mJob.ReNum = ReNum;
                mJob.OkNum = OkNum;
                mJob.IsPeriodEnb = IsPeriodEnb;
                mJob.IsPause = IsPause;
                mJob.IsEnable = IsEnable;
                mJob.CtlBatch = CtlBatch;
                mJob.RunMsg = RunMsg;
                mJob.LastRunState = LastRunState;
                // Priority is stored on the job as a CAttrValue flagged vfSelf, not as a plain
                // int.
                mJob.Priority = new CAttrValue<int>() { value = Priority, vflag = EValueFlag.vfSelf };
                mJob.InQueTime = InQueTime;
                mJob.RunAgent = RunAgent;

                #endregion

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
