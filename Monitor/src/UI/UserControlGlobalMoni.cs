/*
 * Drives the monitoring overview page. On each timer tick, unless a pass is still running, a
 * background pass gathers job-state totals, the selected control node's resource use, running
 * jobs, business items and two job counts. Each result is sent back through ReportProgress, with
 * the progress value used as an event code rather than a percentage. The ProgressChanged handler
 * then copies each result into the models the page is bound to. Double-clicking a pie slice opens
 * a job monitor for that slice's tag.
 */
using System.Windows;
using System.Windows.Controls;
using CIRUI;
using CIRResources;
using Monitor.UI.MdiWindow.Mdi.Advanced.GlobalMoni;
using Monitor.UI.CustomUserControls;
using FensaNia;
using System.ComponentModel;
using System.Collections.Generic;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using CIRComm;
using Monitor.Model;
using System.Linq;

namespace Monitor.UI
{
    public class UserControlGlobalMoni : MdiCommonWind
    {
        private GlobalMoni mGlobalMoni = new GlobalMoni();
        private GlobalMoniViewModel vm = new GlobalMoniViewModel();
        private BackgroundWorker backWorker;
        private JobStatePieModel jobStateModel = new JobStatePieModel();
        private CtlNodeResourceChartModel resModel = new CtlNodeResourceChartModel(0, 0, 0);
        /// <summary>
        /// These codes are passed as ProgressPercentage to tell ProgressChanged what kind of result
        /// UserState carries; they only need to be distinct.
        /// </summary>
        private const int EVENT_JOBSTATE = 1;
        private const int EVENT_CTLNODE = 2;
        private const int EVENT_BUSS = 3;
        private const int EVENT_RUNJOB = 4;
        private const int EVENT_DIS_LOCK_JOB = 5;

        public override object SelectedItem
        {
            get { return this.mGlobalMoni.runjobgrid.CurrentJob; }
        }

        public UserControlGlobalMoni()
            : base("监控概况")
        {
            // The static tick connection is set from the login values, on channel 2, before any
            // background pass can call RunTick2.
            CIRComm.SocketCommTick2.IP = FensaNia.CIRGlobal.LoginIP;
            CIRComm.SocketCommTick2.Port = FensaNia.CIRGlobal.LoginPort;
            CIRComm.SocketCommTick2.Username = FensaNia.CIRGlobal.LoginUser;
            CIRComm.SocketCommTick2.Password = FensaNia.CIRGlobal.LoginPassword;
            CIRComm.SocketCommTick2.Channel = 2;
            this.Content = mGlobalMoni;
            this.mGlobalMoni.DataContext = vm;
            // A double-click on a slice reaches GoJobMoni with the clicked chart item.
            jobStateModel.DoubleClickCommand = new RelayCommand(GoJobMoni, null);
            this.mGlobalMoni.UcJobStatePie.JobStatePie.DataContext = jobStateModel;
            this.mGlobalMoni.UcCtlNode.CtlNodeResourceChart.DataContext = resModel;
            backWorker = new BackgroundWorker();
            backWorker.DoWork += backWorker_DoWork;
            // Progress reporting must be enabled, otherwise ReportProgress throws
            // InvalidOperationException.
            backWorker.WorkerReportsProgress = true;
            backWorker.ProgressChanged += backWorker_ProgressChanged;
        }

        void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread, so nothing here touches controls directly. Each result goes
            // to ProgressChanged, which BackgroundWorker raises through the synchronization
            // context captured when RunWorkerAsync was called.
            RefreshJobStatePie();
            RefreshCtlNode();
            backWorker.ReportProgress(EVENT_RUNJOB, vm.JY_1157(true));
            backWorker.ReportProgress(EVENT_BUSS, vm.JY_1631(true));
            backWorker.ReportProgress(EVENT_DIS_LOCK_JOB, vm.JY_1601());
        }

        void backWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each case casts UserState to the type its code implies, and ignores the report when
            // the cast gives null.
            switch (e.ProgressPercentage)
            {
                case EVENT_JOBSTATE:
                    JobStatePieModel statepie = e.UserState as JobStatePieModel;
                    if (null != statepie)
                    {
                        // Fields are copied into the existing model rather than swapping it,
                        // because the pie chart stays bound to jobStateModel.
                        this.jobStateModel.Count_error = statepie.Count_error;
                        // Values are copied into the existing model one by one rather than
                        // replacing it.
                        this.jobStateModel.Count_waiting = statepie.Count_waiting;
                        this.jobStateModel.Count_failed = statepie.Count_failed;
                        this.jobStateModel.Count_norun = statepie.Count_norun;
                        this.jobStateModel.Count_waitinguser = statepie.Count_waitinguser;
                        this.jobStateModel.Count_other = statepie.Count_other;
                        this.jobStateModel.Count_running = statepie.Count_running;
                        this.jobStateModel.Count_success = statepie.Count_success;
                        this.jobStateModel.Count_warning = statepie.Count_warning;
                    }
                    break;
                case EVENT_CTLNODE:
                    ZalteVex.CDataCtlNodeTopStruct bean = e.UserState as ZalteVex.CDataCtlNodeTopStruct;
                    if (null != bean)
                    {
                        this.mGlobalMoni.UcCtlNode.chartGrid.DataContext = bean;
                        // Cupused, Memused and Diskused go into Data entries 0, 1 and 2, in that
                        // order.
                        this.resModel.Data[0].Value = bean.Cupused;
                        this.resModel.Data[1].Value = bean.Memused;
                        this.resModel.Data[2].Value = bean.Diskused;
                    }
                    break;
                case EVENT_BUSS:
                    List<ZalteVex.ZalteVexTimeWindowTreeItem> busslist = e.UserState as List<ZalteVex.ZalteVexTimeWindowTreeItem>;
                    if (null != busslist)
                    {
                        // Keeps the selection across refreshes by pointing SelectedBuss at the new
                        // list's item with the same Bussname. If none matches, the previous item
                        // stays selected.
                        ZalteVex.ZalteVexTimeWindowTreeItem treeitem = vm.SelectedBuss as ZalteVex.ZalteVexTimeWindowTreeItem;
                        if (null != treeitem)
                        {
                            foreach (ZalteVex.ZalteVexTimeWindowTreeItem buss in busslist)
                            {
                                if (buss.Bussname == treeitem.Bussname)
                                {
                                    vm.SelectedBuss = buss;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case EVENT_RUNJOB:
                    List<ZalteVex.CDataRunningJob> joblist = e.UserState as List<ZalteVex.CDataRunningJob>;
                    if (null != joblist)
                    {
                        // The bound collection is cleared and refilled in place rather than
                        // replaced.
                        vm.Jobs.Clear();
                        foreach (ZalteVex.CDataRunningJob job in joblist)
                        {
                            vm.Jobs.Add(job);
                        }
                    }
                    break;
                case EVENT_DIS_LOCK_JOB:
                    int[] counts = e.UserState as int[];
                    if (counts != null)
                    {
                        // Index 0 goes to DisJobCount and index 1 to LckJobCount.
                        this.vm.DisJobCount = counts[0];
                        this.vm.LckJobCount = counts[1];
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void DoTimerTick()
        {
            // Skipping the tick while the worker is busy keeps passes from overlapping, because
            // RunWorkerAsync throws when the worker is busy.
            if (!backWorker.IsBusy)
                backWorker.RunWorkerAsync();
        }

        private void RefreshJobStatePie()
        {
            // Each count is the sum over all modules, and IgnoreErrCount feeds the warning slice.
            // Example: two modules with SuccessCount 3 and 5 give Count_success 8.
            JobStatePieModel model = new JobStatePieModel();
            model.Count_norun = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.NorunCount);
            model.Count_waitinguser = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.WaitingUserCount);
            model.Count_waiting = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.WaitingCount);
            model.Count_error = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.ErrorCount);
            model.Count_failed = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.FailCount);
            model.Count_warning = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.IgnoreErrCount);
            model.Count_success = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.SuccessCount);
            model.Count_other = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.OtherCount);
            model.Count_running = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.RunningCount);
            backWorker.ReportProgress(EVENT_JOBSTATE, model);
        }

        private void GoJobMoni(object o)
        {
            ChartItem item = o as ChartItem;
            if (item != null)
            {
                // The slice's Tag is passed as the command argument.
                Commands.CMDNewJobMoni.RunWithReport(item.Tag);
            }
        }

        private void RefreshCtlNode()
        {
            ZalteVex.CDataCtlNodeTop node = this.vm.SelectedCtlNode as ZalteVex.CDataCtlNodeTop;
            // When no control node is selected, nothing is reported and the panel keeps its last
            // values.
            if (null != node)
            {
                // The shared request is cleared and given the node name as its agent id; RunTick2
                // sends it, and the reply is read from the shared receive buffer.
                CommInfo.mSendInfo1330.clear();
                CommInfo.mSendInfo1330.agentid = node.Name;
                try
                {
                    CIRAdapters.MAdapter1330_Tick.RunTick2();
                    if (CommInfo.mRecvInfo1330.XYM == CIRComm.ERetCode.success)
                    {
                        // The reply may list several agents, but only the entry whose Agentid
                        // equals the node name is reported.
                        ZalteVex.CDataCtlNodeTopStruct item = CommInfo.mRecvInfo1330.List.Find(c => c.Agentid == node.Name);
                        if (null != item)
                        {
                            backWorker.ReportProgress(EVENT_CTLNODE, item);
                        }
                    }
                }
                catch
                {

                }
            }
        }
    }
}
