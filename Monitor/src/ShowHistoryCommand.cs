/*
 * This command only shows an information message box when run.
 */
using FensaNia;

namespace Monitor
{
    class ShowHistoryCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
}
