/*
 * Opens a 960 by 560 controller start window for the given flow, with the flow run control built
 * from that flow as its only content.
 */
using CIRUI;
using ZalteVex;
using FensaNia;
using CIRResources;

namespace Monitor.UI
{
    /// <summary>
    /// 任务运行对话框
    /// </summary>
    public class FlowRunDialogWindow : CIRWindowBase
    {
        public FlowRunDialogWindow(CData_Flow _mCDataFlow)
            : base(string.Format("控制器启动窗口"))
        {
            this.Width = 960;
            this.Height = 560;
            this.Content = new UserControlFlowRun(_mCDataFlow);
            this.Title = string.Format("控制器启动窗口");
        }
    }
}
