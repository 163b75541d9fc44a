/*
 * Opens a 665 by 440 window that runs one job through a task parameter control, and defines a row
 * type of plain string properties for a parameter grid. The constructor reads the job's Name
 * before anything else, for the base caption and again for the title, so the job must not be null.
 */
using System.Windows;
using System.Windows.Controls;
using CIRUI;
using ZalteVex;

namespace Designer.UI
{
    /// <summary>
    /// 运行作业包装窗口
    /// </summary>
    public class RunTaskDialogWindow : CIRWindowBase
    {
        /// <summary>
        /// Created in the constructor; it is both the window Content and the holder of the job
        /// being run.
        /// </summary>
        private UserControlTaskPara mUserControlRunTask;

        /// <summary>
        /// 初始化运行作业窗口
        /// </summary>
        /// <param name="mjob">作业</param>
        public RunTaskDialogWindow(CData_Job mjob):base(mjob.Name)
        {
            Width = 665;
            Height = 440;

            mUserControlRunTask = new UserControlTaskPara();
            Content = mUserControlRunTask;
            // The job is handed to the control's MJob after the control is set as Content, and the
            // window Title then shows the job name in brackets.
            mUserControlRunTask.MJob = mjob;
            this.Title="作业运行窗口【"+mjob.Name+"】";
        }         
    }

    /// <summary>
    /// 任务参数转置窗口数据绑定类
    /// </summary>
    public class CRunTaskPara
    {
        /// <summary>
        /// 变量作用域
        /// App、FI、FO、Task、GV
        /// </summary>
        public string ParaScope
        {
            get;
            set;
        }
        /// <summary>
        /// 任务变量名称列
        /// </summary>
        public string ParaName
        {
            get;
            set;
        }
        /// <summary>
        /// 任务变量类型列
        /// </summary>
        public string ParaType
        {
            get;
            set;
        }
        /// <summary>
        /// 任务变量缺省值
        /// </summary>
        public string DefaultValue
        {
            get;
            set;
        }
        /// <summary>
        /// 此列单值可编辑
        /// 自定义新变量值
        /// </summary>
        [System.ComponentModel.ReadOnly(false)]
        public string CustomValue
        {
            get;
            set;
        }
        /// <summary>
        /// 变量当前初始化值，运行中值
        /// </summary>
        public string PavaValue
        {
            get;
            set;
        }
        /// <summary>
        /// 变量详细
        /// </summary>
        public string Desc
        {
            get;
            set;
        }
    }
}
