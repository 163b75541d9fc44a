/*
 * Edits a nine-character permission string made of read, write and execute triplets, held in a
 * PrivilegeValueTran. Setting IsReadOnly updates the window's title and buttons, locks or unlocks
 * the three permission columns, and then splits PrivilegeInfo into three rows of flags. The
 * checkbox handlers flip one flag on the row named by the checkbox Tag. OK rebuilds the string
 * from the rows in order and closes the window, while Cancel closes it without writing. The rows
 * are filled only once IsReadOnly is set.
 */
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace CIRUI
{
    /// <summary>
    /// PrivilegeEditForm.xaml 的交互逻辑
    /// </summary>
    public partial class PrivilegeEditForm : Window
    {
        private PrivilegeValueTran mValueTran;
        /// <summary>
        /// One grid row per permission class; TypeName is the key the checkbox handlers match
        /// against their Tag, and IsEnabled is the inverse of the read-only flag.
        /// </summary>
        private class BindPrivelegeInfo
        {
            public string TypeName { get; set; }
            [ReadOnly(false)]
            public bool Write { get; set; }
            [ReadOnly(false)]
            public bool Read { get; set; }
            [ReadOnly(false)]
            public bool Excute { get; set; }
            public bool IsEnabled { get; set; }
        }
        private ObservableCollection<BindPrivelegeInfo> privilegeList = new ObservableCollection<BindPrivelegeInfo>();

        public PrivilegeEditForm(PrivilegeValueTran valueTran)
        {
            InitializeComponent();
            this.mValueTran = valueTran;
        }

        private bool mIsReadOnly;

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                mIsReadOnly = value;
                if (mIsReadOnly)
                {
                    this.Title = "权限属性【只读】";
                    this.btnOK.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnCancel.Content = "退出";
                }
                else
                {
                    this.Title = "权限属性编辑器";
                    this.btnOK.Visibility = System.Windows.Visibility.Visible;
                    this.btnCancel.Content = "取消";
                }
                // SetIsReadOnly negates its argument, so the r, w and x columns end up with
                // IsReadOnly equal to mIsReadOnly.
                SetIsReadOnly(!mIsReadOnly);
                InitList();
            }
        }

        private void SetIsReadOnly(bool isreadonly) {
            rColumn.IsReadOnly = !isreadonly;
            wColumn.IsReadOnly = !isreadonly;
            xColumn.IsReadOnly = !isreadonly;
        }
        /// <summary>
        /// Only '-' means off; any other character counts as granted, so 'r', 'x' or even '?' in a
        /// read slot all tick the box.
        /// </summary>
        private bool IsChecked(char str)
        {
            if(str=='-')
                return false;
            return true;
        }
        /// <summary>
        /// PrivilegeInfo must hold at least nine characters, because indexes 0 to 8 are read
        /// without a length check, and a shorter string throws IndexOutOfRangeException. Positions
        /// 0-2 go to the first row, 3-5 to the second and 6-8 to the third, each as read, write,
        /// execute. For example, "rw-r-----" gives the first row read and write, the second row
        /// read only, and the third row nothing.
        /// </summary>
        private void InitList()
        {
            BindPrivelegeInfo info = new BindPrivelegeInfo();
            info.TypeName = "拥有者";
            info.Read = IsChecked(mValueTran.PrivilegeInfo[0]);
            info.Write = IsChecked(mValueTran.PrivilegeInfo[1]);
            info.Excute = IsChecked(mValueTran.PrivilegeInfo[2]);
            info.IsEnabled = !mIsReadOnly;
            this.privilegeList.Add(info);

            info = new BindPrivelegeInfo();
            info.TypeName = "同组";
            info.Read = IsChecked(mValueTran.PrivilegeInfo[3]);
            info.Write = IsChecked(mValueTran.PrivilegeInfo[4]);
            info.Excute = IsChecked(mValueTran.PrivilegeInfo[5]);
            info.IsEnabled = !mIsReadOnly;
            this.privilegeList.Add(info);

            info = new BindPrivelegeInfo();
            info.TypeName = "其他";
            info.Read = IsChecked(mValueTran.PrivilegeInfo[6]);
            info.Write = IsChecked(mValueTran.PrivilegeInfo[7]);
            info.Excute = IsChecked(mValueTran.PrivilegeInfo[8]);
            info.IsEnabled = !mIsReadOnly;
            this.privilegeList.Add(info);

            datagrid.DataContext = privilegeList;
        }

        private void Save()
        {
            StringBuilder sb = new StringBuilder();
            // Rows are visited in the order InitList added them, so each triplet returns to its
            // original slot, and the rows above turn back into "rw-r-----". Any non-'-' character
            // that was read in is written out as r, w or x, and the result is always nine
            // characters long.
            foreach (var info in this.privilegeList) {
                if (info.Read) { sb.Append("r"); } else { sb.Append("-"); }
                if (info.Write) { sb.Append("w"); } else { sb.Append("-"); }
                if (info.Excute) { sb.Append("x"); } else { sb.Append("-"); }
            }
            this.mValueTran.PrivilegeInfo = sb.ToString();
            this.Close();
        }
        private void Cancel()
        {
            this.Close();
        }
        #region 事件操作UI
        private void Click(object sender, RoutedEventArgs e)
        {
            // The Tag chooses the action; unrecognised tags are ignored.
            var mod = (sender as CIRButton).Tag.ToString();
            switch (mod)
            {
                case "ok":
                    Save();
                    break;
                case "cancel":
                    Cancel();
                    break;
            }
        }
        private void ReadChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            // The Tag must equal one row's TypeName exactly; each of the six handlers follows this
            // same lookup and sets or clears only its own flag.
            BindPrivelegeInfo info= this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Read = true;
        }
        private void WriteChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindPrivelegeInfo info = this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Write = true;
        }
        private void ExcuteChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindPrivelegeInfo info = this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Excute = true;
        }
        private void ReadUnChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindPrivelegeInfo info = this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Read = false;
        }
        private void WriteUnChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindPrivelegeInfo info = this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Write = false;
        }
        private void ExcuteUnChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindPrivelegeInfo info = this.privilegeList.Where(t => t.TypeName == chk.Tag.ToString()).SingleOrDefault();
            info.Excute = false;
        }
        
        #endregion
    }
}
