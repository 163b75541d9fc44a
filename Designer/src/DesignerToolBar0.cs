/*
 * Builds a small toolbar named shiftAppToolBar with two command buttons, separated by a divider,
 * that switch from the designer to the Admin and Monitor applications.
 */
using System.Windows.Controls;
using CIRResources;
using CIRUI;

namespace Designer
{
    public class DesignerToolBar0 : CIRMainToolBar
    {
        UserContrlToolButton tbSave;
        UserContrlToolButton tbSaveAll;

        #region EditButton
        private void EditButton()
        {
            // The field names do not match their commands: tbSaveAll holds the Admin button and
            // tbSave holds the Monitor button.
            tbSaveAll = AddCMDButton(Commands.CMDDesignerToAdmin, ECommonICON.BMAdmin, "打开 Admin 【管理员】", MainWindowCommandBinding.Common);
            AddChild(new UserControlSeparator());
            tbSave = AddCMDButton(Commands.CMDDesignerToMonitor, ECommonICON.BMMonitor, "打开 Monitor", MainWindowCommandBinding.Common);
        }
        #endregion

       
        #region InitToolBar
        private void InitToolBar()
        {
            this.Name = "shiftAppToolBar";
            EditButton();
        }
        #endregion

        public DesignerToolBar0()
            : base()
        {
            InitToolBar();
        }
    }


}
