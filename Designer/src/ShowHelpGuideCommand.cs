/*
 * Opens the quick-guide help file under CIRGlobal.EnvPath, starting a process only when
 * Global.MHelpGuide is unset or has exited.
 */
using System.Diagnostics;
using FensaNia;

namespace Designer
{
    public class ShowHelpGuideCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MHelpGuide == null || Global.MHelpGuide.HasExited)
            {
                Global.MHelpGuide = Process.Start(CIRGlobal.EnvPath + "/help/(chm)TASKCTL-CIR 2.1 产品快速操作使用指南.chm");
            }
        }
    }
}
