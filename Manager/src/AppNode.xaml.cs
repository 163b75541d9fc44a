/*
 * Builds a page that fills three named hosts from code: a resource tree in mBorderTree, limited to
 * between 50 and 600 wide, a node manager in nodeManager, and a node relation control in
 * nodeRelation. The controls are created after InitializeComponent, because the named hosts exist
 * only from then on.
 */
using System;
using System.Windows.Controls;
using FensaNia;
using CIRUI;

namespace Manager
{
    public partial class AppNode : Page
    {
        private UserControlResouseTree tree;
        private UserControlNodeRelation ucNodeRelation;
        private UserControlNodeManager ucNodeManager;

        public AppNode()
        {
            this.InitializeComponent();

            tree = new UserControlResouseTree();
            tree.MinWidth = 50;
            tree.MaxWidth = 600;

            this.mBorderTree.Child = tree;
            InitNodeManager();
            InitNodeRelation();

            // This must come after InitNodeManager, since ucNodeManager stays null until that
            // call.
            ucNodeManager.NodeChanged += new EventHandler(ucNodeManager_NodeChanged);
        }

        void ucNodeManager_NodeChanged(object sender, EventArgs e)
        {
        }

        private void InitNodeManager()
        {
            ucNodeManager = new UserControlNodeManager();
            this.nodeManager.Content = ucNodeManager;
        }

        private void InitNodeRelation()
        {
            ucNodeRelation = new UserControlNodeRelation();
            this.nodeRelation.Content = this.ucNodeRelation;
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) { return; }
            TabItem item = e.AddedItems[0] as TabItem;
            if (item == null) { return; }
        }
    }
}
