/*
 * Code-behind for the overview monitor control, plus a data grid whose CurrentJob turns the
 * selected running-job row into a job object looked up by its Tccname and Jobname.
 */
using System.Windows.Controls;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.GlobalMoni
{
    /// <summary>
    /// 概要监控：作业状态饼图、节点资源、排程分布、运行中作业
    /// </summary>
    public partial class GlobalMoni : UserControl
    {
        public GlobalMoni()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 运行中作业表：CurrentJob 为选中行对应的作业
    /// </summary>
    public class GlobalMoniRunJobGrid : DataGrid
    {
        public CData_Job CurrentJob
        {
            get
            {
                CDataRunningJob job = SelectedItem as CDataRunningJob;
                // No selection, or a selected item that is not a CDataRunningJob, gives null;
                // otherwise the lookup result is returned as is.
                return job == null ? null : Global.ZalteVex.GetDataObject_Job(job.Tccname, job.Jobname);
            }
        }
    }
}
