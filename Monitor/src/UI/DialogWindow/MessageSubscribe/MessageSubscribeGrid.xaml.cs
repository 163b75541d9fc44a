/*
 * Keeps a header check box in step with the per-row check boxes of one column. Checking or
 * unchecking the header sets every row's box. Any change to a row box recounts the rows and sets
 * the header to checked, unchecked or indeterminate. Both directions find a row's box by the name
 * "chkCell" inside the cell template of the second-to-last column. The converter maps ECtlBool
 * values to the bool a check box binds to.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.MessageSubscribe
{
    /// <summary>
    /// MessageSubscribeGrid.xaml 的交互逻辑
    /// </summary>
    public partial class MessageSubscribeGrid : UserControl
    {
        public MessageSubscribeGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 头部复选框 
        /// </summary>
        /// <param name="isChecked"></param>
        private void CheckHeaderCheckBox(bool isChecked)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                //找到指定列
                var dialCol = dataGrid.Columns[dataGrid.Columns.Count - 2];
                // Rows whose cell has no generated content are skipped, so only rows with visual
                // content are changed.
                FrameworkElement obj = dialCol.GetCellContent(dataGrid.Items[i]);
                if (obj == null) continue;
        
                CheckBox cb=(dialCol as DataGridTemplateColumn).CellTemplate.FindName("chkCell", obj) as CheckBox;
                if (cb != null)
                    cb.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// 整个表格只有全行选中，且都选中才选中，有一个未选中，则不选中头部
        /// </summary>
        private void CheckCellCheckBox()
        {
            //检测是否全部选中
            int iCount = 0;
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                //找到指定列
                var dialCol = dataGrid.Columns[dataGrid.Columns.Count - 2];
                FrameworkElement obj = dialCol.GetCellContent(dataGrid.Items[i]);
                if (obj == null) continue;

                CheckBox cb = (dialCol as DataGridTemplateColumn).CellTemplate.FindName("chkCell", obj) as CheckBox;
                if (cb != null)
                {
                    if (cb.IsChecked == true)
                        iCount++;
                }
            }
            // Skipped rows count as unchecked. With 5 items: 0 checked clears the header, all 5
            // checked sets it, and 3 checked makes it indeterminate.
            if (iCount == 0)
            {
                this.chkAll.IsChecked = false;//全不选
            }
            else if (iCount == dataGrid.Items.Count)
            {
                this.chkAll.IsChecked = true;//全选
            }
            else
            {
                // Null puts the three-state header into its indeterminate state.
                this.chkAll.IsChecked = null;//认识设置的部分
            }
        }

        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(false);
        }

        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

    }

    /// <summary>ECtlBool 与复选框状态互换：True 为选中</summary>
    public class CtlBoolConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, other types and any ECtlBool other than True all give false.
            return value is FensaNia.ECtlBool && (FensaNia.ECtlBool)value == FensaNia.ECtlBool.True;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a bool true gives True; false, null or a non-bool value give False.
            return value as bool? == true ? FensaNia.ECtlBool.True : FensaNia.ECtlBool.False;
        }
    }
}
