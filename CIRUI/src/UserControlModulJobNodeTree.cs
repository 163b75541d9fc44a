/*
 * Shows a module's job tree as a tree view and keeps it in step with the job data container.
 * Setting MModul subscribes to the container's selection, relation and field-change events, then
 * rebuilds the whole view recursively. After that, only incremental updates are made: moves,
 * deletes and inserts for relation changes, title updates for renames, and selection syncing by
 * job name. Items are dragged with DragDrop and an adorner. A TreeDragPanel laid over the hovered
 * item picks the insert position, and when the drag ends the request is validated and passed to
 * the container as Add or MoveTo. Each item's Tag holds its job tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Input;
using CIRResources.SImageManager;
using FensaNia;
using ZalteVex;
using CIRResources;

namespace CIRUI
{
    public class UserControlModulJobNodeTree : UserControl, IDisposable
    {
        /// <summary>
        /// Menu attached to job items in AddNodeChilds, LoadTreeData and relation-change inserts;
        /// when it is null, items get no menu of their own.
        /// </summary>
        private ContextMenu contextMenuJobNodeTree;
        private CData_Modul mModulObject;
        /// <summary>
        /// Set only while DoDragDrop runs in node_MyMouseLeftButtonDown, and null again once the
        /// drag finishes.
        /// </summary>
        private AdornerLayer adornerLayer;

        /// <summary>
        /// Depth-first, pre-order search by job name. With duplicate names the first item reached
        /// wins. Every visited item's Tag must be a job tree node, otherwise reading Data throws.
        /// </summary>
        private CIRTreeViewItem FindItemByNodeName(CIRTreeViewItem item, string name)
        {
            if (item == null)
                return null;
            if ((item.Tag as CTreeListNode<CData_Job>).Data.Name == name)
                return item ;
            foreach (CIRTreeViewItem tem in item.Items)
            {
                CIRTreeViewItem node = FindItemByNodeName(tem, name);
                if (node != null)
                    return node;
            }
            return null;
        }
  
        /// <summary>
        /// Two-step lookup: from the job to its container node, then from that node to the view
        /// item whose Tag is that node.
        /// </summary>
        private CIRTreeViewItem FindItemByJob(CData_Job job)
        {
            CTreeListNode<CData_Job> jobtreenode = mModulObject.DataContainer_Job.JobTree.FindNode(job);
            return tree.FindItemFromRootByTag(jobtreenode);
        }

        /// <summary>
        /// Creates an item for jobtreenode and places it relative to item. A null item makes it a
        /// top-level item of the tree; Center appends it as item's last child; Bottom inserts it
        /// right after item among its siblings, and Top right before. For Top or Bottom next to a
        /// top-level item, nothing is inserted, but the detached item is still returned.
        /// </summary>
        private CIRTreeViewItem AddOneItemNode(CIRTreeViewItem item, CTreeListNode<CData_Job> jobtreenode, EJobInsertWay insertway)
        {
            CData_Job job = jobtreenode.Data;
            CIRTreeViewItem newitem;

            // Serial and parallel group jobs use built-in icons; every other type uses the icon
            // registered for its type name.
            if (job.TypeName == "serial")
                newitem = new CIRTreeViewItem(ImageManager.GetJobTreeImageDefault(EJobNodeImageType.Serial).Source, jobtreenode.Data.Name);
            else if (job.TypeName == "parallel")
                newitem = new CIRTreeViewItem(ImageManager.GetJobTreeImageDefault(EJobNodeImageType.Parallel).Source, jobtreenode.Data.Name);
            else
                newitem = new CIRTreeViewItem(SDataContainerJobType.MCDataContainer_JobType.GetByName(jobtreenode.Data.TypeName).TreeICONSource, jobtreenode.Data.Name);

            // The top-level item never accepts drops; all others follow the current drag setting.
            if (item == null)
                newitem.AllowDrop = false;
            else
                newitem.AllowDrop = mIsAcceptDrag;

            newitem.PreviewDragEnter += new DragEventHandler(node_PreviewDragEnter);
            newitem.Tag = jobtreenode;
            newitem.MouseDown += new MouseButtonEventHandler(item_MouseDown);

            if (item == null)
            {
                tree.Items.Add(newitem);
                return newitem;
            }

            if (insertway == EJobInsertWay.Center)
                item.Items.Add(newitem);
            else
            {
                if (item.Parent is CIRTreeViewItem)
                {
                    CIRTreeViewItem parentItem = item.Parent as CIRTreeViewItem;
                    int nIndex = parentItem.Items.IndexOf((object)item);
                    if (insertway == EJobInsertWay.Bottom)
                        parentItem.Items.Insert(nIndex + 1, newitem);
                    else
                        parentItem.Items.Insert(nIndex, newitem);
                }
            }
            // Only non-root items other than begin and end get drag-start handlers, and only if
            // dragging was enabled when they were created. Changing IsAcceptDrag later updates
            // AllowDrop but not these handlers.
            if (jobtreenode.Data.TypeName != "begin" && jobtreenode.Data.TypeName != "end" && item != null && mIsAcceptDrag == true)
            {
                newitem.MyMouseLeftButtonDown += new EventHandler(node_MyMouseLeftButtonDown);
                newitem.QueryContinueDrag += new QueryContinueDragEventHandler(Node_QueryContinueDrag);
            }
            return newitem;
        }
        /// <summary>
        /// QueryContinueDrag 能相应拖动事件,解决dragadorner没有放下消失的问题
        /// </summary>
        private void Node_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // adornerLayer is set here because this event only fires inside the DoDragDrop call
            // started in node_MyMouseLeftButtonDown.
            adornerLayer.Update();
        }

        /// <summary>
        /// The job is selected first, even for the root, begin and end items, which then return
        /// without starting a drag.
        /// </summary>
        private void node_MyMouseLeftButtonDown(object sender, EventArgs e)
        {
            if (sender is CIRTreeViewItem )
            {
                CIRTreeViewItem newitem = sender as CIRTreeViewItem;
                mModulObject.DataContainer_Job.SelectedJob = (newitem.Tag as CTreeListNode<CData_Job>).Data;
                if (newitem == tree.RootNode || (newitem.Tag as CTreeListNode<CData_Job>).Data.TypeName == "begin" || (newitem.Tag as CTreeListNode<CData_Job>).Data.TypeName == "end")
                    return;
                if (mIsAcceptDrag)
                {
                    DragDropAdorner adorner = new DragDropAdorner(newitem.Icon);
                    // The adorner goes on the layer of the window element named contentPanel, so
                    // the hosting window must contain a Grid with that name.
                    Grid f = (Window.GetWindow(this) as Window).FindName("contentPanel") as Grid;
                    adornerLayer = AdornerLayer.GetAdornerLayer(f);
                    adornerLayer.Add(adorner);
                    // DoDragDrop blocks until the item is dropped or the drag is cancelled, so the
                    // adorner is removed only after the drag ends. The item itself is the drag
                    // data, which node_PreviewDragEnter compares against the hovered item.
                    DragDrop.DoDragDrop(newitem, newitem, DragDropEffects.Copy);
                    adornerLayer.Remove(adorner);
                    adornerLayer = null;
                }
            }
        }

        /// <summary>
        /// Builds the subtree under item recursively from the container's child lists. item gets
        /// the job menu before the empty-children check, so leaf items get it too.
        /// </summary>
        private void AddNodeChilds(CIRTreeViewItem item)
        {
           if(contextMenuJobNodeTree != null)
              item.ContextMenu = contextMenuJobNodeTree;

            CTreeListNode<CData_Job> thisnode = (CTreeListNode<CData_Job>)item.Tag;
            List<CTreeListNode<CData_Job>> childNodes = mModulObject.DataContainer_Job.ChildNodes(thisnode);
            if (childNodes.Count == 0)
                return;
            foreach (CTreeListNode<CData_Job> node in childNodes)
            {
                CIRTreeViewItem cnode = AddOneItemNode(item, node, EJobInsertWay.Center);
                AddNodeChilds(cnode);
            }
        }

        /// <summary>
        /// Full rebuild: clears the view, adds the root node as the only top-level item, then adds
        /// its descendants. If the container has no root node, the view stays empty.
        /// </summary>
        private void LoadTreeData()
        {
            tree.Clear();
            CTreeListNode<CData_Job> jobrootnode = mModulObject.DataContainer_Job.RootNode();
            if (jobrootnode == null)
                return;
            CIRTreeViewItem item = AddOneItemNode(null, jobrootnode, EJobInsertWay.Center);

            if (contextMenuJobNodeTree != null)
                item.ContextMenu = contextMenuJobNodeTree;

            AddNodeChilds(item);

            // Reapplies the stored drag setting to every item below the root.
            IsAcceptDrag = mIsAcceptDrag;
        }

        /// <summary>
        /// Pushes the view's selection into the container; it is ignored when the selection becomes
        /// empty or the item carries no job.
        /// </summary>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            CIRTreeViewItem item = (CIRTreeViewItem)e.NewValue;
            if (item == null)
                return;
            CTreeListNode<CData_Job> jobNode = (CTreeListNode<CData_Job>)item.Tag;
            if (jobNode != null && jobNode.Data != null)
            {
                mModulObject.DataContainer_Job.SelectedJob = jobNode.Data;
            }
        }

        /// <summary>
        /// Right-clicking the label selects the item. The header must be a Grid whose third child
        /// is the label's TextBlock.
        /// </summary>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is CIRTreeViewItem && e.Source is TextBlock)
            {
                TextBlock curellablebutton = e.Source as TextBlock ;
                TextBlock lablebutton = ((sender as CIRTreeViewItem).Header as Grid).Children[2] as TextBlock;
                if (curellablebutton == lablebutton && e.RightButton == MouseButtonState.Pressed)
                {
                    (sender as CIRTreeViewItem).IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Syncs the container's selection into the view by job name, searching from the first
        /// top-level item. If nothing matches, the view's selection stays as it is.
        /// </summary>
        private void DataContainer_Job_SelectedChange(object sender, EventArgs e)
        {
            if (tree.Items.Count <= 0)
                return;
            if (tree.Items[0] != null && tree.Items[0] is CIRTreeViewItem)
            {
                CIRTreeViewItem rootitem = tree.Items[0] as CIRTreeViewItem;
                if (mModulObject.DataContainer_Job.SelectedJob != null)
                {
                    CIRTreeViewItem selecteditem = FindItemByNodeName(rootitem, mModulObject.DataContainer_Job.SelectedJob.Name);
                    if (selecteditem != null)
                        selecteditem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Hovering over an item selects it and shows the drag panel over it. Hovering over the
        /// item being dragged hides the panel, so a node cannot be dropped onto itself.
        /// </summary>
        private void node_PreviewDragEnter(object sender, DragEventArgs e)
        {
            CIRTreeViewItem item = sender as CIRTreeViewItem;
            item.IsSelected = true;

            if (item == e.Data.GetData(typeof(CIRTreeViewItem)))
            {
                mTreeDragPanle.Visibility = System.Windows.Visibility.Hidden;
                return;
            }

            mTreeDragPanle.TargetObject = item.Tag as CTreeListNode<CData_Job>;
            // The parent must be a Grid. The panel is positioned in that Grid's coordinates with a
            // fixed height of 28 and its top 4 units above the item's top; for example, an item at
            // y = 100 gives a top margin of 96.
            Grid contentpanel = this.Parent as Grid;
            mTreeDragPanle.Visibility = System.Windows.Visibility.Visible;
            Point pt = item.TranslatePoint(new Point(0, 0), contentpanel);
            mTreeDragPanle.VerticalAlignment = VerticalAlignment.Top;
            mTreeDragPanle.Height = 28;
            mTreeDragPanle.Margin = new Thickness(3, pt.Y-4, 3, 0);
            // Removing and re-adding the panel moves it to the end of Children, so it is drawn
            // above the tree.
            if (!contentpanel.Children.Contains(mTreeDragPanle))
            {
                contentpanel.Children.Add(mTreeDragPanle);
            }
            else
            {
                contentpanel.Children.Remove(mTreeDragPanle);
                contentpanel.Children.Add(mTreeDragPanle);
            }
        }

        /// <summary>
        /// Runs when a drop on the drag panel ends. Checks run in this order: the owning flow must
        /// be checked out, a target must exist, begin accepts only Bottom, end accepts only Top,
        /// and a plain job node cannot take children through Center.
        /// </summary>
        private void NodePlate_NodePlateDragEnd(object sender, EventArgs e)
        {
            if (mModulObject.Parent.Parent.IsCheckOut == false)
            {
                CIRMessageBox.ShowInfo(string.Format("    请先签出{0}！", mModulObject.Parent.Parent.MoniFlowType));
                return;
            }

            CTreeListNode<CData_Job> mTargetNode = mTreeDragPanle.TargetObject as CTreeListNode<CData_Job>;
            if (mTargetNode == null)
                return;

            if (mTargetNode.Data.TypeName == "begin" && mTreeDragPanle.DragWay != EJobInsertWay.Bottom)
            {
                CIRMessageBox.ShowAlert("只能对begin节点之后增加节点");
                return;
            }
            else if (mTargetNode.Data.TypeName == "end" && mTreeDragPanle.DragWay != EJobInsertWay.Top)
            {
                CIRMessageBox.ShowAlert("只能对end节点之前增加节点");
                return;
            }
            else if (mTargetNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode && mTreeDragPanle.DragWay == EJobInsertWay.Center)
            {
                CIRMessageBox.ShowAlert("不能对非组节点增加子节点");
                return;
            }


            // A palette button creates a new job of the type named by the button's text, placed
            // relative to the target.
            if (mTreeDragPanle.SourceObject is UserContrlNodeButton)
            {
                String nametext = (mTreeDragPanle.SourceObject as UserContrlNodeButton).Text;
                mModulObject.DataContainer_Job.Add(mTargetNode, mTreeDragPanle.DragWay, nametext);
                return;
            }

            // An existing node comes either from a tree item's Tag or from a job drawn on the
            // canvas, looked up through that job's parent container.
            CTreeListNode<CData_Job> mSourceNode = null;
            if (mTreeDragPanle.SourceObject is CIRTreeViewItem)
                mSourceNode = (mTreeDragPanle.SourceObject as CIRTreeViewItem).Tag as CTreeListNode<CData_Job>;
            else if (mTreeDragPanle.SourceObject is CIRDrawJobNew)
            {
                CIRDrawJobNew drawJob = mTreeDragPanle.SourceObject as CIRDrawJobNew;
                mSourceNode = drawJob.Job.Parent.FindNodeByJob(drawJob.Job);
            }

            if (mSourceNode == null || mSourceNode == mTargetNode)
                return;

            // Walks up from the target's parent to the root. Meeting the source on the way means
            // the target lies inside the source's subtree, and the move would place the subtree
            // inside itself.
            CTreeListNode<CData_Job> parentnode = mTargetNode.Parent;
            for(;parentnode!=null;parentnode=parentnode.Parent)
            {
                if(parentnode == mSourceNode)
                {
                    CIRMessageBox.ShowAlert("节点不能变为自身的子节点");
                    return;
                }
            }

            mModulObject.DataContainer_Job.MoveTo( mSourceNode, mTargetNode, mTreeDragPanle.DragWay);
        }

        private CIRTreeView tree = new CIRTreeView();
        private TreeDragPanel mTreeDragPanle = new TreeDragPanel();

        public CIRTreeView MTreeView
        {
            get { return tree; }
        }

        /// <summary>
        /// Defaults to true and is read by AddOneItemNode whenever an item is created.
        /// </summary>
        private Boolean mIsAcceptDrag = true;

        /// <summary>
        /// Write-only: stores the flag and applies it as AllowDrop to every item below the root,
        /// while the root keeps AllowDrop false.
        /// </summary>
        public Boolean IsAcceptDrag
        {
            set
            {
                this.mIsAcceptDrag = value;
                CIRTreeViewItem treeItem = this.tree.RootNode;
                if (treeItem != null)
                {
                    SetIsAcceptDrag(treeItem);
                }
            }

        }

        /// <summary>
        /// Recursive walk over all descendants; the local variable named tree hides the field of
        /// the same name.
        /// </summary>
        private void SetIsAcceptDrag(CIRTreeViewItem node)
        {
            foreach (object childItem in node.Items)
            {
                CIRTreeViewItem tree = childItem as CIRTreeViewItem;
                if (tree != null)
                {
                    tree.AllowDrop = this.mIsAcceptDrag;
                    this.SetIsAcceptDrag(tree);
                }
            }
        }

        /// <summary>
        /// Write-only. Assigning the same object does nothing. A different object moves the three
        /// event subscriptions from the old container to the new one and then rebuilds the view.
        /// Null throws only after unsubscribing and storing null, leaving the control with no
        /// module.
        /// </summary>
        public CData_Modul MModul
        {
            set
            {
                if (mModulObject != value)
                {
                    if (mModulObject != null)
                    {
                        mModulObject.DataContainer_Job.RelationChanged -= DataContainer_Job_RelationChanged;
                        mModulObject.DataContainer_Job.JobChanged -= DataContainer_Job_JobChanged;
                        mModulObject.DataContainer_Job.SelectChanged -= DataContainer_Job_SelectedChange;
                    }
                    mModulObject = value;
                    if (mModulObject == null)
                        throw new CIRException("模块数据为空!");
                    mModulObject.DataContainer_Job.SelectChanged += DataContainer_Job_SelectedChange;
                    mModulObject.DataContainer_Job.RelationChanged += DataContainer_Job_RelationChanged;
                    mModulObject.DataContainer_Job.JobChanged += DataContainer_Job_JobChanged;
                    LoadTreeData();
                }
            }
        }

        /// <summary>
        /// Public full rebuild; a module must have been assigned first.
        /// </summary>
        public void LoadTree()
        {
            LoadTreeData();
        }
        /// <summary>
        /// 树形结构布局 
        /// </summary>
        private void Init()
        {
            tree.Background = Brushes.White ;
            this.Content = tree;
            tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(tree_SelectedItemChanged);
            mTreeDragPanle.NodePlateDragEnd +=new EventHandler(NodePlate_NodePlateDragEnd);               
            this.BorderThickness = new System.Windows.Thickness(1, 1, 1, 1);
            this.BorderBrush = Brushes.Gray;
            // Applies the drag setting to the items; in the module constructor this runs after the
            // tree has already been built.
            IsAcceptDrag = true;

            // Any mouse move without the left button pressed hides the drag panel, so the panel
            // disappears once a drag has ended or been abandoned.
            PreviewMouseMove += (s, e) =>
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                    return;
                mTreeDragPanle.Visibility = System.Windows.Visibility.Collapsed;
            };
        }

        public UserControlModulJobNodeTree(ContextMenu jobnodeContextMenu, ContextMenu treeContextMenu)
        {
            Init ();
            contextMenuJobNodeTree = jobnodeContextMenu;
            tree.ContextMenu = treeContextMenu;
        }

        public UserControlModulJobNodeTree(CData_Modul module, ContextMenu jobnodeContextMenu, ContextMenu treeContextMenu)
        {
            // The MModul setter builds the tree before Init runs, so the job menu must be stored
            // first for the rebuild to attach it.
            contextMenuJobNodeTree = jobnodeContextMenu;
            MModul = module;
            Init ();
            tree.ContextMenu = treeContextMenu;
        }

        /// <summary>
        /// Applies container relation changes incrementally. Nothing happens unless the container's
        /// root node is the node the view was built from and the sender is this module's container.
        /// Move detaches the FromPos item and reinserts it relative to the ToPos item. Delete
        /// removes an item. Any other flag inserts a new item relative to the FromPos item.
        /// </summary>
        private void DataContainer_Job_RelationChanged(object sender, EventArgs e)
        {
            if (mModulObject == null)
                return;
            if (mModulObject.DataContainer_Job.RootNode() != tree.RootNode.Tag)
                return;
            if (sender is CDataContainer_Job && mModulObject.DataContainer_Job == (sender as CDataContainer_Job))
            {
                EventRelationChangedArgs args = e as EventRelationChangedArgs;
                if (args == null)
                    return;

                if (args.RelationChangeFlag == ERelationChangeFlag.Move)
                {
                    CIRTreeViewItem rootitem = tree.RootNode;
                    CIRTreeViewItem child = DeleteOneItem(rootitem, args.FromPos);
                    if (child == null)
                        return;

                    (child.Tag as CTreeListNode<CData_Job>).Data.Parent = mModulObject.DataContainer_Job;
                    CIRTreeViewItem toitem = FindItemByJob(args.ToPos.Data);
                    // If no target item is found, the detached item stays out of the view.
                    if (toitem == null)
                        return;
                    AddTreeViewItem(toitem, child, args.JobInsertWay);
                }
                else if (args.RelationChangeFlag == ERelationChangeFlag.Delete)
                {
                    CIRTreeViewItem rootitem = tree.RootNode;
                    DeleteOneItem(rootitem, args.ChangeJobTreeNode);
                }
                else
                {
                    CIRTreeViewItem parentitem = FindItemByJob(args.FromPos.Data);
                    if (parentitem != null)
                    {
                        CIRTreeViewItem newitem = AddOneItemNode(parentitem, args.ChangeJobTreeNode, args.JobInsertWay);
                        if (contextMenuJobNodeTree != null)
                            newitem.ContextMenu = contextMenuJobNodeTree;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search below parentitem for the item tagged delnode; the item is removed
        /// from its parent and returned with its subtree, or null is returned. The starting item
        /// itself is never removed. Returning right after Remove stops the loop before it iterates
        /// the changed collection.
        /// </summary>
        private CIRTreeViewItem DeleteOneItem( CIRTreeViewItem parentitem, CTreeListNode<CData_Job> delnode)
        {
            if (parentitem == null)
                return null;

            if (parentitem.Tag == delnode)
                return null;

            foreach (CIRTreeViewItem node in parentitem.Items)
            {
                if (node.Tag == delnode)
                {
                    parentitem.Items.Remove(node);
                    return node;
                }
                else
                {
                    CIRTreeViewItem curitem = DeleteOneItem(node, delnode);
                    if (curitem != null)
                        return curitem;
                }
            }
            return null;
        }

        /// <summary>
        /// Same placement rules as AddOneItemNode: Center appends as the last child, Bottom inserts
        /// after toitem and Top before it. With Top or Bottom next to a top-level toitem, additem
        /// is left detached.
        /// </summary>
        private void AddTreeViewItem(CIRTreeViewItem toitem, CIRTreeViewItem additem, EJobInsertWay insertway)
        {
            if (insertway == EJobInsertWay.Center)
                toitem.Items.Add(additem);
            else
            {
                if (toitem.Parent is CIRTreeViewItem)
                {
                    CIRTreeViewItem parentItem = toitem.Parent as CIRTreeViewItem;
                    int nIndex = parentItem.Items.IndexOf((object)toitem);
                    if (insertway == EJobInsertWay.Bottom)
                        parentItem.Items.Insert(nIndex + 1, additem);
                    else
                        parentItem.Items.Insert(nIndex, additem);
                }
            }
        }

        /// <summary>
        /// Mirrors only renames: the item for the changed job gets the new name as its title.
        /// </summary>
        private void DataContainer_Job_JobChanged(object sender, EventArgs e)
        {
            if (mModulObject == null)
                return;
            EventJobFieldValueChangeArgs args = e as EventJobFieldValueChangeArgs;
            if (args == null)
                return;
            // 只设置节点名称，其它都不设置
            if (args.JobFieldID != EJobAttribute.name)
                return;

            string newValue = args.NewValue as string;
            CData_Job job = sender as CData_Job;
            CIRTreeViewItem item = FindItemByJob(job);
            if (item == null)
                return;
            item.Title = newValue;
        }

        /// <summary>
        /// Unsubscribes from the container, then clears the tree and drops it; the control cannot
        /// be used afterwards because tree is null.
        /// </summary>
        public void Dispose()
        {
            if (mModulObject != null)
            {
                mModulObject.DataContainer_Job.RelationChanged -= DataContainer_Job_RelationChanged;
                mModulObject.DataContainer_Job.JobChanged -= DataContainer_Job_JobChanged;
                mModulObject.DataContainer_Job.SelectChanged -= DataContainer_Job_SelectedChange;
            }
            mTreeDragPanle = null;
            contextMenuJobNodeTree = null;
            tree.ContextMenu = null;
            tree.Clear();
            tree = null;
            mModulObject = null;
        }
    }
}
