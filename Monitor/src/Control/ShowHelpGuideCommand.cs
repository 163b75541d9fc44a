/*
 * Opens a .chm help file under CIRGlobal.EnvPath/help. Global.MHelpGuide keeps the viewer Process,
 * so a new one starts only when none exists or the last has exited.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;
using System.Diagnostics;

namespace Monitor.Control
{
    public class ShowHelpGuideCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (Global.MHelpGuide == null || Global.MHelpGuide.HasExited)
            {
                Global.MHelpGuide = Process.Start(CIRGlobal.EnvPath + "/help/(chm)BRABELIX-CIR 2.1 产品快速操作使用指南.chm");
            }
        }
    }
}
