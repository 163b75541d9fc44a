/*
 * Opens monitoring windows in the main form's MDI manager, choosing what to show from the command
 * parameter first and from the Selected… members second. RunWithReport builds a user control and
 * fills its AppName, FlowName, ModulName or TCCType filters from the first non-null scope in a
 * fixed order. It then hands the control to AddCommonForm; CanExecute tests the same kinds of
 * input. The app and job openers wait for Global.ZalteVex to be compiled for monitoring, and the
 * graph opener waits for the chosen modul's owner.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZalteVex;
using FensaNia;
using System.Threading;
using Monitor.UI;
using System.Windows;
using WPF.MDI;
namespace Monitor
{
    /// <summary>
    /// 全局(应用监控总览)
    /// </summary>
    public class NewAppMoniCommand : CommandBase
    {

        /// <summary>
        /// Creates a new UserControlAppMoni on every call; it reads neither param nor the
        /// selection, only the compilation flag.
        /// </summary>
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                FensaNia.CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }

            UserControlAppMoni wAppMoni = new UserControlAppMoni();
            Global.MainForm.MMdiManager.AddCommonForm(wAppMoni);   
        }

        public override bool CanExecute(object parameter)
        {
            // RunWithReport reads neither of these values; they only decide whether the command is
            // offered.
            return parameter is ZalteVex.ZalteVex || SelectedZalteVex!=null;
        }
    }

    /// <summary>
    /// 根据资源树选中节点打开监控
    /// </summary>
    public class NewMoniFromTreeCommand : CommandBase
    {
        /// <summary>
        /// Maps the tree selection one level down: a ZalteVex node opens the app overview, an app
        /// opens flows, a flow opens moduls and a modul opens jobs. Each target is run with no
        /// argument, leaving it to use the current selection. Any other node type, such as a job,
        /// does nothing.
        /// </summary>
        public override void RunWithReport(object param)
        {
            object selectedItem = Global.MainForm.MResourceTree.SelectedItem;
            if (selectedItem is ZalteVex.ZalteVex)
            {
                Commands.CMDNewAppMoni.RunWithReport();
                return;
            }
            if (selectedItem is CData_App)
            {
                Commands.CMDNewFlowMoni.RunWithReport();
                return;
            }
            if (selectedItem is CData_Flow)
            {
                Commands.CMDNewModulMoni.RunWithReport();
                return;
            }
            if (selectedItem is CData_Modul)
            {
                Commands.CMDNewJobMoni.RunWithReport();
            }
        }
        public override bool CanExecute(object parameter)
        {
            // Only requires some tree selection, so an unsupported node type passes here and then
            // does nothing when run.
            return Global.MainForm.MResourceTree.SelectedItem != null;
        }
    }
       
    /// <summary>
    /// 流程监控
    /// </summary>
    public class NewFlowMoniCommand : CommandBase
    {
        
        public override void RunWithReport(object param)
        {
            // The parameter outranks the selection for App and ZalteVex, but the TCC folder is
            // read only when param is null, so passing any object suppresses it.
            CData_App App = (param as CData_App) ?? SelectedApp;
            ZalteVex.ZalteVex ZalteVex = (param as ZalteVex.ZalteVex) ?? SelectedZalteVex;
            CData_TCC TCC = param == null ?  SelectedTCCFolder : null;
            
            UserControlFlowMoni wnd = null;
            // The narrowest scope wins: a TCC folder filters by its app and flow type, an app by
            // name only, and a ZalteVex opens an unfiltered window. For example, with param an app
            // A while a TCC folder is selected, TCC is null and the window is filtered by A's
            // AppName alone.
            if (TCC!=null)
            {
                wnd = new UserControlFlowMoni();
                wnd.AppName = TCC.App.AppName;
                wnd.TCCType = TCC.EFlowType;
            }
            else if (App != null)
            {
                wnd = new UserControlFlowMoni();
                wnd.AppName = App.AppName;
            }
            else if (ZalteVex != null)
            {
                wnd = new UserControlFlowMoni();
            }
            if (wnd!=null)
            {
                Global.MainForm.MMdiManager.AddCommonForm(wnd);
            }
        }
        public override bool CanExecute(object parameter)
        {
            return parameter is CData_App || parameter is ZalteVex.ZalteVex || SelectedApp != null || SelectedZalteVex != null || SelectedTCCFolder !=null;
            
        }
    }

    /// <summary>
    /// 图形监控
    /// </summary>
    public class NewGraphMoniCommand : CommandBase
    {
        public NewGraphMoniCommand()
        {
            BeginText = "正在加载...";
            EndText = "加载完毕";
        }

        /// <summary>
        /// The parameter is tried before the selection, and the selection in the order modul, flow,
        /// job. A flow maps to its StartModul. A job maps to job.Parent.Parent, after being stored
        /// as job.Parent.SelectedJob so that ToSelectItem can find it.
        /// </summary>
        public override void RunWithReport(object param)
        {
            if (param is CData_Flow)
            {
                OpenGraphWindow(((CData_Flow)param).StartModul);
            }
            else if (param is CData_Modul)
            {
                OpenGraphWindow((CData_Modul)param);
            }
            else if (param is CData_Job)
            {
                CData_Job job = (CData_Job)param;
                job.Parent.SelectedJob = job;
                OpenGraphWindow(job.Parent.Parent);                
            }
            else if (SelectedModul != null)
            {
                OpenGraphWindow(SelectedModul);
            }
            else if (SelectedFlow != null)
            {
                OpenGraphWindow(SelectedFlow.StartModul);
            }
            else if (SelectedJob != null)
            {
                SelectedJob.Parent.SelectedJob = SelectedJob;
                OpenGraphWindow(SelectedJob.Parent.Parent);
            }
            else
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
            }
            
        }

        /// <summary>
        /// A null modul, or one whose Parent.Parent is not yet IsCompiledForModulsXmlCode, gets the
        /// wait message. Otherwise an MDI child already showing a modul equal by == is focused and
        /// reselected. Only when none matches is a new window added, and ToSelectItem runs after
        /// AddCommonForm.
        /// </summary>
        private void OpenGraphWindow(CData_Modul modul)
        {
            if (modul == null || !modul.Parent.Parent.IsCompiledForModulsXmlCode)
            {
                FensaNia.CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            foreach (var wind in Global.MainForm.MMdiManager.MMdiContainer.Children)
            {
                UserControlGraphMoni wGraphMoni = wind.Content as UserControlGraphMoni;

                if (wGraphMoni != null && wGraphMoni.MModul == modul)
                {
                    wind.Focus();
                    wGraphMoni.ToSelectItem();
                    return;
                }
            }
            UserControlGraphMoni wndGraphMoni = new UserControlGraphMoni(modul);
            Global.MainForm.MMdiManager.AddCommonForm(wndGraphMoni);
            wndGraphMoni.ToSelectItem();   
        }
            
        public override bool CanExecute(object parameter)
        {
            return parameter is CData_Modul || parameter is CData_Flow || parameter is CData_Job || SelectedModul != null ||
                SelectedFlow != null || SelectedJob != null;
        }

    }
 
    /// <summary>
    /// 作业监控
    /// </summary>
    public class NewJobMoniCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // As in the flow opener, the TCC folder counts only when param is null.
            ZalteVex.ZalteVex ZalteVex = param as ZalteVex.ZalteVex ?? SelectedZalteVex;
            CData_Flow Flow = param as CData_Flow ?? SelectedFlow;
            CData_App App = param as CData_App ?? SelectedApp;
            CData_Modul Modul = param as CData_Modul ?? SelectedModul;
            CData_TCC TCC = param == null ? SelectedTCCFolder : null;

            UserControlJobMoni wnd = new UserControlJobMoni();
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                FensaNia.CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }    
            // An EMoniJobStateType parameter makes every cast above null, so the scope then comes
            // wholly from the selection. For example, Running with flow F selected and no modul
            // selected gives MoniJobStateList [Running] and filters on F's app and flow.
            if (param is EMoniJobStateType)
            {
                EMoniJobStateType iState = (EMoniJobStateType)param;
                List<EMoniJobStateType> stateList = new List<EMoniJobStateType>();
                // 如果点击Run状态 则要包含相应的子节点
                if (iState == EMoniJobStateType.Running)
                {                    
                    stateList.Add(EMoniJobStateType.Running);
                }
                else
                {
                    stateList.Add(iState);
                }
                wnd.MoniJobStateList = stateList;
            }
            
            // Filters come from the narrowest scope, in the order modul, flow, TCC folder, app. If
            // none is found the window is still added, unfiltered.
            if (Modul != null)
            {
                wnd.AppName = Modul.AppName;
                wnd.FlowName = Modul.FlowName;
                wnd.ModulName = Modul.ModulName;
            }
            else if (Flow != null)
            {
                wnd.AppName = Flow.AppName;
                wnd.FlowName = Flow.FlowName;
            }
            else if (TCC!=null)
            {
                wnd.AppName = TCC.App.AppName;
                wnd.TCCType = TCC.EFlowType;
            }
            else if (App != null)
            {
                wnd.AppName = App.AppName;
            }
            Global.MainForm.MMdiManager.AddCommonForm(wnd);
        }
        /// <summary>
        /// An EMoniJobStateType parameter matches none of these tests, so a state-filtered open is
        /// enabled only when some selection also exists.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return (parameter is CData_Modul) 
                || (parameter is CData_Flow) 
                || parameter is CData_App || parameter is ZalteVex.ZalteVex 
                || (SelectedModul != null) || (SelectedFlow != null) 
                || SelectedApp != null || SelectedZalteVex != null 
                || SelectedTCCFolder !=null;
        }
    }
    /// <summary>
    /// 模块监控
    /// </summary>
    public class NewModulMoniCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Same resolution as the flow opener, except that a flow, from param or the selection,
            // outranks the TCC folder and the app.
            ZalteVex.ZalteVex ZalteVex = param as ZalteVex.ZalteVex ?? SelectedZalteVex;
            CData_Flow Flow = param as CData_Flow ?? SelectedFlow;
            CData_App App = param as CData_App ?? SelectedApp;
            CData_TCC TCC = param == null ? SelectedTCCFolder : null;
            UserControlModulMoni wnd = null;
            if (Flow != null)
            {
                wnd = new UserControlModulMoni();
                wnd.AppName = Flow.AppName;
                wnd.FlowName = Flow.FlowName;
            }
            else if (TCC !=null)
            {
                wnd = new UserControlModulMoni();
                wnd.AppName = TCC.App.AppName;
                wnd.TCCType  = TCC.EFlowType;
            }
            else if (App != null)
            {
                wnd = new UserControlModulMoni();
                wnd.AppName = App.AppName;
            }
            else if (ZalteVex!=null)
            {
                wnd = new UserControlModulMoni();
            }
            // If no branch matched, wnd is still null and no window is added.
            if (wnd != null)
            {
                Global.MainForm.MMdiManager.AddCommonForm(wnd);
            }
        }
        public override bool CanExecute(object parameter)
        {
            return (parameter is CData_Flow) || parameter is CData_App || parameter is ZalteVex.ZalteVex 
                || SelectedFlow != null || SelectedApp != null || SelectedZalteVex != null || SelectedTCCFolder !=null;
        }
    }
    /// <summary>
    /// 运维图
    /// </summary>
    public class NewMoniTitleMoniCommand : CommandBase
    {
        /// <summary>
        /// CreateWindow returns null when no flow, app or ZalteVex is selected; CanExecute requires
        /// the same three selections, so when it is honoured the window is set.
        /// </summary>
        public override void RunWithReport(object param)
        {
            UserControlMoniTitleMoni wnd = CreateWindow();
            Global.MainForm.MMdiManager.AddCommonForm(wnd);
        }

        private UserControlMoniTitleMoni CreateWindow()
        {
            UserControlMoniTitleMoni wnd = null;
            if (SelectedFlow != null)
            {
                CData_Flow Flow = SelectedFlow;
                wnd = new UserControlMoniTitleMoni();
                wnd.AppName = Flow.AppName;
                wnd.FlowName = Flow.FlowName;
            }
            else if (SelectedApp != null)
            {
                wnd = new UserControlMoniTitleMoni();
                wnd.AppName = SelectedApp.AppName;
            }
            else if (SelectedZalteVex != null)
            {
                wnd = new UserControlMoniTitleMoni();
            }
            return wnd;
        }
       
        public override bool CanExecute(object parameter)
        {
            return (SelectedFlow != null) || (SelectedApp != null) || SelectedZalteVex != null;
        }
    }
    /// <summary>
    /// 全局监控
    /// </summary>
    public class ShowGlobalMoniCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Searches the MDI children for one hosting UserControlGlobalMoni. If it finds one it
            // focuses it, otherwise it adds a new window, so repeated runs keep a single global
            // monitor.
            MdiChild childItem = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => c.Content is UserControlGlobalMoni);
            if (childItem == null)
            {
                UserControlGlobalMoni oWnd = new UserControlGlobalMoni();
                Global.MainForm.MMdiManager.AddCommonForm(oWnd);
            }
            if (childItem != null)
            {
                childItem.Focus();
            }

        }
        public override bool CanExecute(object parameter)
        {
            // The command is enabled only under an advanced licence, like the rest of its menu.
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
