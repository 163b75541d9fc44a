/*
 * Tree node whose header is a three-column grid: check box, icon and title. The check box is
 * collapsed unless requested, and the icon is collapsed while it has no source. The check box's
 * Click and a left-button press on the header are raised again as CheckClick and
 * MyMouseLeftButtonDown, with the node as sender. One constructor swaps between a collapsed and an
 * expanded icon. Dispose drops the subscribers, unhooks the check box handler and clears
 * ContextMenu and Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 资源树的节点：标题头是一个 Grid，依次放复选框、图标、文字（Children[0..2]）
    /// </summary>
    public class CIRTreeViewItem : TreeViewItem, IDisposable
    {
        private readonly CheckBox mCheckBox = new CheckBox() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 2, 0) };
        private readonly Image mIcon = new Image() { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) };
        private readonly TextBlock mTextBlock = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };
        /// <summary>
        /// These two fields are set only by the constructor with an expanded icon and stay null
        /// otherwise.
        /// </summary>
        private ImageSource mCollapsedIcon, mExpandedIcon;

        /// <summary>
        /// 用户点击复选框
        /// </summary>
        public event EventHandler CheckClick;

        /// <summary>
        /// 在标题头上按下鼠标左键（只对本节点，不含子节点）
        /// </summary>
        public event EventHandler MyMouseLeftButtonDown;

        /// <summary>
        /// 带复选框、无图标的节点
        /// </summary>
        public CIRTreeViewItem() : this(null, string.Empty, true) { }

        /// <summary>
        /// This builds a node with a hidden check box and the given icon and title.
        /// </summary>
        public CIRTreeViewItem(ImageSource icon, string title) : this(icon, title, false) { }

        /// <param name="isShowCheckBox">是否显示复选框</param>
        public CIRTreeViewItem(ImageSource icon, string title, bool isShowCheckBox)
        {
            Grid header = new Grid();
            header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            // The check box keeps the default column 0, and the order of adding matches
            // Children[0..2].
            header.Children.Add(mCheckBox);
            header.Children.Add(mIcon);
            header.Children.Add(mTextBlock);
            Grid.SetColumn(mIcon, 1);
            Grid.SetColumn(mTextBlock, 2);
            Header = header;
            mCheckBox.Visibility = isShowCheckBox ? Visibility.Visible : Visibility.Collapsed;
            // Click is raised by user clicks but not by setting IsChecked in code, so the
            // IsChecked setter never raises CheckClick.
            mCheckBox.Click += CheckBox_Click;
            header.MouseLeftButtonDown += Header_MouseLeftButtonDown;
            // Going through ICONSource means a null icon also collapses the image.
            ICONSource = icon;
            Title = title;
        }

        /// <summary>
        /// 收起时显示 icon，展开时显示 expandedIcon
        /// </summary>
        public CIRTreeViewItem(ImageSource icon, ImageSource expandedIcon, string title) : this(icon, title, false)
        {
            // The chained constructor has already shown icon, and these fields keep both images
            // for the swaps below.
            mCollapsedIcon = icon;
            mExpandedIcon = expandedIcon;
            // Expanded and Collapsed bubble up from descendant items, and the OriginalSource test
            // stops a child's expansion from switching this node's icon.
            Expanded += (s, e) => { if (e.OriginalSource == this) mIcon.Source = mExpandedIcon; };
            Collapsed += (s, e) => { if (e.OriginalSource == this) mIcon.Source = mCollapsedIcon; };
        }

        /// <summary>
        /// 节点文字，同时作为提示
        /// </summary>
        public string Title
        {
            get { return mTextBlock.Text; }
            // The tooltip repeats the title, so a text cut off by the layout can still be read in
            // full.
            set { mTextBlock.Text = value; ToolTip = value; }
        }

        public ImageSource ICONSource
        {
            get { return mIcon.Source; }
            set { mIcon.Source = value; mIcon.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// 图标控件
        /// </summary>
        public Image Icon
        {
            get { return mIcon; }
        }

        /// <summary>
        /// 文字控件
        /// </summary>
        public TextBlock MTextBlock
        {
            get { return mTextBlock; }
        }

        /// <summary>
        /// 复选框状态，null 为部分选中
        /// </summary>
        public bool? IsChecked
        {
            get { return mCheckBox.IsChecked; }
            set { mCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// 复选框可为三态（有子节点时用）
        /// </summary>
        public bool IsTreeState
        {
            get { return mCheckBox.IsThreeState; }
            // With three states enabled, user clicks also cycle the check box through null.
            set { mCheckBox.IsThreeState = value; }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (CheckClick != null)
                CheckClick(this, EventArgs.Empty);
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyMouseLeftButtonDown != null)
                MyMouseLeftButtonDown(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            CheckClick = null;
            MyMouseLeftButtonDown = null;
            mCheckBox.Click -= CheckBox_Click;
            ContextMenu = null;
            Tag = null;
        }
    }
}
