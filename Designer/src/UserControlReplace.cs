/*
 * Builds a find-and-replace form entirely in code. It has labelled inputs for find text,
 * replacement text and search range, a group of option check boxes, and a right-aligned row of
 * find-next, replace and replace-all buttons. All child controls are held in locals, so after
 * construction they can be reached only through the visual tree, and no event handlers are
 * attached here.
 */
using System.Windows;
using System.Windows.Controls;

namespace Designer
{
	/// <summary>
	/// 替换操作区
	/// </summary>
	class UserControlReplace : UserControl
	{
		public UserControlReplace()
		{
			Grid mGrid = new Grid();
            
            // There are eight rows: rows 0 to 5 and row 7 are fixed at 30 px, and row 6, holding
            // the options group, takes the remaining star height.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
			mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
			mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
			mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
			mGrid.RowDefinitions.Add(new RowDefinition());
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });

			Label mLabel1 = new Label() { Content = "查找内容:", VerticalContentAlignment = VerticalAlignment.Center, HorizontalContentAlignment = HorizontalAlignment.Left };
			mLabel1.SetValue(Grid.RowProperty, 0);
			mGrid.Children.Add(mLabel1);
            // txtReplace sits under the find-content label in row 1, and txtReplace2 sits under
            // the replace-content label in row 3.
            CIRUI.CIRTextBox txtReplace = new CIRUI.CIRTextBox();
            txtReplace.SetValue(Grid.RowProperty, 1);
            mGrid.Children.Add(txtReplace);


			Label mLabel2 = new Label() { Content = "替换内容:", VerticalContentAlignment = VerticalAlignment.Center, HorizontalContentAlignment = HorizontalAlignment.Left };
			mLabel2.SetValue(Grid.RowProperty, 2);
			mGrid.Children.Add(mLabel2);
            
            CIRUI.CIRTextBox txtReplace2 = new CIRUI.CIRTextBox();
            txtReplace2.SetValue(Grid.RowProperty, 3);
            mGrid.Children.Add(txtReplace2);


			Label mLabel3 = new Label() { Content = "查找范围:", VerticalContentAlignment = VerticalAlignment.Center,HorizontalContentAlignment=HorizontalAlignment.Left  };
			mLabel3.SetValue(Grid.RowProperty, 4);
			mGrid.Children.Add(mLabel3);
            // The range combo box gets no items here.
            CIRUI.CIRComboBox cboSearchRange = new CIRUI.CIRComboBox();
            cboSearchRange.SetValue(Grid.RowProperty, 5);
            mGrid.Children.Add(cboSearchRange);


            GroupBox mGroupBoxOption = new GroupBox() { Header = "查找选项" };
            mGroupBoxOption.SetValue(Grid.RowProperty, 6);
            StackPanel mStackPanel = new StackPanel();
            mStackPanel.Orientation = Orientation.Vertical;
            
            // The local cboMatchCase is reassigned for each of the three check boxes: match case,
            // whole word and search upward. Each earlier box remains only as a child of the stack
            // panel.
            CIRUI.CIRCheckBox cboMatchCase= new CIRUI.CIRCheckBox() { Content = "大小写匹配" };
            mStackPanel.Children.Add(cboMatchCase);
            cboMatchCase = new CIRUI.CIRCheckBox() { Content = "全字匹配" };
            mStackPanel.Children.Add(cboMatchCase);
            cboMatchCase = new CIRUI.CIRCheckBox() { Content = "向上搜索" };
            mStackPanel.Children.Add(cboMatchCase);
            mGroupBoxOption.Content = mStackPanel;

            mGrid.Children.Add(mGroupBoxOption);

            Grid mGridFunctionButton = new Grid();
            // Column 0 is a star spacer that pushes the buttons to the right; the buttons take 70,
            // 60 and 60 px in columns 1 to 3.
            mGridFunctionButton.ColumnDefinitions.Add(new ColumnDefinition());
            mGridFunctionButton.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(70) });
            mGridFunctionButton.ColumnDefinitions.Add(new ColumnDefinition() { Width=new GridLength(60)});
            mGridFunctionButton.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
            mGridFunctionButton.SetValue(Grid.RowProperty, 7);
            
            CIRUI.CIRButton btnFind = new CIRUI.CIRButton() { Margin = new Thickness(2) };
            btnFind.Content = "查找下一个";
            btnFind.SetValue(Grid.ColumnProperty, 1);
            mGridFunctionButton.Children.Add(btnFind);


			CIRUI.CIRButton btnReplace = new CIRUI.CIRButton() { Content = "替换" };
			btnReplace.SetValue(Grid.ColumnProperty, 2);
            btnReplace.Margin = new Thickness(2);
            mGridFunctionButton.Children.Add(btnReplace);

            CIRUI.CIRButton btnReplaceAll = new CIRUI.CIRButton() { Content = "替换全部" };
            btnReplaceAll.SetValue(Grid.ColumnProperty, 3);
            btnReplaceAll.Margin = new Thickness(2);
            mGridFunctionButton.Children.Add(btnReplaceAll);
            mGrid.Children.Add(mGridFunctionButton);


            // In WPF layout an explicit Width of 500 takes precedence over Stretch alignment, so
            // the control stays 500 px wide.
            this.Width = 500;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            this.Content = mGrid;
		}
	}
}
