/*
 * Builds the navigation pane: the resource tree sits above the window list in a three-row grid,
 * with a splitter row between them. IsShowResourceTree and IsShowWindowsList take a module out of
 * the grid or put it back, then resize the rows so a hidden module's row and the splitter collapse
 * to zero. Every change to either flag raises FormCountChanging before it takes effect and
 * FormCountChanged after the rows are resized. Each module's close button turns its own flag off.
 * The constructor reads Global.ZalteVex and Global.MainForm.MMdiManager, so both must be set
 * before this control is created.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using CIRUI;
using CIRResources;
using System.Windows.Media;
using ZalteVex;
using WPF.MDI;

namespace Monitor.UI
{
    /// <summary>
    /// 导航Tab模块
    /// </summary>
    public class UserControlNavigationForm : UserControl
    {
        /// <summary>
        /// Created once in the constructor and never replaced; hiding it only takes it out of the
        /// grid, so its state survives being hidden and shown again.
        /// </summary>
        private ResourceTreeModule mResourceTreeModule;

        /// <summary>
        /// 导航树
        /// </summary>
        public ResourceTreeModule MResourceTreeModule
        {
            get { return mResourceTreeModule; }
        }

        private WindowsListModule mWindowsListModule;

        /// <summary>
        /// 导航菜单
        /// </summary>
        public WindowsListModule MWindowsListModule
        {
            get { return mWindowsListModule; }
        }

        /// <summary>
        /// The splitter stays in the grid all the time; when either module is hidden, its 4-pixel
        /// row is set to zero height instead.
        /// </summary>
        GridSplitter mFormGridSplitter = new GridSplitter();

        /// <summary>
        /// 是否显示客户端树
        /// </summary>
        private bool mIsShowResourceTree = true;

        /// <summary>
        /// 是否显示客户端树
        /// </summary>
        public bool IsShowResourceTree
        {
            get
            {
                return mIsShowResourceTree;
            }
            // Even setting the current value goes through the whole sequence: both events fire,
            // and a visible module is removed and added back.
            set
            {
                //显示窗口状态改变事件
                OnFormCountChanging(this, EventArgs.Empty);

                // The module is removed first so that setting true never adds it twice; the
                // removal finds it by its type.
                this.RemoveResourceTreeModuleFromGrid(); //从表格中移除
                mIsShowResourceTree = value;
                if (mIsShowResourceTree)
                {
                    // The module goes back into row 0, because ThisLayOut already set that row on
                    // it and the value stays with the element.
                    mMainGrid.Children.Add(mResourceTreeModule);
                }
                // Resizes the rows to match the new flags and then raises FormCountChanged.
                ThisGridSizeControl();
            }
        }

        /// <summary>
        /// 是否显示窗口列表
        /// </summary>
        private bool mIsShowWindowsList = true;

        /// <summary>
        /// 是否显示窗口列表
        /// </summary>
        public bool IsShowWindowsList
        {
            get
            {
                return mIsShowWindowsList;
            }
            set
            {
                //显示窗口状态改变事件
                OnFormCountChanging(this, EventArgs.Empty);

                this.RemoveWindowsListFromGrid(); //从表格中移除
                mIsShowWindowsList = value;
                if (mIsShowWindowsList)
                {
                    mMainGrid.Children.Add(mWindowsListModule);
                }
                ThisGridSizeControl();
            }
        }

        /// <summary>
        /// 通知显示窗口最大数量改变事件-改变前调用
        /// </summary>
        public event EventHandler FormCountChanging;

        /// <summary>
        /// FormCountChanging and FormCountChanged are raised only from the two IsShow setters and
        /// ThisGridSizeControl, so every change produces one of each, in that order.
        /// </summary>
        private void OnFormCountChanging(object sender, EventArgs e)
        {
            if (FormCountChanging != null)
            {
                FormCountChanging(sender, e);
            }
        }

        /// <summary>
        /// 通知显示窗口最大数量改变事件-改变后调用
        /// </summary>
        public event EventHandler FormCountChanged;

        private void OnFormCountChanged(object sender, EventArgs e)
        {
            if (FormCountChanged != null)
            {
                FormCountChanged(sender, e);
            }
        }

        /// <summary>
        /// 从表格中移除
        /// </summary>
        private void RemoveResourceTreeModuleFromGrid()
        {
            // Removes only the first child of this type and stops, since the grid holds at most
            // one.
            for (int i = 0; i < mMainGrid.Children.Count; i++)
            {
                if (mMainGrid.Children[i] is ResourceTreeModule)
                {
                    mMainGrid.Children.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        ///  从表格中移除
        /// </summary>
        private void RemoveWindowsListFromGrid()
        {
            for (int i = 0; i < mMainGrid.Children.Count; i++)
            {
                if (mMainGrid.Children[i] is WindowsListModule)
                {
                    mMainGrid.Children.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Star heights of 400 and 300 split the free height 4:3 between the tree and the list
        /// while both are shown. For example, 704 pixels minus the 4-pixel splitter leaves 400 for
        /// the tree and 300 for the list.
        /// </summary>
        private RowDefinition mRowResourceTree = new RowDefinition() { Height = new GridLength(400, GridUnitType.Star) };
        private RowDefinition mRowGridSplitter = new RowDefinition() { Height = new GridLength(4) };
        private RowDefinition mWindowsListTree = new RowDefinition() { Height = new GridLength(300, GridUnitType.Star) };
        private Grid mMainGrid = new Grid();

        /// <summary>
        /// 控制上下布局的高度
        /// </summary>
        private void ThisGridSizeControl()
        {
            // A hidden module's row is set to zero height rather than removed, so the row indexes
            // set in ThisLayOut stay valid.
            if (this.mIsShowWindowsList == false) { mWindowsListTree.Height = new GridLength(0); }
            else { mWindowsListTree.Height = new GridLength(300, GridUnitType.Star); }

            if (this.mIsShowResourceTree == false) { mRowResourceTree.Height = new GridLength(0); }
            else { mRowResourceTree.Height = new GridLength(400, GridUnitType.Star); }

            // The splitter is shown only when both modules are visible; with one module there is
            // nothing to drag between.
            this.mRowGridSplitter.Height = (mIsShowWindowsList && mIsShowResourceTree) ? new GridLength(4) : new GridLength(0);

            // Raised only after the row heights have changed, so listeners see the final layout.
            OnFormCountChanged(this, EventArgs.Empty);
        }

        private void CloseButtonList_Click(object sender, EventArgs e)
        {
            // The flag is checked first so a click on an already-hidden module raises no change
            // events.
            if (this.IsShowWindowsList) { this.IsShowWindowsList = false; }
        }
        private void CloseButtonResource_Click(object sender, EventArgs e)
        {
            if (this.IsShowResourceTree) { this.IsShowResourceTree = false; }
        }
        /// <summary>
        /// 布局
        /// </summary>
        private void ThisLayOut()
        {
            try
            {
                this.mFormGridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
                this.mFormGridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                this.mFormGridSplitter.ShowsPreview = false;
                this.mFormGridSplitter.Background = Brushes.Transparent;
                // The splitter's fixed 4-pixel height matches its fixed row height.
                mFormGridSplitter.Height = 4;

                mResourceTreeModule.VerticalAlignment = VerticalAlignment.Stretch;
                this.mWindowsListModule.VerticalAlignment = VerticalAlignment.Stretch;

                mMainGrid.RowDefinitions.Add(mRowResourceTree);
                mMainGrid.RowDefinitions.Add(mRowGridSplitter);
                mMainGrid.RowDefinitions.Add(mWindowsListTree);

                // Row numbers are set before the elements are added. They follow the order the
                // rows were added in: tree, splitter, list.
                mResourceTreeModule.SetValue(Grid.RowProperty, 0);
                mFormGridSplitter.SetValue(Grid.RowProperty, 1);
                mWindowsListModule.SetValue(Grid.RowProperty, 2);

                //添加到Grid中
                mMainGrid.Children.Add(mResourceTreeModule);
                // The splitter is added last, so it is drawn on top of the two modules.
                mMainGrid.Children.Add(mWindowsListModule);
                mMainGrid.Children.Add(mFormGridSplitter);

                this.Content = mMainGrid;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        public UserControlNavigationForm()
        {
            //导航树
            this.mResourceTreeModule = new ResourceTreeModule(Global.ZalteVex);
            // The tree starts out with the selected look.
            mResourceTreeModule.IsSelected = true;  //添加选中效果

            // The window list takes the main form's MDI manager so it can follow child windows
            // being added.
            mWindowsListModule = new WindowsListModule(Global.MainForm.MMdiManager);

            // ThisLayOut uses both modules, so they must be created before it runs. Any exception
            // while laying out is shown in a message box and is not thrown on.
            ThisLayOut();

            // The close buttons only hide the modules through the IsShow setters, so the
            // FormCountChanging and FormCountChanged events are raised.
            this.mResourceTreeModule.CloseButton.Click += new EventHandler(CloseButtonResource_Click);
            this.mWindowsListModule.CloseButton.Click += new EventHandler(CloseButtonList_Click);

        }
    }
}
