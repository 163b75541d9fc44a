/*
 * Builds the flow-container menu with delete, archive, compile, publish and check-in/out commands.
 * Its "load archive" entry is rebuilt each time the menu opens, from the flow selected at that
 * moment in DesignerCommand.SelectedTcc. The entry holds one child per archive name of that flow,
 * and each child runs CMDLoadArchive with its own name.
 */
using CIRResources;
using CIRUI;
using ZalteVex;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Designer
{
    /// <summary>
    /// 容器相关菜单
    /// </summary>
	public class FlowMenu : CIRMenuItem
	{
        /// <summary>
        /// Kept so the submenu handler can empty and refill this item's children on every open.
        /// </summary>
        private CIRMenuItem itemArchive;
		/// <summary>
		/// 初始化
		/// </summary>
		public FlowMenu()
            : base("控制容器(C)")
		{
            AddCIRMenuItem("删除容器", Commands.CMDDeleteFlow, ECommonICON.BMDeleteFlow, MainWindowCommandBinding.Common);
            AddCIRMenuItem("删除模块", Commands.CMDDeleteModul, ECommonICON.BMDeleteModul, MainWindowCommandBinding.Common);
            AddSeparator();
            this.itemArchive = AddCIRMenuItem("装载归档", Commands.CMDLoadArchive, ECommonICON.BMArchive, MainWindowCommandBinding.Common);
            AddCIRMenuItem("编译", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.F6);
            AddCIRMenuItem("发布", Commands.CMDPublishFlow, ECommonICON.BMPublishFlow, MainWindowCommandBinding.Common);
            AddSeparator();
            AddCIRMenuItem("签入", Commands.CMDFlowCheckIn, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common);
            AddCIRMenuItem("签出", Commands.CMDFlowCheckOut, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common);
            // The archive list is built when the menu opens, not at construction, so it follows
            // later selection and check-out changes.
            this.SubmenuOpened += new RoutedEventHandler(FlowMenu_SubmenuOpened);
		}
        private void FlowMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            loadItemArchive(DesignerCommand.SelectedTcc);
        }
        private void loadItemArchive(CData_Flow flow)
        {
            // Old children are removed first, so each open shows only the current flow's archives.
            itemArchive.Items.Clear();

            // With no selected flow, the list stays empty and disabled.
            if (flow == null)
            {
                this.itemArchive.IsEnabled = false;
                return;
            }

            // Enabled only for a checked-out flow with at least one archive. A flow that is not
            // checked out, or has a null or empty array, leaves the item disabled and childless.
            this.itemArchive.IsEnabled = flow.IsCheckOut
                                            && flow.Archives != null
                                            && flow.Archives.Length > 0;

            if (this.itemArchive.IsEnabled)
            {
                foreach (string archive in flow.Archives)
                {
                    CIRMenuItem item = new CIRMenuItem(archive);
                    itemArchive.Items.Add(item);
                    item.Tag = archive;
                    // Each iteration has its own loop variable, so each child passes its own
                    // archive name. For example, two archives give two children, each loading its
                    // own name.
                    item.Click += (s, e) => Commands.CMDLoadArchive.Run(archive);
                }
            }
        }
	}
}
