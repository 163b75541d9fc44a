/*
 * Matches the main window's message popup to the license state: an expired license sets a warning
 * in SysInfo and shows the popup, otherwise the text is cleared and the popup collapsed.
 */
using FensaNia;


namespace Designer
{
    public class ShowMessagePopupCommand : DesignerCommand
    {
        #region override
        protected override void RunWithReport()
        {
            if (CIRGlobal.License.IsExpired)
            {
                Global.MainForm.MCIRMessagePopup.SysInfo = "已超授权许可!!";
                Global.MainForm.MCIRMessagePopup.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Global.MainForm.MCIRMessagePopup.SysInfo = "";
                Global.MainForm.MCIRMessagePopup.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion
    }
}
