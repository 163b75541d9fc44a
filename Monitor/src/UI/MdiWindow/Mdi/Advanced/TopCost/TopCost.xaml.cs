/*
 * Loads a top-cost summary for the filter's dates, minimum ticks, record cap and TCC name, and
 * shows it in a chart. Picking a chart item then loads that item's jobs for the same dates into
 * the grid. Both queries go through shared static send and receive objects: each is cleared,
 * filled, run, and its result read straight after the run. On failure the returned message is
 * shown and the grid is left empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CIRComm;
using ZalteVex;
using FensaNia;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    /// <summary>
    /// TopCost.xaml 的交互逻辑
    /// </summary>
    public partial class TopCost : UserControl
    {
        /// <summary>
        /// Holds the last successful 1612 result; a failed query leaves the earlier value in place.
        /// </summary>
        private CDataTopCostContainer container;

        public TopCost()
        {
            // Must run before DataBind, which reads filter, chartRange and DG.
            InitializeComponent();

            DataBind();
        }

        private void TopCostFilter_Submit(object sender, EventArgs e)
        {
            DataBind();
        }

        private void Range_SelectChange(object sender, EventArgs e)
        {
            BindJobData();
        }

        public void DataBind()
        {
            // Clears job rows left from an earlier chart selection before the summary is reloaded.
            DG.DataContext = null;

            //Request Message
            CIRComm.CommInfo.mSendInfo1612.clear();
            CIRComm.CommInfo.mSendInfo1612.begindate = this.filter .Q_BeginDate;
            CIRComm.CommInfo.mSendInfo1612.enddate = this.filter.Q_EndDate;
            CIRComm.CommInfo.mSendInfo1612.minticks = this.filter.Q_MinTicks;
            CIRComm.CommInfo.mSendInfo1612.maxrecords = this.filter.Q_MaxRecords;
            CIRComm.CommInfo.mSendInfo1612.tccname = this.filter.Q_TccName;


            CIRAdapters.MAdapter1612.Run();


            // On failure the method returns early, so the chart keeps its previous data source.
            if (CIRComm.CommInfo.mRecvInfo1612.XYM == CIRComm.ERetCode.success)
            {
                container = CIRComm.CommInfo.mRecvInfo1612.container;
            }
            else
            {
                CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo1612.retmsg);

                return;
            }

            this.chartRange.DataSource = container; 
        }

        private void BindJobData()
        {
            // Without a selected chart item there is no job or TCC name to query.
            if (this.chartRange.SelectedItem == null)
            {
                return;
            }

            DG.DataContext = null; 

            CIRComm.CommInfo.mSendInfo1501.clear();
            CIRComm.CommInfo.mSendInfo1501.begintime = this.filter.Q_BeginDate;
            CIRComm.CommInfo.mSendInfo1501.endtime = this.filter.Q_EndDate;
            CIRComm.CommInfo.mSendInfo1501.jobname =  this.chartRange.SelectedItem.Data.JobName;
            CIRComm.CommInfo.mSendInfo1501.tccname = this.chartRange.SelectedItem.Data.TccName;
            CIRComm.CommInfo.mSendInfo1501.statelist = string.Empty;
            
            CIRAdapters.MAdapter1501.Run();

            if (CIRComm.CommInfo.mRecvInfo1501.XYM == CIRComm.ERetCode.success)
            {
                // If the query fails, DataContext stays null from the reset above, so the grid
                // shows nothing.
                DG.DataContext = new TopCostGridViewModel(CIRComm.CommInfo.mRecvInfo1501.container.List);

            }
            else
            {
                CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo1501.retmsg);
            } 
        }
    }
}
