/*
 * DayReport is only the view. DayReportViewModel fetches the report synchronously whenever RptDate
 * is set: it clears the 1640 send buffer, writes the date as yyyyMMdd, runs the adapter and keeps
 * the returned report on success.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using CIRComm;
using FensaNia;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.DayReport
{
    /// <summary>
    /// 调度日报：汇总、各业务、出错作业与异常（DataContext 为 DayReportViewModel）
    /// </summary>
    public partial class DayReport : UserControl
    {
        public DayReport()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 调度日报数据：设置日期即查询该日日报（1640）
    /// </summary>
    public class DayReportViewModel : INotifyPropertyChanged
    {
        private DateTime mRptDate;

        public ZalteVexDayReport Report { get; private set; }

        public DateTime RptDate
        {
            get { return mRptDate; }
            set
            {
                mRptDate = value;
                // Cleared first, so no field left from an earlier request is sent with this one.
                CommInfo.mSendInfo1640.clear();
                CommInfo.mSendInfo1640.rpdate = value.ToString("yyyyMMdd");
                CIRAdapters.MAdapter1640.Run();
                // On failure Report keeps its earlier value and an error box is shown.
                if (CommInfo.mRecvInfo1640.XYM == ERetCode.success)
                    Report = CommInfo.mRecvInfo1640.dayReport;
                else
                    CIRMessageBox.ShowError(CommInfo.mRecvInfo1640.retmsg);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(null));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
