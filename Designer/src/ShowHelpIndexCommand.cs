/*
 * Running the command only shows an information message box and opens nothing else.
 */
using System.ComponentModel;
using FensaNia;

namespace Designer
{
    public class ShowHelpIndexCommand : DesignerCommand
    {
        public override void Run()
        {
            FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
}
