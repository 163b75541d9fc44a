/*
 * Lets the user review a job's parameters, run the job on its controller, poll its state, stop it,
 * or fetch its log. Setting MJob fills the grid with project-scope parameters and then the flow's
 * private ones. RunJob sends them in a 3901 request; on success, a five-second timer polls with
 * 3902 until the state leaves INIT. StopJob (3206) and GetJobLogs (1122) reuse the job id from the
 * last 3901 reply held in the shared CommInfo. isRuning gates the start button and window closing,
 * and the buttons are enabled or disabled to match each stage.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Designer.UI
{
    public partial class UserControlTaskPara : UserControl
    {
        /// <summary>
        /// Polls the job state every five seconds; started only after a successful run and stopped
        /// on completion or when the window closes.
        /// </summary>
        private DispatcherTimer timer = null;
        private CData_Job mJob = null;
        /// <summary>
        /// True from a run request until the polled state leaves INIT or the start fails; checked
        /// when the window is closing.
        /// </summary>
        private bool isRuning = false;
        private bool sureclose = false;

        /// <summary>
        /// A null value is ignored, so the previous job and grid stay in place.
        /// </summary>
        public CData_Job MJob
        {
            set
            {
                if (value == null)
                    return;
                mJob = value;
                InitContext();
            }
        }

        private List<CRunTaskPara> SelectItems { get; set; }
        private ObservableCollection<CRunTaskPara> mDGData = new ObservableCollection<CRunTaskPara>();

        public UserControlTaskPara()
        {
            InitializeComponent();

            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 5);
            timer.Tick += new EventHandler(timer_Tick);

            Loaded += new RoutedEventHandler(UserControlRunTask_Loaded);
        }

        void UserControlRunTask_Loaded(object sender, RoutedEventArgs e)
        {
            // The host window can only be reached once the control is loaded, so the closing
            // handlers are attached here rather than in the constructor.
            Window.GetWindow(this).Closing += new CancelEventHandler(UserControlRunTask_Closing);
            Window.GetWindow(this).Closed += new EventHandler(UserControlRunTask_Closed);
        }

        void UserControlRunTask_Closed(object sender, EventArgs e)
        {
            // Stops polling so no tick sends requests after the window has closed.
            timer.Stop();
        }

        void UserControlRunTask_Closing(object sender, CancelEventArgs e)
        {
            // While a job is running the user must confirm before closing; declining cancels the
            // close.
            if (isRuning)
            {
                if (CIRMessageBox.ShowConfirm("作业正在运行,若强制退出,则短时间内不能再次运行此作业\r\n是否退出?") == MessageBoxResult.Yes)
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Rebuilds the grid rows from scratch: first the project parameters found two levels above
        /// the flow, then the flow's own parameters, each in container order.
        /// </summary>
        private void InitContext()
        {
            this.mDGData.Clear();
            CData_Flow flow = Global.ZalteVex.GetDataObject_Flow(mJob.AppName, mJob.FlowName);
            foreach (CData_Para para in flow.Parent.Parent.DataContainer_AppPara.List)
            {
                CRunTaskPara rtp = new CRunTaskPara();
                rtp.ParaScope = ParaScope.PROJECT.GetDescription();
                rtp.ParaType = para.TypeDesc;
                rtp.ParaName = para.ParaName;
                rtp.PavaValue = para.ParaValue;
                rtp.DefaultValue = para.ValueShowDesc;
                rtp.Desc = para.Desc;
                if (para.Type == ParaType.comm)
                {
                    // The blank padding trims to empty in RunJob, so an untouched comm row still
                    // sends its stored value.
                    rtp.CustomValue = "                         ";
                }
                else
                {
                    rtp.CustomValue = "";
                }
                this.mDGData.Add(rtp);
            }

            foreach (CData_Para para in flow.DataContainer_FlowPara.List)
            {
                // The msystime flow parameter is never shown or sent.
                if (para.ParaName == "msystime")
                    continue;

                CRunTaskPara rtp = new CRunTaskPara();
                rtp.ParaScope = ParaScope.PRIVATE.GetDescription();
                rtp.ParaType = para.TypeDesc;
                rtp.ParaName = para.ParaName;
                rtp.PavaValue = para.ParaValue;
                rtp.DefaultValue = para.ValueShowDesc;
                rtp.Desc = para.Desc;
                if (para.Type == ParaType.comm)
                {
                    rtp.CustomValue = "                         ";
                }
                else
                {
                    rtp.CustomValue = "";
                }
                this.mDGData.Add(rtp);
            }
            this.DGPara.ItemsSource = this.mDGData;
        }

        /// <summary>
        /// Appends a fixed-height, unselectable line to the output list and scrolls it into view.
        /// </summary>
        private void AddInfo(string info)
        {
            CIRListBoxItem item = new CIRListBoxItem();
            item.CanSelected = false;
            item.Content = info;
            item.Height = 18;
            item.Margin = new Thickness(0);
            this.listOutPut.Items.Add(item);
            this.listOutPut.ScrollIntoView(item);
        }

        /// <summary>
        /// Locks start, log and close before sending the run request, then reports the reply in the
        /// output list.
        /// </summary>
        private void RunJob()
        {
            start.IsEnabled = false;
            stop.IsEnabled = true;
            getLog.IsEnabled = false;
            quit.IsEnabled = false;
            isRuning = true;

            CommInfo.mSendInfo3901.clear();
            // The controller and app are read six parent levels above the job, and the flow four
            // levels above.
            CommInfo.mSendInfo3901.svrid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3901.appid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3901.flowid = mJob.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3901.jobname = mJob.Name;
            CommInfo.mSendInfo3901.uniqueid = CIRGlobal.UniqueID;
            StringBuilder sb = new StringBuilder();
            // Each row sends its trimmed custom value when one is entered, and otherwise its
            // stored value, as name=value pairs.
            foreach (CRunTaskPara para in mDGData)
            {
                if (string.IsNullOrEmpty(para.CustomValue.Trim()))
                {
                    sb.Append(para.ParaName + "=" + para.PavaValue + ",");
                }
                else
                {
                    sb.Append(para.ParaName + "=" + para.CustomValue.Trim() + ",");
                }
            }
            // Drops the trailing comma, so rows a=1 and b=2 give "a=1,b=2". With no rows, paralist
            // stays as clear() left it.
            if (sb.Length > 0)
            {
                CommInfo.mSendInfo3901.paralist = sb.ToString().Substring(0, sb.Length - 1);
            }
            CIRAdapters.MAdapter3901.Run();
            // The output is cleared only after the request returns, so earlier results stay
            // visible until then.
            this.listOutPut.Items.Clear();
            if (CommInfo.mRecvInfo3901.XYM == ERetCode.success)
            {
                AddInfo("作业基本信息");
                AddInfo("-------------------------------------------------------------------");
                AddInfo("作业编号：" + CommInfo.mRecvInfo3901.jobid.ToString());
                AddInfo("作业名称：" + CommInfo.mRecvInfo3901.jobname);
                AddInfo("程序名称：" + CommInfo.mRecvInfo3901.progname);
                AddInfo("程序参数：" + CommInfo.mRecvInfo3901.para);
                AddInfo("环境参数：" + CommInfo.mRecvInfo3901.exppara);
                AddInfo("代理编号：" + CommInfo.mRecvInfo3901.agent);
                AddInfo("-------------------------------------------------------------------");
                AddInfo("");
                AddInfo("作业正在执行，请等待...");
                AddInfo("");
                // Polling starts only on success; the first tick comes five seconds later.
                this.timer.IsEnabled = true;
                this.timer.Start();
            }
            else
            {
                // On failure the buttons return to their idle state and isRuning is cleared so the
                // job can be started again.
                start.IsEnabled = true;
                stop.IsEnabled = false;
                getLog.IsEnabled = false;
                quit.IsEnabled = true;
                AddInfo(string.Format("启动失败: {0}\r\n", CommInfo.mRecvInfo3901.retmsg));
                isRuning = false;
            }
            quit.IsEnabled = true;
        }

        /// <summary>
        /// Acts only while the timer is running, that is, between a successful start and
        /// completion. On success, start and stop stay disabled while polling continues, so
        /// timer_Tick still reports the final state.
        /// </summary>
        private void StopJob()
        {
            if (timer != null && timer.IsEnabled)
            {
                CommInfo.mSendInfo3206.clear();
                CommInfo.mSendInfo3206.svrid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
                CommInfo.mSendInfo3206.appid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
                CommInfo.mSendInfo3206.flowid = mJob.Parent.Parent.Parent.Parent.FlowID;
                CommInfo.mSendInfo3206.jobname = mJob.Name;
                CommInfo.mSendInfo3206.modulname = mJob.ModulName;
                CommInfo.mSendInfo3206.flag = "2";
                // The id comes from the last 3901 reply held in CommInfo.
                CommInfo.mSendInfo3206.jobid = CommInfo.mRecvInfo3901.jobid;
                CIRAdapters.MAdapter3206.Run();
                if (CommInfo.mRecvInfo3206.XYM == ERetCode.success)
                {
                    start.IsEnabled = false;
                    stop.IsEnabled = false;
                    AddInfo(string.Format("作业 {0} 开始停止!\r\n", mJob.Name));
                }
                else
                {
                    AddInfo(string.Format("停止失败: {0}\r\n", CommInfo.mRecvInfo3206.retmsg));
                }
            }
        }

        /// <summary>
        /// Requests the job's log using the id from the last run, then shows either the returned
        /// file content or the error message in the same log window, modally.
        /// </summary>
        private void GetJobLogs(object sender, RoutedEventArgs e)
        {
            CommInfo.mSendInfo1122.clear();
            CommInfo.mSendInfo1122.svrname = mJob.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.Name;
            CommInfo.mSendInfo1122.svrid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo1122.appname = mJob.Parent.Parent.Parent.Parent.AppName;
            CommInfo.mSendInfo1122.appid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo1122.flowname = mJob.Parent.Parent.Parent.Parent.FlowName;
            CommInfo.mSendInfo1122.flowid = mJob.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo1122.jobname = mJob.Name;
            CommInfo.mSendInfo1122.jobid = CommInfo.mRecvInfo3901.jobid;
            CommInfo.mSendInfo1122.dataflag = EDataEnvFlag.work;
            CIRAdapters.MAdapter1122.Run();
            if (CommInfo.mRecvInfo1122.XYM == ERetCode.success)
            {
                JobLogDialogWindow win = new JobLogDialogWindow(mJob, mJob.Name, Window.GetWindow(this), CommInfo.mRecvInfo1122.filemsg);
                win.ShowDialog();
            }
            else
            {
                JobLogDialogWindow win = new JobLogDialogWindow(mJob, mJob.Name, Window.GetWindow(this), CommInfo.mRecvInfo1122.retmsg);
                win.ShowDialog();
            }
        }

        private void mBtnRun_Click(object sender, RoutedEventArgs e)
        {
            // A second start while the job is running only shows a notice.
            if (isRuning)
            {
                CIRMessageBox.ShowInfo("该作业正在运行,请稍候");
            }
            else
            {
                RunJob();
            }
        }

        private void mBtnStop_Click(object sender, RoutedEventArgs e)
        {
            StopJob();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            CommInfo.mSendInfo3902.clear();
            CommInfo.mSendInfo3902.svrid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3902.appid = mJob.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3902.flowid = mJob.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3902.jobid = CommInfo.mRecvInfo3901.jobid;
            CIRAdapters.MAdapter3902.Run();
            // Any successful reply with a state other than INIT ends polling, restores the idle
            // buttons, enables the log button and prints the result.
            if (CommInfo.mRecvInfo3902.XYM == ERetCode.success && CommInfo.mRecvInfo3902.runstate != EJobRunState.jrsINIT)
            {
                start.IsEnabled = true;
                stop.IsEnabled = false;
                getLog.IsEnabled = true;
                quit.IsEnabled = true;
                isRuning = false;
                AddInfo("执行结果");
                AddInfo("-------------------------------------------------------------------");
                AddInfo("完成状态：" + CommInfo.mRecvInfo3902.runstate.ToString());
                AddInfo("返 回 值：" + CommInfo.mRecvInfo3902.result);
                AddInfo("执行说明：" + CommInfo.mRecvInfo3902.retmsg);
                timer.IsEnabled = false;
                timer.Stop();
            }
            else if (CommInfo.mRecvInfo3902.XYM == ERetCode.failed)
            {
                AddInfo("查询作业状态失败\r\n");
                AddInfo(CommInfo.mRecvInfo3902.retmsg);
            }
        }

        private void mBtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing goes through the window's Closing handler, so a running job still asks for
            // confirmation.
            Window.GetWindow(this).Close();
        }
    }
}
