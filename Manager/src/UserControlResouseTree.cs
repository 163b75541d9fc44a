/*
 * Builds a three-level tree once, in the constructor: one root, then one node per app in the
 * global app container, then one node per flow under each app. Each node's Tag holds the app or
 * flow it shows. Apps or flows added later appear only in a newly built control.
 */
using System.Windows.Controls;
using CIRResources;
using CIRUI;
using ZalteVex;

namespace Manager
{
    /// <summary>
    /// 节点页左侧的资源树：根节点下为各项目及其流程
    /// </summary>
    public class UserControlResouseTree : UserControl
    {
        public UserControlResouseTree()
        {
            TreeView tree = new TreeView();
            CIRTreeViewItem root = new CIRTreeViewItem(CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeCIR).Source, "资源");
            // Only the root starts expanded; app nodes start collapsed.
            root.IsExpanded = true;
            foreach (CData_App app in Global.ZalteVex.DataContainer_App.List)
            {
                CIRTreeViewItem appItem = new CIRTreeViewItem(CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeApp).Source, app.AppName);
                appItem.Tag = app;
                foreach (CData_Flow flow in app.DataContainer_Flow.List)
                {
                    CIRTreeViewItem flowItem = new CIRTreeViewItem(CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeFlow).Source, flow.FlowName);
                    flowItem.Tag = flow;
                    appItem.Items.Add(flowItem);
                }
                root.Items.Add(appItem);
            }
            tree.Items.Add(root);
            Content = tree;
        }
    }
}
