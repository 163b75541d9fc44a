/*
 * Each instance is one row in the window list and stands for a single MDI child window, which it
 * shows as a status icon plus a trimmed title. The row follows its window: title and focus events
 * push the title into the row's text, its tooltip and the main form's maximized-button grid, and
 * state changes turn the maximize, minimize and restore menu entries on or off. The right-click
 * menu works on this row's window for state changes, and on the shared MdiManager for closing and
 * arranging windows. WindowsListModule creates these rows and calls SetSelectedStyle or
 * SetNotSelectedStyle to swap the icon when the selection changes.
 */
using System;
using CIRUI;
using System.Windows.Controls;
using System.Windows;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using WPF.MDI;
using System.Windows.Media;

namespace Monitor.UI
{
    /// <summary>
    /// 显示子窗口集合的项
    /// </summary>
    public class MDIChildListItem : CIRListBoxItem
    {
        #region Field Property Event

        /// <summary>
        /// 关联的窗口
        /// </summary>
        private MdiChild mMdiChild;
        /// <summary>
        /// The window this row was built for; WindowsListModule compares it by reference to find
        /// the row for a focused or closed child.
        /// </summary>
        public MdiChild MMdiChild
        {
            get { return mMdiChild; }
        }
        /// <summary>
        /// 子菜单
        /// </summary>
        private CommandContextMenu menu;
        /// <summary>
        /// 当前右键菜单
        /// </summary>
        public CommandContextMenu CurrMDIMenu
        {
            // The menu built in InitMenu; WindowsListModule shows it as its own context menu while
            // this row is selected.
            get { return menu; }
        }
        /// <summary>
        /// Write-only: each assignment updates the visible text, sets the tooltip to the same
        /// string and retitles the main form's maximized-button grid, so all three stay in step.
        /// </summary>
        private string MText
        {
            set
            {
                mTextBlock.Text = value;
                ToolTip = mTextBlock.Text;
                //设置标题
                Global.MainForm.MMaximizedButtonGrid.SetTitle(value);
            }
        }
        /// <summary>
        /// 标题改变
        /// </summary>
        private void mMdiChild_PageChanged(object sender, EventArgs e)
        {
            MText = mMdiChild.Title;
        }
        private void mMdiChild_TitleChanged(object sender, EventArgs e)
        {
            // Re-reads Title from the window instead of taking it from the event, so the row
            // always shows the window's current title.
            MText = mMdiChild.Title;
        }

        #endregion
        #region 菜单
        /// <summary>
        /// Kept as fields because SetMenuItemIsEnable must reach these three after InitMenu has
        /// run; the close entry is kept for the same reason.
        /// </summary>
        CommandMenuItem mCIRMenuItemClose;
        CommandMenuItem mCIRMenuItemMax;
        CommandMenuItem mCIRMenuItemMin;
        CommandMenuItem mCIRMenuItemRestore;

        /// <summary>
        /// 还原
        /// </summary>
        private void mCIRMenuItemRestore_Click(object sender, RoutedEventArgs e)
        {
            mMdiChild.WindowState = WindowState.Normal;
        }
        /// <summary>
        /// 最小化
        /// </summary>
        private void mCIRMenuItemMin_Click(object sender, RoutedEventArgs e)
        {
            mMdiChild.WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 最大化
        /// </summary>
        private void mCIRMenuItemMax_Click(object sender, RoutedEventArgs e)
        {
            // Unlike restore and minimize, maximizing also pushes the title to the
            // maximized-button grid.
            mMdiChild.WindowState = WindowState.Maximized;

            //设置标题
            Global.MainForm.MMaximizedButtonGrid.SetTitle(mMdiChild.Title);
        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        private void mMdiChild_GotFocus(object sender, RoutedEventArgs e)
        {
            //设置标题
            Global.MainForm.MMaximizedButtonGrid.SetTitle(mMdiChild.Title);
        }

        /// <summary>
        /// The close, close-others, close-all and arrange handlers below all delegate to the shared
        /// MdiManager; none of them passes this row's window.
        /// </summary>
        private void mCIRMenuItemClose_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.CloseCurrent();
        }
        private void closeotheritem_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.CloseOtherAll();
        }
        private void closeallitem_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.AllClose();
        }
        private void itemCascade_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.Cascade();
        }

        private void itemVertical_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.Vertical();
        }

        private void itemHorizontal_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MMdiManager.Horizontal();
        }

        /// <summary>
        /// 改变第一级菜单
        /// </summary>
        private void mMdiChild_WindowStateChange(object sender, EventArgs e)
        {
            SetMenuItemIsEnable();
        }
        /// <summary>
        /// 设置  最大化、最小化、还原 菜单的可用性
        /// </summary>
        private void SetMenuItemIsEnable()
        {
            // Disables only the entry that matches the current state. For example, a maximized
            // window gets restore and minimize but not maximize. A normal window gets maximize and
            // minimize but not restore.
            if (mMdiChild.WindowState == WindowState.Maximized)
            {
                this.mCIRMenuItemRestore.IsEnabled = true;
                this.mCIRMenuItemMin.IsEnabled = true;
                this.mCIRMenuItemMax.IsEnabled = false;
            }
            else if (mMdiChild.WindowState == WindowState.Minimized)
            {
                this.mCIRMenuItemRestore.IsEnabled = true;
                this.mCIRMenuItemMin.IsEnabled = false;
                this.mCIRMenuItemMax.IsEnabled = true;
            }
            else if (mMdiChild.WindowState == WindowState.Normal)
            {
                this.mCIRMenuItemRestore.IsEnabled = false;
                this.mCIRMenuItemMin.IsEnabled = true;
                this.mCIRMenuItemMax.IsEnabled = true;
            }
        }
        private void InitMenu()
        {
            // A new menu is built for each row, so every row owns its own menu items and handlers.
            menu = new CommandContextMenu();
            // Set as the row's own context menu as well as exposed through CurrMDIMenu.
            ContextMenu = menu;

            //关闭当前项菜单
            mCIRMenuItemClose = new CommandMenuItem("关闭当前项", null, ECommonICON.BMClose);
            menu.Items.Add(mCIRMenuItemClose);
            mCIRMenuItemClose.Click += new RoutedEventHandler(mCIRMenuItemClose_Click);
            menu.Items.Add(new CIRMenuSplider());

            CommandMenuItem closeallitem = new CommandMenuItem("关闭所有", null, ECommonICON.BMCloseAll);
            menu.Items.Add(closeallitem);
            closeallitem.Click += new RoutedEventHandler(closeallitem_Click);
            CommandMenuItem closeotheritem = new CommandMenuItem("除此之外全部关闭");
            menu.Items.Add(closeotheritem);
            closeotheritem.Click += new RoutedEventHandler(closeotheritem_Click);
            menu.Items.Add(new CIRMenuSplider());


            //窗口状态菜单
            mCIRMenuItemMax = new CommandMenuItem("最大化");
            menu.Items.Add(mCIRMenuItemMax);
            mCIRMenuItemMax.Click += new RoutedEventHandler(mCIRMenuItemMax_Click);
            mCIRMenuItemMin = new CommandMenuItem("最小化");
            menu.Items.Add(mCIRMenuItemMin);
            mCIRMenuItemMin.Click += new RoutedEventHandler(mCIRMenuItemMin_Click);
            mCIRMenuItemRestore = new CommandMenuItem("还原");
            menu.Items.Add(mCIRMenuItemRestore);
            mCIRMenuItemRestore.Click += new RoutedEventHandler(mCIRMenuItemRestore_Click);
            menu.Items.Add(new CIRMenuSplider());

            CommandMenuItem itemVertical = new CommandMenuItem("横向排列", null, ECommonICON.BMMdiVertical);
            menu.Items.Add(itemVertical);
            itemVertical.Click += new RoutedEventHandler(itemVertical_Click);
            CommandMenuItem itemHorizontal = new CommandMenuItem("纵向排列", null, ECommonICON.BMMdiHorizontal);
            menu.Items.Add(itemHorizontal);
            itemHorizontal.Click += new RoutedEventHandler(itemHorizontal_Click);
            CommandMenuItem itemCascade = new CommandMenuItem("窗口层叠", null, ECommonICON.BMMdiCascade);
            menu.Items.Add(itemCascade);
            itemCascade.Click += new RoutedEventHandler(itemCascade_Click);

            // Syncs the entries with the window's state at build time; after this, only the
            // WindowStateChange handler keeps them current.
            SetMenuItemIsEnable();
        }


        #endregion

        /// <summary>
        /// Created with the field rather than in the constructor, so the MText setter can use it
        /// before the layout is finished.
        /// </summary>
        private TextBlock mTextBlock = new TextBlock();
        private Image mImage;
        private Grid myGrid;
        public MDIChildListItem(MdiChild mdichild)
        {
            // The window is stored first because the title, menu state and event handlers below
            // all read it.
            this.mMdiChild = mdichild;
            this.Height = 24;

            myGrid = new Grid();
            // The first column is a fixed 25 pixels for the 16-pixel icon, which is right-aligned
            // against the text. The star column takes all the remaining width.
            myGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25) });
            myGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40, GridUnitType.Star) });
            this.mImage = new Image();
            this.mImage.Height = 16;
            this.mImage.Width = 16;
            // Every row starts with the selected icon; WindowsListModule restyles rows when the
            // selection changes.
            this.mImage.Source = SImageManager.ImageManager.CommonICON(ECommonICON.WindowsListSelected).Source;
            this.mImage.VerticalAlignment = VerticalAlignment.Center;
            this.mImage.HorizontalAlignment = HorizontalAlignment.Right;

            mImage.SetValue(Grid.ColumnProperty, 0);
            myGrid.Children.Add(mImage);


            this.mTextBlock.SetValue(Grid.ColumnProperty, 1);
            this.mTextBlock.Padding = new Thickness(0, 0, 0, 0);
            this.mTextBlock.Margin = new Thickness(8, 0, 4, 0);
            this.mTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.mTextBlock.VerticalAlignment = VerticalAlignment.Center;
            // Long titles are cut off with an ellipsis on one line rather than wrapping, so the
            // row stays 24 pixels high; the tooltip still shows the full title.
            this.mTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            this.mTextBlock.TextWrapping = TextWrapping.NoWrap;
            this.mTextBlock.TextAlignment = TextAlignment.Left;
            this.mTextBlock.FontSize = 11;

            myGrid.Children.Add(mTextBlock);
            // Writing the title here also retitles the maximized-button grid at the moment the row
            // is created.
            MText = mMdiChild.Title;
            this.Content = myGrid;
            // The menu has to exist before WindowStateChange is subscribed, because that handler
            // sets IsEnabled on menu items that InitMenu creates.
            InitMenu();
            // These handlers keep the menu state and the title in sync with the window for as long
            // as the window raises its events.
            mMdiChild.WindowStateChange += new EventHandler(mMdiChild_WindowStateChange);
            mMdiChild.GotFocus += new RoutedEventHandler(mMdiChild_GotFocus);
            mMdiChild.TitleChanged += new RoutedEventHandler(mMdiChild_TitleChanged);
        }

        /// <summary>
        /// 设置选中背景样式
        /// </summary>
        public void SetSelectedStyle()
        {
            // Only the icon changes; IsSelected is set by the list box, not here.
            this.mImage.Source = SImageManager.ImageManager.CommonICON(ECommonICON.WindowsListSelected).Source;
        }
        /// <summary>
        /// 设置未选中的背景样式
        /// </summary>
        public void SetNotSelectedStyle()
        {
            this.mImage.Source = SImageManager.ImageManager.CommonICON(ECommonICON.WindowsListNotSelected).Source;
        }
    }
}
