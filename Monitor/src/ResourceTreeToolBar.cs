/*
 * The resource-tree toolbar, built once in the constructor. It holds expand and collapse buttons,
 * server-sync and object-query buttons, and a toggle for showing names, with separators between
 * the groups. The toggle is exposed so other code can read or change its selection state.
 */
using CIRUI;
using CIRResources;
using ZalteVex;

namespace Monitor
{
    public class ResourceTreeToolBar : CIRToolBar
    {
        #region - 内部方法 -
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        private void InitToolBar()
        {
            //展开/折叠
            base.AddCommandToolButton(Commands.CMDResourceTreeExpandAll, ECommonICON.BMResourceExpand, "展开");
            base.AddCommandToolButton(Commands.CMDResourceTreeCollapseAll, ECommonICON.BMResourceCollapse, "折叠");
            base.AddChild(new UserControlSeparator());
            //服务端资源同步/刷新
            base.AddCommandToolButton(Commands.CMDFlowAllReload, ECommonICON.BMResourceRefresh, "服务端资源同步");
            base.AddCommandToolButton(Commands.CMDShowResourceQuery, ECommonICON.BMResourceSearch, "对象查询(Ctrl+F)");
            base.AddChild(new UserControlSeparator());
            //显示名称/Code
            btnShowDescription = new CommandToolButton();
            base.AddCMDButton(btnShowDescription, ECommonICON.BMShowDesc);
            btnShowDescription.HasSelect = true;//设置能否选中
            btnShowDescription.IsSelect = true; //设置是否选中
            btnShowDescription.ToolTip = "显示名称";//重写悬停提示
        }
        #endregion

        #region - 内部字段 -
        /// <summary>
        /// 显示名称按钮(默认显示CODE。用户设置全局配置后影响该按钮的显示状态)
        /// </summary>
        CommandToolButton btnShowDescription;
        #endregion 

        #region - 属性 -
        /// <summary>
        /// 显示名称按钮属性。用来判断当前显示的资源对象是名称还是Code
        /// </summary>
        public CommandToolButton ShowDescriptionButton
        {
            // This is null until InitToolBar has run, which the constructor does.
            get { return btnShowDescription; }
        }
        #endregion

        #region - 外部方法 -
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        public ResourceTreeToolBar()
        {
            this.InitToolBar();
        }
        #endregion
    }
}
