/*
 * Running this command only shows a not-implemented notice; no help opens.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;

namespace Monitor.Control
{
    public class ShowHelpIndexCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
             CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
}
