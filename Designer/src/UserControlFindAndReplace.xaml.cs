/*
 * Defines lazily created Find and Replace routed commands and the code-behind of the
 * find-and-replace panel. The find and replace buttons set IsSearch. Find mode shows only the
 * search-range combo; replace mode shows the replace-range combo, the replace rows and the replace
 * buttons. Read-only properties expose the search text, replacement text, selected range tag and
 * match options, while F3, find-next, replace and replace-all run the shared text editor commands
 * from Commands.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Designer
{
	public static class SearchCommands
	{
		#region Find
        
		/// <summary>
		/// One lock object guards the creation of both commands, so each getter creates its command
		/// at most once even when called from several threads.
		/// </summary>
		static object syncRoot = new object();
		static RoutedUICommand find = null;
        
		/// <summary>
		/// 查找
		/// </summary>
		public static RoutedUICommand Find
		{
			get
			{
				lock (syncRoot)
				{
					if (find == null)
					{
						// The first argument is the display text, "Find" is the command name, and
						// SearchCommands is the owner type.
						find = new RoutedUICommand("Open Find Window", "Find", typeof(SearchCommands));
					}
				}
                
				return find;
			}
		}
        
		#endregion

		#region Replace

		static RoutedUICommand replace = null;
        
		/// <summary>
		/// 替换
		/// </summary>
		public static RoutedUICommand Replace
		{
			get
			{
				lock (syncRoot)
				{
					if (replace == null)
					{
						replace = new RoutedUICommand("Open Replace Window", "Replace", typeof(SearchCommands));
					}
				}
                
				return replace;
			}
		}
        
		#endregion

	}

	/// <summary>
	/// UserControlFindAndReplace.xaml 的交互逻辑
	/// </summary>
	public partial class UserControlFindAndReplace : UserControl
	{
        
		/// <summary>
		/// 构造方法
		/// </summary>
		public UserControlFindAndReplace()
		{
			InitializeComponent();
            
            //绑定查找按钮的事件
            this.replaceButton.Click += new EventHandler((sender,e)=> this.IsSearch = false );
			// Both buttons only change the mode; the IsSearch setter does all the layout work.
			this.findButton.Click += new EventHandler((sender, e) => this.IsSearch = true);

			//绑定快捷按钮
			CommandBinding commandBindingForDisplayName = this.CreateKeyCommand(new KeyGesture(Key.F3), "F3");
			commandBindingForDisplayName.Executed += new ExecutedRoutedEventHandler(F3_Executed);
			this.CommandBindings.Add(commandBindingForDisplayName);

            //加载完成时聚焦查找内容
            this.Loaded += new RoutedEventHandler(UserControlFindAndReplace_Loaded);
            
		}


		void UserControlFindAndReplace_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs when the control is loaded, so typing goes straight into the search box.
			this.txtSearchContent.Focus();
		}

		void F3_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Commands.CMDTextEditorFindNext.Run();
        }

		CommandBinding CreateKeyCommand(KeyGesture keys, string displayString)
		{
			// Each call creates a separate RoutedUICommand. It uses displayString as both text and
			// name, this control's runtime type as owner, and the given key gesture as its only
			// input gesture.
			CommandBinding commandBinding = new CommandBinding(new RoutedUICommand(displayString, displayString, this.GetType(), new InputGestureCollection() { 
            
            keys }));
			// CanExecute is always true, so the binding never disables itself.
			commandBinding.CanExecute += new CanExecuteRoutedEventHandler((sender, e) => e.CanExecute = true); 
			return commandBinding;
		}

		#region 附加属性

		/// <summary>
		/// The control starts in find mode.
		/// </summary>
		bool mIsSearch = true;
        
		/// <summary>
		/// 是否查找
		/// </summary>
		public bool IsSearch
		{
			get { return mIsSearch; }
			set {
				if (value)
				{
					this.findButton.IsSelect = true;
					this.replaceButton.IsSelect = false;
					this.searchGroup.Visibility = System.Windows.Visibility.Visible;
					this.replaceGroup.Visibility = System.Windows.Visibility.Collapsed;
					this.replace.Visibility = System.Windows.Visibility.Collapsed;
					this.replaceAll.Visibility = System.Windows.Visibility.Collapsed;
					// Setting the replace rows to zero height removes their space from the layout;
					// the replace branch restores both to 30 px.
					this.replaceTitle.Height = new GridLength(0);
					this.replaceContent.Height = new GridLength(0);
				}
				else {
					this.findButton.IsSelect = false;
					this.replaceButton.IsSelect = true;
					this.searchGroup.Visibility = System.Windows.Visibility.Collapsed;
					this.replaceGroup.Visibility = System.Windows.Visibility.Visible;
					this.replace.Visibility = System.Windows.Visibility.Visible;
					this.replaceAll.Visibility = System.Windows.Visibility.Visible;
					this.replaceTitle.Height = new GridLength(30);
					this.replaceContent.Height = new GridLength(30);
				}

            mIsSearch = value; }
		}

		/// <summary>
		/// 查找内容
		/// </summary>
		public string SearchContent
		{
			get { return this.txtSearchContent.Text; }
			set
			{
				this.txtSearchContent.Text = value;
			}
		}

		/// <summary>
		/// 替换内容
		/// </summary>
		public string ReplaceContent
		{
			get { return this.txtReplaceContent.Text; }
		}

		/// <summary>
		/// 查找范围
		/// </summary>
		public string SearchGroup
		{
			get {
                string mSearchGroup = string.Empty;
                // The tag comes from whichever combo box the current mode shows. The selected item
                // must be a CIRComboBoxItem with a non-null Tag, otherwise the dereference throws.
                // For example, in replace mode with an item tagged "currapp" selected, this
                // returns "currapp", which DockableContentFindAndReplace maps to
                // DealRange.currapp.
                if (this.mIsSearch)
			    {
				mSearchGroup = (this.searchGroup.SelectedItem as CIRUI.CIRComboBoxItem).Tag.ToString();
			    }
                else
                {
                    mSearchGroup = (this.replaceGroup.SelectedItem as CIRUI.CIRComboBoxItem).Tag.ToString();
                }
                return mSearchGroup;
            }
		}

        
		/// <summary>
		/// 大小写匹配
		/// </summary>
		public bool MatchCase
		{
			get {
                // IsChecked is nullable for three-state check boxes, and null counts as not
                // checked.
                if (this.cboMatchCase.IsChecked.HasValue)
                {
                    return this.cboMatchCase.IsChecked.Value;
                }
                else
                {
                    return false;
                } 
            }
		}

		/// <summary>
		/// 全字匹配
		/// </summary>
		public bool MatchWholeWordOnly
		{
			get {
                if (this.cboMatchWholeWordOnly.IsChecked.HasValue)
                {
                    return this.cboMatchWholeWordOnly.IsChecked.Value;
                }
                else
                {
                    return false;
                } 
            }
		}
        
		#endregion

        #region 触发事件

		private void FindNext(object sender, RoutedEventArgs e)
		{
			Commands.CMDTextEditorFindNext.Run();
		}

		private void Replace(object sender, RoutedEventArgs e)
		{
			// replaceAll is disabled while the synchronous command call runs and enabled again
			// afterwards. If Run throws, the re-enabling line is skipped.
			this.replaceAll.IsEnabled = false;
			Commands.CMDTextEditorReplaceNext.Run();
			this.replaceAll.IsEnabled = true;
		}

		private void ReplaceAll(object sender, RoutedEventArgs e)
		{	
			this.replaceAll.IsEnabled = false;
			Commands.CMDTextEditorReplaceAll.Run();
			this.replaceAll.IsEnabled = true;
		}

        #endregion

	}
}
