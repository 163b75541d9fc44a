/*
 * Opens a fixed 680×396 dialog that hosts a flow attribute control and hands it the given flow
 * after the control becomes the window content.
 */
using FensaNia;
using CIRUI;
using ZalteVex;

namespace Monitor.UI
{
    public class FlowAttributeDialogWindow : CIRWindowBase
    {
        private UserControlFlowAttribute mFlowAttribute;
        public FlowAttributeDialogWindow(CData_Flow _mCDataFlow)
            : base("流程属性窗口")
        {
            Width = 680;
            Height = 396;

            mFlowAttribute = new UserControlFlowAttribute();
            this.Content = mFlowAttribute;
            mFlowAttribute.DataFlow = _mCDataFlow;
        }
    }
}
