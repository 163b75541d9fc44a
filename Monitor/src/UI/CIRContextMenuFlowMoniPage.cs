/*
 * Builds a right-click menu with a module-monitor command, a job-monitor command and a separator,
 * then merges in the flow-specific commands of a TccCommandMenu for the given flow.
 */
using CIRUI;
using ZalteVex;
using CIRResources;

namespace Monitor.UI
{
	/// <summary>
	/// 任务流监控右键菜单
	/// </summary>
	internal class CIRContextMenuFlowMoniPage : CIRUI.CommandContextMenu
	{
		public CIRContextMenuFlowMoniPage(CData_Flow flow)
		{
			CIRUI.CommandMenuItem menu = null;

			menu = new CIRUI.CommandMenuItem("模块监控", Commands.CMDNewModulMoni, ECommonICON.BMModuleMonitor);
			this.Items.Add(menu);

			menu = new CIRUI.CommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMJobMonitor);
			this.Items.Add(menu);

			this.Items.Add(new CIRMenuSplider());

			// Merged last, so the flow's own commands appear below the separator.
			FensaNia.Extensions.Merge(this, new TccCommandMenu(flow));
		}
	}
}
