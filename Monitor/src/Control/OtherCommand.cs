/*
 * Implements the monitor's tree, window and job commands as CommandBase subclasses, doing the work
 * in RunWithReport and, where overridden, gating it in CanExecute. Most item commands take the
 * item from the parameter when it has the right type and otherwise fall back to the selection held
 * on CommandBase; their CanExecute applies the same fallback. The job commands that talk to the
 * server fill a shared static request object in CommInfo, run the matching CIRAdapters adapter,
 * then check the paired response's XYM code. Only on success do they update the local job, and
 * EndText carries the resulting status message.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using Monitor.UI;
using WPF.MDI;

namespace Monitor.Control
{
	/// <summary>
	/// 命令：折叠所有节点
	/// </summary>
	public class ResourceTreeCollapseAllCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
			Global.MainForm.MResourceTree.CollapseAll();
		}
	}

	/// <summary>
	/// 命令：展开所有节点
	/// </summary>
	public class ResourceTreeExpandAllCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
			Global.MainForm.MResourceTree.ExpandAll();
		}
	}

	/// <summary>
	/// 命令：刷新资源状态
	/// </summary>
	public class ResourceTreeRefreshCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
			// Declining the confirmation only sets EndText to the cancel message and returns,
			// leaving the refresher running untouched.
			if (CIRMessageBox.ShowConfirm("确认刷新所有运行状态吗？") == MessageBoxResult.No)
			{
			    EndText = "操作取消";
			    return;
			}
		    // The refresher is stopped and then started again; this restart is how the command
		    // refreshes all run states.
		    Global.Refresher.Stop();
			Global.Refresher.Start();
		}
	}
    /// <summary>
    /// 资源树文本查询
    /// </summary>
    public class ResourceTreeTextSearchCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // The search text is read from the navigation form's text block. Empty or
            // whitespace-only text, such as "  ", returns without searching; otherwise the raw
            // text is passed to the tree view's SearchItem.
            var strFind = Global.MainForm.MNavigationForm.MResourceTreeModule.MResourceTreeSearchTextBlock.Text;
            if (string.IsNullOrWhiteSpace(strFind))
                return;
            else
            { Global.MainForm.MResourceTree.MTreeView.SearchItem(strFind); }
        }
    }

    public class ShowResourceQueryCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Until ZalteVex reports every flow compiled for monitoring, the command shows a wait
            // message and opens nothing.
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            UI.MdiWindow.Mdi.Advanced.ResourceSearch.UserControlResourceSearch resourceSearchPage = null;
            // Only one search page is reused: the first MDI child whose content is a
            // UserControlResourceSearch. A new page is created and added through AddCommonForm
            // only when no such child exists.
            var mdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => c.Content is UI.MdiWindow.Mdi.Advanced.ResourceSearch.UserControlResourceSearch);
            if (mdiChild == null)
            {
                resourceSearchPage = new UI.MdiWindow.Mdi.Advanced.ResourceSearch.UserControlResourceSearch();
                Global.MainForm.MMdiManager.AddCommonForm(resourceSearchPage);
            }
            else
                resourceSearchPage = mdiChild.Content as UI.MdiWindow.Mdi.Advanced.ResourceSearch.UserControlResourceSearch;
            // A non-null parameter is converted with ToString and becomes the page's SearchInfo,
            // whether the page is new or reused. A null parameter leaves any earlier search text
            // in place.
            if (param != null)
            {
                resourceSearchPage.SearchInfo = param.ToString();
            }
            // Only a reused child is focused here; the new-page path makes no Focus call in this
            // method.
            if (mdiChild != null)
                mdiChild.Focus();
        }

        /// <summary>
        /// Enabled only when the client logged in as ELoginType.Server; the compile-state check is
        /// made separately, at run time, inside RunWithReport.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.LoginType == ELoginType.Server;
        }
    }
    public class ShowFlowAttributeCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // A CData_Flow parameter takes precedence over CommandBase.SelectedFlow; a parameter
            // of any other type falls through to the selection.
            var flow = param as CData_Flow ?? CommandBase.SelectedFlow;
            if (flow == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            // Timer flows open TimerAttributeDialogWindow and every other flow type opens
            // FlowAttributeDialogWindow. Both are modal, so the command returns only after the
            // dialog closes.
            if(flow.MFlowType==ETCCType.Timer)
            {
                var timerAttr = new TimerAttributeDialogWindow(flow);
                timerAttr.ShowDialog();
            }
            else
            {
                var flowAttr = new FlowAttributeDialogWindow(flow);
                flowAttr.ShowDialog();
            }
        }

        public override bool CanExecute(object parameter)
        {
            // Uses the same parameter-or-selection rule as RunWithReport, so the command is
            // enabled on the same inputs for which RunWithReport finds a flow.
            return CommandBase.SelectedFlow != null || parameter is CData_Flow;
        }
    }
    public class ShowAppVariableCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // The same VariableDialogWindow type opens for an app here and for a flow in
            // ShowTccVariableCommand; the app comes from the parameter or from SelectedApp.
            var app = param as CData_App ?? SelectedApp;
            if (app == null)
            {
                CIRMessageBox.ShowAlert("找不到对应工程！");
                return;
            }
            var varWindow = new VariableDialogWindow(app);
            varWindow.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return SelectedApp != null || parameter is CData_App;
        }
    }
    public class ShowTccVariableCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            var flow = param as CData_Flow ?? SelectedFlow;
            if (flow == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            var varWindow = new VariableDialogWindow(flow);
            varWindow.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return SelectedFlow != null || parameter is CData_Flow;
        }
    }
    public class ShowModulAttributeCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Module lookup follows the same parameter-then-selection order, and the attribute
            // dialog opens modally.
            var modul = param as CData_Modul ?? CommandBase.SelectedModul;
            if (modul == null)
            {
                CIRMessageBox.ShowAlert("找不到模块，可能已删除或未编译！");
                return;
            }
            var modulAttr = new Monitor.UI.DialogWindow.ModulAttribute.ModulAttributeDialogWindow(modul);
            modulAttr.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return CommandBase.SelectedModul != null || parameter is CData_Modul;
        }
    }

    public class ShowModuleFlowResourceCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Only sets the navigation form's flag to show the resource tree; nothing here hides
            // it, so repeating the command has no further effect.
            Global.MainForm.MNavigationForm.IsShowResourceTree = true;
        }
    }
    public class ShowModuleStatusBarCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // The menu item's check state is flipped first, then copied to the toolbar button and
            // to MainForm.IsShowStatusBar, so all three end equal. For example, if the item is
            // unchecked before the run, afterwards it is checked, the button is selected and the
            // bar is shown.
            Global.MainForm.MMonitorMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked = !Global.MainForm.MMonitorMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
            Global.MainForm.MMonitorToolBar.MCIRMainToolBar.MBtnStatusBar.IsSelect = Global.MainForm.MMonitorMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
            Global.MainForm.IsShowStatusBar = Global.MainForm.MMonitorMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
        }
    }
    public class ShowModuleToolBarCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Applies the same toggle-then-copy order as the status bar command, here to the
            // toolbar menu item, the toolbar button and IsShowToolBar.
            Global.MainForm.MMonitorMenu.MViewMenu.MModulToolBarMenuItem.IsChecked = !Global.MainForm.MMonitorMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
            Global.MainForm.MMonitorToolBar.MCIRMainToolBar.MBtnToolBar.IsSelect = Global.MainForm.MMonitorMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
            Global.MainForm.IsShowToolBar = Global.MainForm.MMonitorMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
        }
    }
    public class ShowModuleWindowsListCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Like the resource-tree command, this only switches the windows list on.
            Global.MainForm.MNavigationForm.IsShowWindowsList = true;
        }
    }
    public class ShowToolSettingCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
    public class JobToGraphMoniCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            var job = param as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }
            // The parent's SelectedJob is set before any page is found or created, so it is
            // already in place when ToSelectItem runs below.
            job.Parent.SelectedJob = job;
            // Each MDI child is cast to MdiChild. A child whose content is a UserControlGraphMoni
            // for the job's grandparent (job.Parent.Parent) is focused, asked to select its item
            // and reused, which ends the command.
            foreach (MdiChild item in Global.MainForm.MMdiManager.MMdiContainer.Children)
            {
                var page = item.Content as UI.UserControlGraphMoni;
                if (page != null && page.MModul == job.Parent.Parent)
                {
                    item.Focus();
                    page.ToSelectItem();
                    return;
                }
            }
            // When no page matches, a new one is built for that grandparent, added as a common
            // form and then asked to select its item.
            var newPage = new UI.UserControlGraphMoni(job.Parent.Parent);
            Global.MainForm.MMdiManager.AddCommonForm(newPage);
            newPage.ToSelectItem();
        }

        public override bool CanExecute(object parameter)
        {
            var job = parameter as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
                return false;
            // Jobs whose TypeName is "serial" or "parallel" disable the command. The comparison is
            // case-sensitive, so "Serial" would still enable it, and RunWithReport does not repeat
            // this check.
            return job.TypeName != "serial" && job.TypeName != "parallel";
        }
    }
	
	/// <summary>
	/// 命令：分析作业
	/// </summary>
	public class JobAnalyseCommand : CommandBase
	{
		public override void RunWithReport(	object param)
		{
			var job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			// The shared request is cleared before it is filled, so no field left from an earlier
			// use of this object is sent.
			CommInfo.mSendInfo3210.clear();
			// Server and app identifiers come from the ancestor six Parent steps above the job,
			// and the flow identifier from the one four steps above. The job and module names come
			// from the job itself.
			CommInfo.mSendInfo3210.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3210.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3210.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3210.jobname = job.Name;
			CommInfo.mSendInfo3210.modulname = job.ModulName;

			// The result is read from mRecvInfo3210 as soon as Run returns.
			CIRAdapters.MAdapter3210.Run();
			if (CommInfo.mRecvInfo3210.XYM != CIRComm.ERetCode.success)
			{
				this.EndText = "查询条件分析失败:" + CommInfo.mRecvInfo3210.retmsg;
			}
			else
			{
				this.EndText = "查询条件分析操作成功";
			}
            // The server's retmsg is shown in an info box on both success and failure, after
            // EndText has been set.
            CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3210.retmsg);
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}

	/// <summary>
	/// 命令：中断作业
	/// </summary>
	public class JobBreakCommand : CommandBase
	{
		/// <summary>
		/// These texts are defaults for the status report; RunWithReport replaces EndText on
		/// cancel, failure or success.
		/// </summary>
		public JobBreakCommand()
		{
			this.BeginText = "正在中断作业...";
			this.EndText = "中断作业成功";
		}
		public override void RunWithReport(object param)
		{
			var job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			// The user must confirm with the job name shown. Choosing No sets EndText to the
			// cancel text and sends nothing.
			if (CIRMessageBox.ShowConfirm(
					string.Format("确定要中断作业 {0} ?", job.Name))
				== MessageBoxResult.No)
			{
			    this.EndText = "操作取消";
			    return;
			}

			CommInfo.mSendInfo3206.clear();
			CommInfo.mSendInfo3206.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3206.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3206.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3206.jobname = job.Name;
			CommInfo.mSendInfo3206.modulname = job.ModulName;
			// flag is sent as the string "1" on this request; JobLockCancelCommand sends "0" on
			// its own request object.
			CommInfo.mSendInfo3206.flag = "1";

			CIRAdapters.MAdapter3206.Run();
			// On failure, both the message box and the failure EndText carry retmsg, and the job
			// object is left unchanged.
			if (CommInfo.mRecvInfo3206.XYM != CIRComm.ERetCode.success)
			{
			    CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3206.retmsg);
				this.EndText = "中断作业操作失败:" + CommInfo.mRecvInfo3206.retmsg;
			    return;
			}
			
			this.EndText = "中断作业操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			// Jobs whose TypeName is "include" cannot be interrupted; any other non-null job
			// enables the command.
			return item != null && !item.TypeName.Equals("include");
		}
	}

	/// <summary>
	/// 命令：添加中断点
	/// </summary>
	public class JobBreakPointAddCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
            CIRMessageBox.ShowInfo("此功能暂未实现");
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}
	
	/// <summary>
	/// 命令：取消中断点
	/// </summary>
	public class JobBreakPointRemoveCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
            CIRMessageBox.ShowInfo("此功能暂未实现");
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}

	/// <summary>
	/// 命令：禁用作业
	/// </summary>
	public class JobDisableCommand : CommandBase
	{
		public JobDisableCommand()
		{
			this.BeginText = "正在禁用作业...";
			this.EndText = "禁用作业成功";
		}
		public override void RunWithReport(object param)
		{
			var job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			CommInfo.mSendInfo3208.clear();
			CommInfo.mSendInfo3208.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3208.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3208.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3208.jobname = job.Name;
			CommInfo.mSendInfo3208.modulname = job.ModulName;
			// The enable field is set to Disabled; JobEnableCommand fills the same request object
			// with Enabled.
			CommInfo.mSendInfo3208.enable = ZalteVex.EJobEnable.Disabled;
			CIRAdapters.MAdapter3208.Run();
			if (CommInfo.mRecvInfo3208.XYM != CIRComm.ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3208.retmsg);
				this.EndText = "禁用作业操作失败:" + CommInfo.mRecvInfo3208.retmsg;
				return;
			}
			// The local job is marked Disabled only after the server reports success, so a failed
			// call leaves the local state as it was.
			job.IsEnable = EJobEnable.Disabled;
			this.EndText = "禁用作业操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}
	
	/// <summary>
	/// 命令：启用作业
	/// </summary>
	public class JobEnableCommand : CommandBase
	{
		public JobEnableCommand()
		{
			this.BeginText = "正在启用作业...";
			this.EndText = "启用作业成功";
		}
		public override void RunWithReport(object param)
		{
			var job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			// Fills the same shared request as JobDisableCommand, differing only in the enable
			// value.
			CommInfo.mSendInfo3208.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3208.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3208.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3208.jobname = job.Name;
			CommInfo.mSendInfo3208.modulname = job.ModulName;
			CommInfo.mSendInfo3208.enable = ZalteVex.EJobEnable.Enabled;
			CIRAdapters.MAdapter3208.Run();
			if (CommInfo.mRecvInfo3208.XYM != CIRComm.ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3208.retmsg);
				this.EndText = "启用作业操作失败:" + CommInfo.mRecvInfo3208.retmsg;
				return;
			}
			// The local flag changes to Enabled only on success.
			job.IsEnable = EJobEnable.Enabled;
			this.EndText = "启用作业操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}

	/// <summary>
	/// 命令：解除作业锁定
	/// </summary>
	public class JobLockCancelCommand : CommandBase
	{
		public JobLockCancelCommand()
		{
			this.BeginText = "正在解锁作业...";
			this.EndText = "解锁作业成功";
		}
		public override void RunWithReport(object param)
		{
			var job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			CommInfo.mSendInfo3205.clear();
			CommInfo.mSendInfo3205.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3205.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3205.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3205.jobname = job.Name;
			CommInfo.mSendInfo3205.modulname = job.ModulName;
			CommInfo.mSendInfo3205.flag = "0";

			CIRAdapters.MAdapter3205.Run();
			if (CommInfo.mRecvInfo3205.XYM != CIRComm.ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3205.retmsg);
				this.EndText = "解锁作业操作失败:" + CommInfo.mRecvInfo3205.retmsg;
				return;
			}
			// A successful unlock clears the job's IsPause flag locally; on failure the flag stays
			// as it was.
			job.IsPause = false;
			this.EndText = "解锁作业操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			var item = parameter as CData_Job ?? CommandBase.SelectedJob;
			return item != null;
		}
	}
}
