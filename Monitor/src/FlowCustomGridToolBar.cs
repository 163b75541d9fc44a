/*
 * Toolbar with two command buttons split by a separator, built by InitToolBar from the
 * constructor. Both buttons are bound to CMDResourceTreeRefresh and differ only in icon and
 * caption.
 */
using FensaNia;
using CIRUI;
using CIRResources;

namespace Monitor
{
    public class FlowCustomGridToolBar: CIRToolBar
    {
        private void InitToolBar()
        {
            this.AddCommandToolButton(Commands.CMDResourceTreeRefresh, ECommonICON.BMDelelteItem, "删除所选项");
            this.AddChild(new UserControlSeparator());
            this.AddCommandToolButton(Commands.CMDResourceTreeRefresh, ECommonICON.MsgMsgClear, "全部删除");
        }

        public FlowCustomGridToolBar()
            :base()
        {
            InitToolBar();
        }
    }
}
