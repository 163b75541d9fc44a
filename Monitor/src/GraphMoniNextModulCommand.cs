/*
 * Command that opens, in a graph monitoring view, the module that a selected include node refers
 * to. RunWithReport looks the job's name up among the modules beside the current one and switches
 * the view to it. When no such module exists, it reports this in a message box instead. CanExecute
 * enables the command only for an include job node.
 */
using CIRUI;
using ZalteVex;
using Monitor.UI;
using FensaNia;
namespace Monitor
{
    public class GraphMoniNextModulCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (graphwin != null)
            {
                CData_Job job = graphwin.MModul.DataContainer_Job.SelectedJob;
                if (job != null && job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include")
                {
                     // job.Parent.Parent is the current module, so the third Parent is the
                     // container in which its sibling modules are looked up by name.
                     CData_Modul module = job.Parent.Parent.Parent.GetByName(job.Name);
                     if (module == null)
                     {
                         CIRMessageBox.ShowInfo( "不存在模块" + job.Name);
                         return;
                     }
                     graphwin.MModul = module;
                     return;
                }
            }
        }

        public override bool CanExecute(object parameter)
        {
            if (graphwin == null)
            {
                return false;
            }

            // Enabled only when an include operator node is selected; a module with no begin node
            // has no selected job.
            CData_Modul module = graphwin.MModul;
            CData_Job job = module.DataContainer_Job.SelectedJob;
            if (job != null && job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include")
            {
                 // This check looks the name up in the current module's job container, not in the
                 // module container that RunWithReport searches.
                 if (module.DataContainer_Job.GetByName(job.Name) != null)
                 {
                     return true;
                 }
            }
            return false;
        }

        /// <summary>
        /// Evaluated afresh on each access, so RunWithReport reads the top MDI child twice.
        /// </summary>
        UserControlGraphMoni graphwin
        {
            get
            {
                WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
                if (child == null)
                {
                    return null;
                }

                MoniWindowBase UC = child.Content as MoniWindowBase;
                if (UC == null)
                {
                    return null;
                }

                if (UC.PageType != EMoniWindowsType.MoniGraph)
                {
                    return null;
                }
                return UC as UserControlGraphMoni;
            }
        }
    }
}
