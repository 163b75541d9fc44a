/*
 * Shows the job relation view of a module designer. Run(param) accepts a module or a job and opens
 * that module's relation view, selecting the job if one was given. RunWithReport instead works
 * from the active document or the resource-tree selection.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowModulJobRelationCommand : DesignerCommand
    {
        public  ShowModulJobRelationCommand()
        {
            WaitText = "正在加载...";
        } 

        public override void Run(object param)
        {
            DocumentContentModulDesigner view = null;
            // A param of any other type opens nothing, and view stays null, so no focus is given.
            if (param is CData_Modul)
            {
                view = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation((CData_Modul)param);
                view.Show();
            }
            else if (param is CData_Job)
            {
                CData_Job job = (CData_Job)param;
                CData_Modul modul = job.Parent.Parent;

                view = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
                view.Show();

                // The job is looked up again by name in its module's job container and made the
                // selected job; CMDRelationAndTreeToSelected runs only after that selection is
                // set.
                job = modul.DataContainer_Job.GetByName(job.Name);
                modul.DataContainer_Job.SelectedJob = job;
                Commands.CMDRelationAndTreeToSelected.Run();
            }
             if (view != null) view.Focus(); 

        }

        protected override void RunWithReport()
        {
             DocumentContentModulDesigner view = null;
             // With a module designer active, that document is switched to its view (IsShowView
             // true). Otherwise, a module selected in the resource tree has its relation view
             // opened.
             if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
             {
                 view = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                 if (view.ModulDesigner != null)
                 {
                     view.Show();
                     view.ModulDesigner.IsShowView = true;
                 }
             }
             else if (Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData is CData_Modul)
             {
                 CData_Modul md = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData as CData_Modul;
                 if (md != null)
                     view = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(md);
             }
             else
                 view = null;
             if (view != null) view.Focus();
        }
    }
}
