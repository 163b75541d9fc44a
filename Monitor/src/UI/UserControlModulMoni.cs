/*
 * Module statistics window built on MoniWindowBase: a filter bar of project, container type and
 * container name combo boxes sits above a ModulMoniPage grid. Each filter change writes its value
 * into the base class, and choosing a project or a container type rebinds the container list to
 * match. Refresh passes the base's module list to the page and selects the first row, and
 * selecting a row feeds the details panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WPF.MDI;
using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
	/// <summary>
	/// 模块口径监控界面
	/// </summary>
	public class UserControlModulMoni : MoniWindowBase
	{
        /// <summary>
        /// InitLayout creates this page, so InitLayout must run before anything reads it.
        /// </summary>
        private ModulMoniPage mModulMoniPage;
        private StackPanel mStackPanel = null;
        private MonitorComboBox appComboBox;
        private MonitorComboBox tccComboBox;
        private MonitorComboBox flowComboBox;
        /// <summary>
        /// 刷新
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // The cast gives null when mDataList is not a List<CData_Modul>.
            mModulMoniPage.ModulListSource = mDataList as List<CData_Modul>;
            // Selecting row 0 after each refresh keeps the details panel filled whenever rows
            // exist.
            if (mModulMoniPage.dataGrid.Items.Count > 0)
            {
                mModulMoniPage.dataGrid.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 工程名称
        /// </summary>
        public override string AppName
        {
            get
            {
                return base.AppName;
            }
            set
            {
                // The combo box is updated before the base value, so a value set from code also
                // shows in the filter bar.
                appComboBox.CurrentItem = value;
                base.AppName = value;
            }
        }
        /// <summary>
        /// 容器类型
        /// </summary>
        public override ETCCType? TCCType
        {
            get
            {
                return base.TCCType;
            }
            set
            {
                // SelectedValue is matched against the dictionary values, where null stands for
                // the "全部" entry.
                tccComboBox.SelectedValue = value;
                base.TCCType = value;
            }
        }
        /// <summary>
        /// 容器名称
        /// </summary>
        public override string FlowName
        {
            get
            {
                return base.FlowName;
            }
            set
            {
                flowComboBox.CurrentItem = value;
                base.FlowName = value;
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                if (mModulMoniPage.SelectData == null)
                {
                    return null;
                }
                // Returns the module behind the selected statistics row, not the row itself.
                return mModulMoniPage.SelectData.Info;
            }
        }

        /// <summary>
        /// 相应总数点击事件
        /// </summary>
        public override void OnTotalPanelClick()
        {
        }

        private void appComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // FlowComboBoxBind reads the project from the combo box itself, so it can run before
            // base.AppName is stored.
            FlowComboBoxBind();
            base.AppName = appComboBox.CurrentItem;
        }

        private void tccComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The "全部" entry has a null value, so the cast yields null and means no type filter.
            // It is stored first, because FlowComboBoxBind reads the TCCType property.
            base.TCCType = tccComboBox.SelectedValue as ETCCType?;
            FlowComboBoxBind();
        }

        private void flowComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.FlowName = flowComboBox.CurrentItem;
        }

        private void ComboBoxBind()
        {
            // The project list is filled from every CData_App that Global.ZalteVex returns.
            List<CData_App> apps = Global.ZalteVex.GetAllCData_App();
            appComboBox.DataBindWithAll(apps, "AppName");
        }
        private void FlowComboBoxBind()
        {
            // Keeps the flows of the selected project whose MFlowType equals TCCType, or flows of
            // every type when TCCType is null. For example, with TCCType Timer and project A, only
            // A's Timer flows remain.
            List<CData_Flow> flows = Global.ZalteVex.GetAllCData_Flow().Where(c=>TCCType == null ||(c.MFlowType == TCCType)).Where(c => c.AppName == appComboBox.CurrentItem).ToList();
            flowComboBox.DataBindWithAll(flows, "FlowName");
        }
        private void InitLayout()
        {
            mStackPanel = new StackPanel()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 4),
            };
            // FilterArea receives the right-aligned horizontal panel; labels and combo boxes are
            // appended to it in display order.
            FilterArea = new UserControl() { Content = mStackPanel };
            CIRUI.CIRTextBlock textBlock = new CIRUI.CIRTextBlock
            {
                Text = "工程名称:",
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(textBlock);
            appComboBox = new MonitorComboBox
            {
                Margin = new Thickness(4, 0, 12, 0),
                IsReadOnly = true,
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(appComboBox);
            CIRUI.CIRTextBlock tccTextBlock1 = new CIRUI.CIRTextBlock
            {
                Text = "容器类型:",
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(tccTextBlock1);
            tccComboBox = new MonitorComboBox()
            {
                Margin = new Thickness(4, 0, 12, 0),
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(tccComboBox);
            // The keys are the displayed texts and must be distinct, because Dictionary.Add throws
            // on a duplicate key; the Timer and Flow descriptions must therefore differ from each
            // other and from "全部".
            var tccdict = new Dictionary<string, object>();
            tccdict.Add("全部",null);
            tccdict.Add(FensaNia.Extensions.GetDescription(ETCCType.Timer),ETCCType.Timer);
            tccdict.Add(FensaNia.Extensions.GetDescription(ETCCType.Flow),ETCCType.Flow);
            // Each item is a KeyValuePair, so Key is what is shown and Value becomes
            // SelectedValue.
            tccComboBox.DisplayMemberPath = "Key";
            tccComboBox.SelectedValuePath = "Value";
            tccComboBox.ItemsSource = tccdict;
            // The first entry is selected before the handler is attached on the next line, so this
            // initial selection does not run it.
            tccComboBox.SelectedIndex = 0;
            tccComboBox.SelectionChanged += tccComboBox_SelectionChanged;

            CIRUI.CIRTextBlock textBlock2 = new CIRUI.CIRTextBlock
            {
                Text = "容器名称:",
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(textBlock2);
            flowComboBox = new MonitorComboBox
            {
                Margin = new Thickness(4, 0, 0, 0),
                IsReadOnly = true,
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(flowComboBox);
            mModulMoniPage = new ModulMoniPage();
            // The page fills MainArea; FilterArea and MainArea are the two regions this method
            // supplies to the base window.
            MainArea = mModulMoniPage;
        }

        private Grid mContentGrid = new Grid();

        /// <summary>
        /// 初始化ModulMoni实例
        /// </summary>
        public UserControlModulMoni()
            : base(EMoniWindowsType.MoniModul,Global.ZalteVex,"模块口径统计")
        {
            // InitLayout creates the combo boxes and the page that the next calls use.
            // ComboBoxBind fills the project list, and Refresh loads the grid, before the project,
            // flow and grid handlers below are attached.
            InitLayout();
            ComboBoxBind();
            Refresh();
            appComboBox.SelectionChanged += appComboBox_SelectionChanged;
            flowComboBox.SelectionChanged += flowComboBox_SelectionChanged;
            tccComboBox.SelectionChanged += tccComboBox_SelectionChanged;
            mModulMoniPage.dataGrid.SelectionChanged += DataGrid_SelectionChanged;
            this.Loaded += UserControlModulMoni_Loaded;
        }
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The details panel binds to the selected statistics row, or to null when nothing is
            // selected.
            this.TotalDetailsPanel.DataContext = mModulMoniPage.SelectData;
            // SelectedIndex is -1 when nothing is selected, which hides the panel.
            IsShowDetailsPanel = mModulMoniPage.dataGrid.SelectedIndex > -1;
        }
        void UserControlModulMoni_Loaded(object sender, RoutedEventArgs e)
        {
            // Repeats the first-row selection once the control has loaded, for rows filled before
            // it was shown.
            if (mModulMoniPage.dataGrid.Items.Count > 0)
            {
                mModulMoniPage.dataGrid.SelectedIndex = 0;
            }
        }
    }
}
