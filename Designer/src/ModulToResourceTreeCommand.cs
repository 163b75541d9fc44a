/*
 * Jumps the resource tree to the module of the selected module designer document by calling
 * ToCurrentModule with null as its second argument; any other kind of selected document leaves the
 * tree unchanged.
 */
using System.Windows;
using CIRUI;
using FensaNia;
using ZalteVex;
using AvalonDock;


namespace Designer
{
    /// <summary>
    /// 模块跳转到活动文档相应的模块
    /// </summary>
    public class ModulToResourceTreeCommand : DesignerCommand
    {
        #region override
        public ModulToResourceTreeCommand()
        {
            this.WaitText = "正在跳转 ...";
        }
        protected override void RunWithReport()
        {
            DocumentContentModulDesigner doc = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            if (doc != null)
            {
                Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ToCurrentModule(doc.MDataModul, null);
            }
        }
        #endregion
    }
}
