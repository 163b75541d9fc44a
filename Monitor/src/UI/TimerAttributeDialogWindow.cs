/*
 * Opens a fixed 680×396 dialog that hosts a timer attribute control, held in mFlowAttribute, and
 * hands it the given flow after setting it as the window content.
 */
using FensaNia;
using CIRUI;
using ZalteVex;

namespace Monitor.UI
{
    public class TimerAttributeDialogWindow : CIRWindowBase
    {
        private UserControlTimerAttribute mFlowAttribute;
        public TimerAttributeDialogWindow(CData_Flow _mCDataFlow)
            : base("定时器属性窗口")
        {
            Width = 680;
            Height = 396;

            mFlowAttribute = new UserControlTimerAttribute();
            this.Content = mFlowAttribute;
            mFlowAttribute.DataFlow = _mCDataFlow;
        }
    }
}
