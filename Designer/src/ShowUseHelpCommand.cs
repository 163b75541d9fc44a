/*
 * Opens the designer help file under CIRGlobal.EnvPath, starting a new process only when
 * Global.MHelpProcess is unset or has already exited.
 */
using System.Diagnostics;
using FensaNia;

namespace Designer
{
    public class ShowUseHelpCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MHelpProcess == null || Global.MHelpProcess.HasExited)
            {
                Global.MHelpProcess = Process.Start(CIRGlobal.EnvPath + "/help/(chm)TASKCTL-CIR 2.1 流程集成开发设计环境 - Designer.chm");
            }
        }
    }
}
