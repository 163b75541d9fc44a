/*
 * Builds the flow toolbar. It has a New drop-down whose menu groups the sub-flow, main flow,
 * timer, module and job creation commands. A Load Archive button has a menu that is rebuilt from
 * the selected flow's archives each time it opens. Compile (F6) and Publish are plain command
 * buttons. The constructor calls InitToolBar, which adds a leading blank and then the flow
 * buttons.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using FensaNia;
using CIRUI;

namespace Designer
{
    public class DesignerToolBar : CIRMainToolBar
    {
        UserContrlToolButton tbNewFlow;
        UserContrlToolButton tbNewModul;
        UserContrlToolButton tbLoadArchive;
        UserContrlToolButton tbCompileFlow;
        UserContrlToolButton tbPublishFlow;
        CIRContextMenu itemArchive;

        #region SysButton
        private void SysButton()
        {
        }
        #endregion

        #region FlowButton
        private void FlowButton()
        {
            MenuButton btnNewItem = CreateNewItems();
            AddChild(btnNewItem);
            AddChild(new UserControlSeparator());
            AddChild(ArchiveButton());
            tbCompileFlow = AddCMDButton(Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, "编译(F6)", MainWindowCommandBinding.F6);
            tbPublishFlow = AddCMDButton(Commands.CMDPublishFlow, ECommonICON.BMPublishFlow, "发布", MainWindowCommandBinding.Common);
        }
        #endregion

        /// <summary>
        /// The menu starts empty and is only filled in ItemArchive_Opened. itemArchive is set here,
        /// before the menu can ever open.
        /// </summary>
        private MenuButton ArchiveButton()
        {
            MenuButton btn = new MenuButton("装载归档", Commands.CMDLoadArchive, ECommonICON.BMArchive, MainWindowCommandBinding.Common);
            itemArchive = new CIRContextMenu();
            btn.Menu = itemArchive;
            itemArchive.Opened += new RoutedEventHandler(ItemArchive_Opened);
            return btn;
        }

        /// <summary>
        /// Rebuilds the menu from DesignerCommand.SelectedTcc on every opening, so it reflects the
        /// current selection and archive list, not the state at startup.
        /// </summary>
        private void ItemArchive_Opened(object sender, RoutedEventArgs e)
        {
            loadItemArchive(DesignerCommand.SelectedTcc);
        }

        /// <summary>
        /// The menu is enabled only when the flow is checked out and has at least one archive. A
        /// checked-out flow whose Archives has length 2 gets two items, each running CMDLoadArchive
        /// with its own archive name. A flow that is not checked out, or whose list is null or
        /// empty, leaves the menu empty and disabled.
        /// </summary>
        private void loadItemArchive(ZalteVex.CData_Flow flow)
        {
            // Cleared first so that items from a previous opening never pile up.
            itemArchive.Items.Clear();
            // With no selected flow the menu stays empty and disabled.
            if (flow == null)
            {
                itemArchive.IsEnabled = false;
                return;
            }

            itemArchive.IsEnabled = flow.IsCheckOut && flow.Archives != null && flow.Archives.Length > 0;

            if (itemArchive.IsEnabled)
            {
                foreach (string archive in flow.Archives)
                {
                    CIRMenuItem item = new CIRMenuItem(archive);
                    itemArchive.Items.Add(item);
                    item.Tag = archive;
                    item.Click += new RoutedEventHandler((s, e) =>
                    {
                        Commands.CMDLoadArchive.Run(archive);
                    });
                }
            }
        }

        #region CreateNewItems
        /// <summary>
        /// 创建新建菜单按钮
        /// </summary>
        private MenuButton CreateNewItems()
        {
            CIRContextMenu mContextMenu = new CIRContextMenu();
            // The container item is given no command (null); it only groups the three creation
            // items added below it.
            CIRMenuItem mItemContainer = new CIRMenuItem("新建控制容器", null, ECommonICON.BMNewFlow);
            mContextMenu.Items.Add(mItemContainer);

            mItemContainer.Items.Add(new CIRMenuItem("新建子流程", Commands.CMDNewItemSubFlow, ECommonICON.BMResourceNodeSubFlow, MainWindowCommandBinding.CTRL_L));
            mItemContainer.Items.Add(new CIRMenuItem("新建主流程", Commands.CMDNewItemFlow, ECommonICON.BMNewFlow, MainWindowCommandBinding.Common));
            mItemContainer.Items.Add(new CIRMenuItem("新建定时器", Commands.CMDNewItemTimer, ECommonICON.BMResourceNodeTimer, MainWindowCommandBinding.CTRL_T));
            mContextMenu.Items.Add(new CIRMenuItem("新建模块", Commands.CMDNewItemModul,ECommonICON.BMNewModul, MainWindowCommandBinding.CTRL_M));
            mContextMenu.Items.Add(new CIRMenuItem("AI-智能创建作业", Commands.CMDNewItemJob, ECommonICON.BMNewFlow, MainWindowCommandBinding.CTRL_J));

            // The button itself is built with CMDNewItemSubFlow and the Ctrl+N binding, so its own
            // command is the same sub-flow creation that is also listed inside the menu.
            MenuButton mMenuButton = new MenuButton("新建(Ctrl+N)", Commands.CMDNewItemSubFlow, ECommonICON.BMNewModul, MainWindowCommandBinding.CTRL_N);
            mMenuButton.Menu = mContextMenu;
            return mMenuButton;
        }
        #endregion

        #region InitToolBar
        private void InitToolBar()
        {
            this.Name = "mainToolBar";
            AddBlank(3);
            FlowButton();
        }
        #endregion

        public DesignerToolBar()
            : base()
        {
            InitToolBar();
        }
    }


}
