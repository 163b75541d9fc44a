/*
 * MDI window for job history that hosts a JobHistory view and wires its filter to its grid. A
 * query runs when the filter raises Submit and whenever Para is assigned. DoSubmit checks the date
 * range, fills the shared CommInfo.mSendInfo1501 request from the filter's Q_ properties, runs
 * MAdapter1501 and loads the reply into the grid. Selecting a grid row resolves the matching job
 * object into SelectedItem.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using Monitor.UI.MdiWindow.Mdi.Advanced.JobHistory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Monitor.UI
{
    public class UserControlJobHistory : MdiCommonWind
    {
        private JobHistory jobHistory = new JobHistory();

        public UserControlJobHistory()
            : base("作业历史记录")
        {
            this.Content = jobHistory;
            jobHistory.filter.Submit += filter_Submit;
            jobHistory.datagrid.dataGrid.SelectionChanged += DataGrid_SelectionChanged;
        }

        void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CDataJobHistory selectedData = jobHistory.datagrid.SelectData;//获取指定单元格的值时需要指定字段且数据库需要格式化对应补全

            if(selectedData!=null)
            {
                // The job is resolved by the row's TccName and JobName.
                this.SelectedItem = Global.ZalteVex.GetDataObject_Job(selectedData.TccName, selectedData.JobName);
            }
        }

        void filter_Submit(object sender, EventArgs e)
        {
            DoSubmit();
        }

        public UserControlJobHistoryPara Para
        {
            // Assigning a preset applies it to the filter and queries at once.
            set
            { 
                jobHistory.filter.Para = value;
                DoSubmit();
            }
        }
        public CDataJobHistory SelectedData
        {
            get
            {
                return jobHistory.datagrid.SelectData;
            }
        }
        private void DoSubmit()
        {
            // A begin time after the end time shows a message and sends no request.
            if (jobHistory.filter.txtBeginDate.SelectedDateTime > jobHistory.filter.txtEndDate.SelectedDateTime)
            {
                CIRMessageBox.ShowInfo("请选择正确的时间范围！");
                return;
            }
            //查询
            CommInfo.mSendInfo1501.clear();
            // The request object is shared, so it is cleared before filling; otherwise fields from
            // the previous query would carry over.
            CommInfo.mSendInfo1501.begintime = jobHistory.filter.Q_BeginTime;
            CommInfo.mSendInfo1501.endtime = jobHistory.filter.Q_EndTime;
            CommInfo.mSendInfo1501.jobname = jobHistory.filter.Q_JobName;
            CommInfo.mSendInfo1501.tccname = jobHistory.filter.Q_TccName;
            CommInfo.mSendInfo1501.agentid = jobHistory.filter.Q_AgentID;
            CommInfo.mSendInfo1501.statelist = jobHistory.filter.Q_RunState;
            CIRAdapters.MAdapter1501.Run();
            if (CommInfo.mRecvInfo1501.XYM == ERetCode.success)
            {
                // Q_SortFields is read once here, and the read empties it, so the CostTime sort
                // applies only to the first query after a Para assignment.
                List<CDataJobHistory> returnList = CommInfo.mRecvInfo1501.container.List;
                //C#排序
                if (jobHistory.filter.Q_SortFields == UserControlJobHistoryPara.SORT_FIELD_CostTime)
                {
                    returnList = CommInfo.mRecvInfo1501.container.List.OrderByDescending(c => c.CostTime).ToList();
                }
                jobHistory.datagrid.DataSource = returnList;
            }
            else
            {
                // On failure the reply's message is shown and the grid keeps its previous rows.
                FensaNia.CIRMessageBox.ShowError(CommInfo.mRecvInfo1501.retmsg);
            }
        }
    }


}
