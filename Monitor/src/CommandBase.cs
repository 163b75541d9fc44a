/*
 * Base for the monitor's commands. Executing one runs DoReportWork, which puts a wait text on the
 * main form's status bar, calls the overridable RunWithReport, resets the bar and then shows the
 * end text or a fixed fallback. Subclasses set BeginText and EndText in their constructors and
 * override RunWithReport, and often CanExecute. The static Selected* properties find the current
 * selection in one of two places. When the resource tree module is selected in the navigation
 * form, they read the resource tree. Otherwise they read the active MDI child window, trying each
 * known monitoring control type.
 */
using System;
using System.Windows;
using CIRUI;
using Monitor.UI;
namespace Monitor
{
    public class CommandBase : RelayCommand<object>
    {
        #region 属性
        /// <summary>
        /// Write-only, and only derived classes can change the text shown while the work runs.
        /// </summary>
        protected string BeginText { set { mBeginText = value; } }
        /// <summary>
        /// Write-only; while it is empty, DoReportWork shows the fixed fallback text after the work
        /// instead.
        /// </summary>
        public string EndText { set { mEndText = value; } }

        private string mBeginText = "正在执行...";
        private string mEndText = string.Empty;
        #endregion

        public CommandBase()
            : base()
        {
            // Routes the inherited Action to DoReportWork, so executing the command goes through
            // the status bar updates around RunWithReport.
            base.Action = DoReportWork;
        }

        /// <summary>
        /// Runs the command from code with status reporting and a null parameter. Overrides that
        /// read their parameter with "as" then fall back to the current selection.
        /// </summary>
        public void RunWithReport()
        {
            DoReportWork(null);
        }

        /// <summary>
        /// The actual work, which does nothing by default. An override must not call the
        /// parameterless RunWithReport, because that calls DoReportWork, which calls this method
        /// again without end.
        /// </summary>
        public virtual void RunWithReport(object param)
        {

        }

        /// <summary>
        /// Sets the begin text, runs the work synchronously on the calling thread, resets the
        /// status bar and only then sets either EndText or the fallback.
        /// </summary>
        private void DoReportWork(object param)
        {
            Global.MainForm.MStatusBar.SetWaitText(mBeginText);
            RunWithReport(param);
            Global.MainForm.MStatusBar.Reset();
            if (!string.IsNullOrEmpty(mEndText))
            {
                Global.MainForm.MStatusBar.SetWaitText(mEndText);
            }
            else
            {
                Global.MainForm.MStatusBar.SetWaitText("就绪");
            }
        }

        /// <summary>
        /// 获取资源树中当前选中的ZalteVex
        /// </summary>
        public static ZalteVex.ZalteVex SelectedZalteVex
        {
            get
            {
                ZalteVex.ZalteVex currZalteVex = null;
                // Returns the tree selection as a ZalteVex only while the resource tree module is
                // selected; in every other case the result is null, whether or not an MDI child is
                // open.
                if (Global.MainForm.MNavigationForm != null && Global.MainForm.MNavigationForm.MResourceTreeModule.IsSelected == true)
                {
                    currZalteVex = Global.MainForm.MResourceTree.SelectedItem as ZalteVex.ZalteVex;
                }
                else if (Global.MainForm.MMdiManager.CurrMidChild == null)
                {
                    return null;
                }
                return currZalteVex;
            }
        }
       
        /// <summary>
        /// 获取当前选中的工程数据
        /// </summary>
        public static ZalteVex.CData_App SelectedApp
        {
            get
            {
                ZalteVex.CData_App currApp = null;
                // With the resource tree active, the tree item is returned directly, and it is
                // null if that item is not an app. Otherwise the app comes from the SelectedItem
                // of the active MDI child.
                if (Global.MainForm.MNavigationForm != null && Global.MainForm.MNavigationForm.MResourceTreeModule.IsSelected)
                {
                    return Global.MainForm.MResourceTree.SelectedItem as ZalteVex.CData_App;
                }
                else
                {
                    WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.CurrMidChild;
                    if (child == null)
                    {
                        return null;
                    }

                    // Child windows whose content is not a MoniWindowBase yield null.
                    MoniWindowBase UC = child.Content as MoniWindowBase;

                    if (UC != null)
                    {
                        currApp = UC.SelectedItem as ZalteVex.CData_App;
                    }
                }

                return currApp;
            }
        }
        /// <summary>
        /// 获取当前选中的TCC文件夹数据
        /// </summary>
        public static ZalteVex.CData_TCC SelectedTCCFolder
        {
            get
            {
                // Folders are read only from the resource tree; no MDI child is consulted.
                if (Global.MainForm.MNavigationForm != null && Global.MainForm.MNavigationForm.MResourceTreeModule.IsSelected)
                {
                    return Global.MainForm.MResourceTree.SelectedItem as ZalteVex.CData_TCC;
                }
                return null;
            }
        }
        /// <summary>
        /// 获取当前选中的流程数据
        /// </summary>
        public static ZalteVex.CData_Flow SelectedFlow
        {
            get
            {
                ZalteVex.CData_Flow currFlow = null;

                if (Global.MainForm.MNavigationForm != null && Global.MainForm.MNavigationForm.MResourceTreeModule.IsSelected)
                {
                    return Global.MainForm.MResourceTree.SelectedItem as ZalteVex.CData_Flow;
                }
                else
                {
                    WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.CurrMidChild;
                    if (child == null)
                    {
                        return null;
                    }
                    {
                        WPF.MDI.MdiChild c = child;
                        if (c != null)
                        {
                            // A graph view holds a module rather than a flow, so the flow is
                            // looked up by that module's app and flow names. Flow lists and common
                            // windows expose the flow as their SelectedItem.
                            if (c.Content is UserControlGraphMoni)
                            {
                                UserControlGraphMoni UC = c.Content as UserControlGraphMoni;
                                currFlow = Global.ZalteVex.GetDataObject_Flow(UC.MModul.AppName, UC.MModul.FlowName);
                            }
                            else if (c.Content is UserControlFlowMoni)
                            {
                                currFlow = (c.Content as UserControlFlowMoni).SelectedItem as ZalteVex.CData_Flow;
                            }
                            else
                            {
                                MdiCommonWind UC = c.Content as MdiCommonWind;
                                if (UC != null)
                                {
                                    currFlow = UC.SelectedItem as ZalteVex.CData_Flow;
                                }
                            }
                        }
                    }
                }
                return currFlow;
            }
        }
        /// <summary>
        /// 获取当前选中的模块数据
        /// </summary>
        public static ZalteVex.CData_Modul SelectedModul
        {
            get
            {
                ZalteVex.CData_Modul currModul = null;

                // The non-short-circuit | evaluates both operands and acts as a plain or. The tree
                // is read when its module is selected or when no MDI child is open, as long as the
                // navigation form exists.
                if (Global.MainForm.MNavigationForm != null && (
                    (Global.MainForm.MNavigationForm.MResourceTreeModule.IsSelected |
                    (Global.MainForm.MMdiManager.CurrMidChild == null))))
                {
                    return Global.MainForm.MResourceTree.SelectedItem as ZalteVex.CData_Modul;
                }
                else
                {
                    WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.CurrMidChild;
                    // A null child reaches this point only when the navigation form is null.
                    if (child == null)
                    {
                        return null;
                    }

                    {
                        WPF.MDI.MdiChild c = child;
                        if (c != null)
                        {
                            if (c.Content is UserControlGraphMoni)
                            {
                                UserControlGraphMoni UC = c.Content as UserControlGraphMoni;
                                // A graph view's current module is returned directly.
                                currModul = UC.MModul;
                            }
                            else if (c.Content is UserControlModulMoni)
                            {
                                currModul = (c.Content as UserControlModulMoni).SelectedItem as ZalteVex.CData_Modul;
                            }
                            else
                            {
                                MdiCommonWind UC = c.Content as MdiCommonWind;
                                if (UC != null)
                                {
                                    currModul = UC.SelectedItem as ZalteVex.CData_Modul;
                                }
                            }
                        }
                    }
                }

                return currModul;
            }
        }
        /// <summary>
        /// 获取当前作业
        /// </summary>
        public static ZalteVex.CData_Job SelectedJob
        {
            get
            {
                ZalteVex.CData_Job currJob = null;

                // Jobs are read only from the active MDI child, never from the resource tree.
                if (Global.MainForm.MMdiManager.CurrMidChild == null)
                {
                    return null;
                }

                WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.CurrMidChild;
                {
                    WPF.MDI.MdiChild c = child;
                    if (c != null)
                    {
                        MoniWindowBase UC = c.Content as MoniWindowBase;
                        if (UC != null)
                        {
                            // The direct casts rely on PageType matching the concrete control
                            // type. A graph view yields the selected job of its current module's
                            // job container.
                            if (UC.PageType == EMoniWindowsType.MoniGraph)
                            {
                                currJob = ((UserControlGraphMoni)UC).MModul.DataContainer_Job.SelectedJob;
                            }
                            else if (UC.PageType == EMoniWindowsType.MoniJob)
                            {
                                currJob = ((UserControlJobMoni)UC).SelectedItem as ZalteVex.CData_Job;
                            }
                        }
                        else
                        {
                            // Content that is not a MoniWindowBase may still be an MdiCommonWind,
                            // whose SelectedItem is returned when it is a job.
                            MdiCommonWind mdiWind = c.Content as MdiCommonWind;
                            if (mdiWind != null)
                            {
                                return mdiWind.SelectedItem as ZalteVex.CData_Job;
                            }
                        }
                    }

                }

                return currJob;
            }
        }
    }
}
