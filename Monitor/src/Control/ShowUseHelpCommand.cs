/*
 * Opens a .chm help file under CIRGlobal.EnvPath/help. Global.MHelpProcess holds the viewer
 * Process, so a second viewer starts only after the previous one has exited.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;
using System.Diagnostics; 

namespace Monitor.Control
{
    public class ShowUseHelpCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (Global.MHelpProcess == null ||Global.MHelpProcess.HasExited)
            {
                Global.MHelpProcess = Process.Start(CIRGlobal.EnvPath + "/help/(chm)BRABELIX-CIR 2.1 流程监控维护管理 - Monitor.chm");
            }
        }
    }
}
