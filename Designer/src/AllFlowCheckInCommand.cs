/*
 * Checks in flows one application at a time: every resource-tree item whose Tag is a CData_App is
 * selected in turn, and the shared flow check-in command is run while that item is selected.
 */
using FensaNia;
using CIRComm;
using ZalteVex;
using System.Windows;
using CIRUI;

namespace Designer
{
    public class AllFlowCheckInCommand : DesignerCommand
    {
        public AllFlowCheckInCommand()
        {
            WaitText = "正在签入所有容器...";
        }

        protected override void RunWithReport()
        {
            foreach (CIRTreeViewItem item in Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.MTreeView.TreeItemList)
            {
                if (item.Tag is CData_App)
                {
                    item.IsSelected = true;
                    Commands.CMDFlowCheckIn.Run();
                }
            }
        }
    }
}
