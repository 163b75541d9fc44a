/*
 * Builds the statistics-analysis menu. The constructor sets the header, then adds items that each
 * pair a command with an icon. Separators split them into an overview entry, four monitoring views
 * and three analysis reports.
 */
using CIRUI;
using ZalteVex;
using CIRResources;

namespace Monitor
{
    public class AdvancedMenu : CommandMenuItem
    {
        #region - 内部方法 -
        /// <summary>
        /// 初始化子菜单项
        /// </summary>
        private void InitMenu()
        {
            base.AddCommandMenuItem("概要监控", Commands.CMDGlobalMoni, ECommonICON.BMHome);
            base.AddSeparator();
            base.AddCommandMenuItem("节点拓扑图", Commands.CMDShowCtlNodeMoni, ECommonICON.BMFlowMonitor);
            base.AddCommandMenuItem("时间窗口图", Commands.CMDShowTimeWindow, ECommonICON.BMFlowMonitor);
            base.AddCommandMenuItem("排程分布图", Commands.CMDShowScheduleDistribute, ECommonICON.BMFlowMonitor);
            base.AddCommandMenuItem("作业时序图", Commands.CMDShowJobSequence, ECommonICON.BMJobMonitor);
            base.AddSeparator();
            base.AddCommandMenuItem("异常作业分析", Commands.CMDShowJobException, ECommonICON.BMHistory);
            base.AddCommandMenuItem("长时作业分析", Commands.CMDShowTopCost, ECommonICON.BMFlowMonitor);
            base.AddCommandMenuItem("调度日报统计", Commands.CMDShowDayReport, ECommonICON.BMFlowMonitor);
        }
        #endregion

        #region - 内部事件 -
        /// <summary>
        /// 初始化高级菜单
        /// </summary>
        public AdvancedMenu()
            : base("统计分析(A)")
        {
            // Items are added in the order InitMenu calls them, and that is the order they appear
            // in the menu.
            this.InitMenu();
        }
        #endregion
    }
}
