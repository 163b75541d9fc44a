/*
 * Builds the dockable solution resource panel as a three-row grid holding a toolbar, a search box
 * and a UserControlResourceTree for the given ZalteVex. It gives the tree one context menu
 * instance per node kind plus a general ContextMenuTreeView, and sends each new tree selection to
 * the main window's property panel. The toolbar's search button runs a tree search with the box
 * text. Its description toggle switches the tree between showing names and showing descriptions.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CIRResources;
using CIRResources.SImageManager;
using System.Windows.Forms.Integration;
using System.Windows.Controls.Primitives;
using CIRUI;
using AvalonDock;

namespace Designer
{
	public class DockableContentResourceTree : DockableContent
	{
		#region 成员变量

		/// <summary>
		/// 资源树
		/// </summary>
		private UserControlResourceTree tree;
		
		private void MTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Every selection change replaces the property panel's SelectedObject with the tree's
			// current SelectedItem, read through SelectData.
			Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject = SelectData;
		}
        
		#region 资源搜索功能

		private ResourceTreeSearchTextBlock mResourceTreeSearchTextBlock = new ResourceTreeSearchTextBlock();

		#endregion

		#endregion

		#region 构造方法
		/// <summary>
		/// 构造方法
		/// </summary>
		public DockableContentResourceTree(ZalteVex.ZalteVex mZalteVex)
		{
			//标题
			this.Title = "解决方案资源管理器";
			//图标
			this.Icon = ImageManager.CommonICON(ECommonICON.BMResourceTree).Source;
            
			Grid mainGrid = new Grid();
            
			// Row 0 holds the toolbar at 28 px, row 1 the search box at 28 px, and row 2 the tree,
			// which takes the remaining star height.
			mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
			mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
			mainGrid.RowDefinitions.Add(new RowDefinition());
			
			#region 添加工具栏

			UserControlResourceTreeToolBar mToolBar = new UserControlResourceTreeToolBar();
			mToolBar.SetValue(Grid.RowProperty, 0);
            
			//添加进主布局
			mainGrid.Children.Add(mToolBar);

			// Only the search and description buttons are wired here; the toolbar handles its own
			// expand and collapse buttons.
			mToolBar.ResourceSearchButton.Click += new EventHandler(ResourceSearchButton_Click);
			mToolBar.ShowDescriptionButton.Click += new EventHandler(ShowDescriptionButton_Click);

			#endregion

			#region 资源搜索

			Border brdResourceSearchBox = new Border();

			brdResourceSearchBox.Background = new SolidColorBrush(FensaNia.PubBase.base_SystemButtonColor());
			brdResourceSearchBox.BorderThickness = new Thickness(0, 0, 0, 0);
			brdResourceSearchBox.BorderBrush = System.Windows.Media.Brushes.DarkGray;
			brdResourceSearchBox.SetValue(Grid.RowProperty, 1);

			mResourceTreeSearchTextBlock.Margin = new Thickness(6, 4, 6, 3);
			
			brdResourceSearchBox.Child = mResourceTreeSearchTextBlock;
			mainGrid.Children.Add(brdResourceSearchBox);

			#endregion

			//资源树
			tree = new UserControlResourceTree(mZalteVex);
			tree.SetValue(Grid.RowProperty, 2);
			mainGrid.Children.Add(tree);

			//添加进控件
			this.Content = mainGrid;


			#region 资源树右键菜单

			// Each property receives its own menu instance, created once when the panel is built.
			tree.MContextMenuApp = new ContextMenuApp();
			tree.MContextMenuFlow = new ContextMenuFlow();
			tree.MContextMenuModul = new ContextMenuModul();
			tree.MContextMenuModulRoot = new ContextMenuModulRoot();
			tree.MComTextMenuAppVariable = new ContextMenuAppVariable();
			tree.MComTextMenuTccVariable = new ContextMenuTccVariable();
			tree.MContextMenuTccTimer = new ContextMenuTCCTimer();
			tree.MContextMenuTccFlow = new ContextMenuTCCFlow();
			
			//资源树右键菜单
			tree.ContextMenu = new ContextMenuTreeView();
            
			#endregion

			tree.MTreeView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(MTreeView_SelectedItemChanged);

			// The tree starts in description mode, which matches the toolbar's description button
			// starting with IsSelect true.
			tree.IsShowDescription = true;
		}

		#endregion
        
		/// <summary>
		/// 资源树
		/// </summary>
		public UserControlResourceTree MUserControlResourceTree
		{
			get
			{
				return tree;
			}
		}

		/// <summary>
		/// 当前选择的资源数据对象
		/// </summary>
		public object SelectData
		{
			get
			{
				return tree.SelectedItem;
			}
		}

		#region 按钮事件处理

		private void ShowDescriptionButton_Click(object sender, EventArgs e)
		{
			UserContrlToolButton button = sender as UserContrlToolButton;

			// The tooltip names the mode the next click switches to. While the button is selected,
			// descriptions are shown and the tip offers names; otherwise it offers descriptions.
			if (button.IsSelect == true)
			{
				button.ToolTip = "显示名称";
			}
			else
			{
				button.ToolTip = "显示备注";
			}

			tree.IsShowDescription = button.IsSelect;
		}

		/// <summary>
		/// 资源树搜索用按钮的事件处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ResourceSearchButton_Click(object sender, EventArgs e)
		{
			string mStrText = mResourceTreeSearchTextBlock.Text;

			// Empty text or the placeholder prompt counts as no query: focus returns to the box
			// and no search runs.
			if (string.IsNullOrEmpty(mStrText) || mStrText == "请输入查询文本")
			{
				mResourceTreeSearchTextBlock.SetFocus();
				return;
			}

			// The tree is reached through the global main window path rather than through the tree
			// field.
			Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SearchItem(mStrText);
		}

		#endregion
	}
}
