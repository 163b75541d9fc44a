/*
 * Opens the job-sequence MDI view after all flows are compiled for monitoring. It focuses an
 * existing instance instead of adding another, and the advanced license is required to execute it.
 */
using System.Linq;
using FensaNia;
using Monitor.UI;

namespace Monitor
{
    public class ShowJobSequenceCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            // Matching is by content type, so the first job-sequence child in Children is the one
            // reused.
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlJobSequence));
            if (tmpMdiChild == null)
            {
                UserControlJobSequence tmpUserControlJobSequence = new UserControlJobSequence();
                // The parameter is not used; a new view is added with default settings.
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlJobSequence);
            }
            if (tmpMdiChild != null)
            { tmpMdiChild.Focus(); }
        }

        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
