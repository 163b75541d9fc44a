/*
 * Builds drag-and-drop event data from a WPF IDataObject, recording the insert way and identifying
 * what was dragged. The constructor probes the payload in a fixed order: a plain string, then a
 * UserContrlNodeButton, then a CIRTreeViewItem, then a CIRDrawJobNew, and the first match wins.
 * String and button payloads set TypeName, meaning a job of that type is to be created. Tree items
 * and drawn jobs set SourceJob, meaning an existing job is being moved. PosJob, BeginJob and
 * EndJob are not set here and are left to the caller.
 */
using System;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 作业拖拽事件
    /// </summary>
    public class JobDropEventArgs : EventArgs
    {
        /// <summary>
        /// 作业插入方式
        /// </summary>
        public EJobInsertWay JobInsertWay { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName { get; private set; }
        /// <summary>
        /// 作业源
        /// </summary>
        public CData_Job SourceJob { get; set; }
        /// <summary>
        /// 作业目标位置
        /// </summary>
        public CData_Job PosJob { get; set; }
        /// <summary>
        /// 插入起始作业,如果为空插入到目标位置之后
        /// </summary>
        public CData_Job BeginJob { get; set; }
        /// <summary>
        /// 插入终止作业
        /// </summary>
        public CData_Job EndJob { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="insertWay"></param>
        /// <param name="data"></param>
        public JobDropEventArgs(EJobInsertWay insertWay,
            System.Windows.IDataObject data)
        {
            JobInsertWay = insertWay;
            // TypeName starts empty rather than null, so callers can test it with
            // string.IsNullOrEmpty; an empty string payload falls through to the later checks.
            TypeName = string.Empty;
            SourceJob = null;
            var str1 = data.GetData(typeof(string)) as string;
            //判断是否是普通作业
            if (!string.IsNullOrEmpty(str1))
            {
                TypeName = str1;
                return;
            }
            //源作业拖拽变更
            var btn1 = data.GetData(typeof(UserContrlNodeButton)) as UserContrlNodeButton;
            if (btn1 != null)
            {
                TypeName = btn1.Text;
                return;
            }
            var item1 = data.GetData(typeof(CIRTreeViewItem)) as CIRTreeViewItem;
            if (item1 != null)
            {
                var node1 = item1.Tag as CTreeListNode<CData_Job>;
                if (node1 != null)
                {
                    SourceJob = node1.Data;
                    return;
                }
            }
            else
            {
                // Only reached when the payload has no tree item, so a tree item whose Tag is not
                // a job node leaves SourceJob null without trying this branch.
                var job1 = data.GetData(typeof(CIRDrawJobNew)) as CIRDrawJobNew;
                if (job1 != null)
                {
                    SourceJob = job1.Job;
                    return;
                }
            }
        }
    }
}
