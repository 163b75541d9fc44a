/*
 * Builds the job-control toolbar, placed in row 1, column 0 of the parent Grid like the flow
 * toolbar. The constructor calls InitToolBar, which names and positions the bar and then fills it
 * through MoniButton. The buttons are grouped by separators: lock and unlock, enable and disable,
 * and turning date checks on and off. A further group holds force-pass, a run button with a
 * drop-down menu, break and break-cycle. The last group holds the two priority buttons. Unlike the
 * flow toolbar, it begins with a call to AddBlank(3) before the first button.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using CIRUI;

namespace Monitor 
{
    /// <summary>
    /// 工具栏类
    /// </summary>
    public class MonitorToolBar2 : CIRMainToolBar
    {
        #region 监控按钮
        private void MoniButton()
        {
            // This toolbar alone starts with AddBlank(3) ahead of its buttons.
            AddBlank(3);
            AddCommandToolButton(Commands.CMDJobLock, ECommonICON.BMJobLock, "作业锁定");
            AddCommandToolButton(Commands.CMDJobLockCancel, ECommonICON.BMJobLockCancel, "锁定取消");
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDJobEnable, ECommonICON.BMJobEnable, "启用作业");
            AddCommandToolButton(Commands.CMDJobDisable, ECommonICON.BMJobDisable, "禁用作业");
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDJobPeriodEnable, ECommonICON.BMJobPeriodEnable, "启用日期判断");
            AddCommandToolButton(Commands.CMDJobPeriodDisable, ECommonICON.BMJobPeriodDisable, "禁用日期判断");
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDJobSkip, ECommonICON.BMJobSkip, "强制通过");
            // The run button carries CMDJobReRun itself and also opens a drop-down menu. That menu
            // repeats the same command and adds a second one for the jobs it depends on.
            CommandMenuButton rerun_menubutton = new CommandMenuButton("运行作业", Commands.CMDJobReRun, ECommonICON.BMJobReRun);
            CommandContextMenu rerun_contextmenu = new CommandContextMenu();
            rerun_contextmenu.Items.Add(new CommandMenuItem("运行当前作业", Commands.CMDJobReRun));
            rerun_contextmenu.Items.Add(new CommandMenuItem("运行所有被依赖作业", Commands.CMDJobReRunForLean));
            rerun_menubutton.Menu = rerun_contextmenu;
            // Added through AddChild because it is a ready-built menu button rather than a plain
            // command button.
            AddChild(rerun_menubutton);
            AddCommandToolButton(Commands.CMDJobBreak, ECommonICON.BMJobBreak, "作业中断");
            // Reuses the BMJobBreak icon, so the two break buttons differ only by their caption.
            AddCommandToolButton(Commands.CMDJobBreakCycle, ECommonICON.BMJobBreak, "中断循环");
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDPriorityTop, ECommonICON.BMJobStickyPriority, "置顶优先级");
            // Shares the BMJobStickyPriority icon with the button before it; only the caption and
            // command tell them apart.
            AddCommandToolButton(Commands.CMDPriorityModify, ECommonICON.BMJobStickyPriority, "修改优先级");
        }

        #endregion
        #region 初始化工具栏
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        private void InitToolBar()
        {
            Name = "MonitorToolBar2";
            SetValue(Grid.RowProperty, 1);
            SetValue(Grid.ColumnProperty, 0);
            MoniButton();
        }
        #endregion


        #region 构造函数
        public MonitorToolBar2()
        {
            InitToolBar();
        }
        #endregion
    }
}
