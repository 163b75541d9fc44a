/*
 * Refreshes the main window's message popup. It is shown when the license has expired or current
 * info is flagged, carries an expiry notice only when expired, and always gets the message count.
 */
using FensaNia;

namespace Monitor
{
    public class ShowMessagePopupCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            Global.MainForm.MCIRMessagePopup.IsShow = (CIRGlobal.License.IsExpired 
                || Global.Message.IsCurrInfo == ECtlBool.True);
            // An empty string when not expired clears any earlier expiry notice.
            Global.MainForm.MCIRMessagePopup.SysInfo = CIRGlobal.License.IsExpired?"已超授权许可!!":"";
            Global.MainForm.MCIRMessagePopup.MsgCount = Global.Message.Count;
        }
    }

}
