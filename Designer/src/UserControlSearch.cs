/*
 * Builds a fixed-width find panel entirely in code, in a six-row grid. It holds labels, a search
 * text box, a scope combo box, a group of three option check boxes and two buttons. When the
 * control loads, keyboard focus moves to the search box so typing starts there.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CIRResources;
using CIRUI;

namespace Designer
{
    #region SearchControl
    class UserControlSearch : UserControl
    {
        /// <summary>
        /// The only child kept in a field, because the Loaded handler needs it to set focus.
        /// </summary>
        CIRTextBox searchText = new CIRTextBox();

        #region SearchControl()
        /// <summary>
        /// SearchControl
        /// </summary>
        public UserControlSearch()
        {
            Grid mGrid = new Grid();
            // Rows 0 to 3 and row 5 are fixed at 30 units. Row 4, the options group, takes the
            // remaining height because a RowDefinition defaults to star sizing.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30d) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30d) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30d) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30d) });
            mGrid.RowDefinitions.Add(new RowDefinition());
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30d) });

            Label label1 = new Label();
            label1.Content = "查找内容:";
            label1.VerticalContentAlignment = VerticalAlignment.Center;
            label1.HorizontalContentAlignment = HorizontalAlignment.Left;
            label1.SetValue(Grid.RowProperty, 0);
            mGrid.Children.Add(label1);

            searchText.SetValue(Grid.RowProperty, 1);
            mGrid.Children.Add(searchText);

            Label label2 = new Label();
            label2.Content = "查找范围:";
            label2.VerticalContentAlignment = VerticalAlignment.Center;
            label2.HorizontalContentAlignment = HorizontalAlignment.Left;
            label2.SetValue(Grid.RowProperty, 2);
            mGrid.Children.Add(label2);

            CIRComboBox cmbSearchScope = new CIRComboBox();
            cmbSearchScope.SetValue(Grid.RowProperty, 3);
            mGrid.Children.Add(cmbSearchScope);

            GroupBox gbOption = new GroupBox();
            gbOption.SetValue(Grid.RowProperty, 4);
            gbOption.Header = "查找选项";
            StackPanel stackpanel = new StackPanel();
            stackpanel.Orientation = Orientation.Vertical;
            // One local variable is reassigned for each of the three check boxes, so afterwards
            // only the StackPanel holds references to them. They stack top to bottom.
            CIRCheckBox cbMatchCase = new CIRCheckBox();
            cbMatchCase.Content = "大小写匹配";
            stackpanel.Children.Add(cbMatchCase);
            cbMatchCase = new CIRCheckBox();
            cbMatchCase.Content = "全字匹配";
            stackpanel.Children.Add(cbMatchCase);
            cbMatchCase = new CIRCheckBox();
            cbMatchCase.Content = "向上搜索";
            stackpanel.Children.Add(cbMatchCase);
            
            gbOption.Content = stackpanel;
            mGrid.Children.Add(gbOption);

            // Both buttons share row 5 and align right. Find Next is 70 wide with a right margin
            // of 100, and the bookmark button is 90 wide with a margin of 5. The bookmark button
            // therefore spans 5 to 95 from the right edge, and Find Next spans 100 to 170, just to
            // its left.
            CIRButton items_Next = new CIRButton();
            items_Next.SetValue(Grid.RowProperty, 5);
            items_Next.Width = 70;
            items_Next.Content = "查找下一个";
            items_Next.HorizontalAlignment = HorizontalAlignment.Right;
            items_Next.Margin = new Thickness(0, 0, 100, 0);
            mGrid.Children.Add(items_Next);

            CIRButton items_CreateBookMark = new CIRButton();
            items_CreateBookMark.Width = 90;
            items_CreateBookMark.Content = "全部创建书签";
            items_CreateBookMark.HorizontalAlignment = HorizontalAlignment.Right;
            items_CreateBookMark.Margin = new Thickness(0, 0, 5, 0);
            items_CreateBookMark.SetValue(Grid.RowProperty, 5);
            mGrid.Children.Add(items_CreateBookMark);

            Content = mGrid;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Width is fixed at 300 even though HorizontalAlignment is Stretch; an explicit Width
            // takes precedence, so the control stays 300 wide.
            Width = 300;
            Loaded += new RoutedEventHandler(UserControlSearch_Loaded);
        }
        #endregion

        void UserControlSearch_Loaded(object sender, RoutedEventArgs e)
        {
            searchText.Focus();
        }
    }
    #endregion
}
