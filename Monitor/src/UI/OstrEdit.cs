/*
 * A window that lists the jobs named by a comma-separated id string, resolving each id within the
 * flow of the given job. OstrValueTran carries that job and its id string, and IsReadOnly only
 * changes the title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;

namespace Monitor.UI
{
    /// <summary>
    /// 互斥属性传值：作业与其互斥作业ID串（逗号分隔）
    /// </summary>
    public class OstrValueTran
    {
        public CData_Job Job { get; set; }
        public string OstrInfo { get; set; }
    }

    /// <summary>
    /// 互斥属性窗口：列出与作业互斥的同容器作业
    /// </summary>
    public class OstrEdit : Window
    {
        public OstrEdit(ZalteVex.ZalteVex zalteVex, OstrValueTran tran)
        {
            Width = 360;
            Height = 300;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ListBox list = new ListBox();
            // The flow is looked up by the job's AppName and FlowName; when it is not found, every
            // id is listed as raw text.
            CData_Flow flow = zalteVex.GetDataObject_Flow(tran.Job.AppName, tran.Job.FlowName);
            // A null string counts as empty and empty pieces are dropped, so "3,,7," lists 3 and
            // 7. int.Parse below throws on a piece that is not a number.
            foreach (string id in (tran.OstrInfo ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                CData_Job job = flow == null ? null : flow.GetJobByID(int.Parse(id));
                // An id with no matching job in the flow is listed as the id text itself.
                list.Items.Add(job == null ? id : job.Name);
            }
            Content = list;
        }

        /// <summary>
        /// Write-only: it changes only the window title and leaves the list as it is.
        /// </summary>
        public bool IsReadOnly
        {
            set { Title = value ? "互斥属性【只读】" : "互斥属性"; }
        }
    }
}
