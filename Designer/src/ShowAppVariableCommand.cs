/*
 * Opens the application variable dialog for the application that owns the item selected in the
 * resource tree. The dialog is read-only when the current user cannot write that application.
 * CurrentApp works out that application from the selection, and both RunWithReport and CanExecute
 * depend on it.
 */
using Designer.UI;
using ZalteVex;
using FensaNia;

namespace Designer
{
    public  class ShowAppVariableCommand:DesignerCommand
    {

        /// <summary>
        /// Walks up from the selection: a flow gives its Parent.Parent, a module tree node gives
        /// its Data through Parent four times, and a parameter container gives its parent app or
        /// that flow's app. Any other selection gives null, and the value is recomputed on every
        /// read.
        /// </summary>
        private CData_App CurrentApp
        {
            get
            {
                UserControlResourceTree treeView = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
                var tree = treeView.MTreeView;
                object cDataObj = treeView.SelectedItem;
                CData_App currentApp = null;
                if (cDataObj is CData_App)
                {
                    currentApp = cDataObj as CData_App;
                }
                if (cDataObj is CData_Flow)
                {
                    currentApp = (cDataObj as CData_Flow).Parent.Parent;
                }
                else if (cDataObj is CTreeListNode<CData_Modul>)
                {
                    currentApp = (cDataObj as CTreeListNode<CData_Modul>).Data.Parent.Parent.Parent.Parent;
                }
                else if (cDataObj is CDataContainer_Para)
                {
                    CDataContainer_Para container = cDataObj as CDataContainer_Para;
                    if (container.Parent is CData_App)
                    {
                        currentApp = container.Parent as CData_App;
                    }
                    else if (container.Parent is CData_Flow)
                    { 
                        currentApp = (container.Parent as CData_Flow).Parent.Parent;
                    }
                    
                }
                return currentApp;
            }
        }

        protected override void RunWithReport()
        {
            WaitText = "正在操作...";
            // With no application resolved, the command does nothing.
            if (CurrentApp == null)
            {
                return;
            }

            AppVariableDialogWindow dialog = new AppVariableDialogWindow(CurrentApp);
            dialog.IsReadOnly = !Global.CurrentUser.IsWriteableByAppName(CurrentApp.AppName);
            dialog.ShowDialog();
        }

        public override bool CanExecute
        {
            get
            {
                return CurrentApp != null;
            }
        }
    }
}
