/*
 * Monitor-title statistics window: a filter bar of project, container type and container name
 * combo boxes sits above a MoniTitleMoniPage. Filter changes are stored in MoniWindowBase, and
 * choosing a project or a type rebinds the container list. Refresh does nothing until the control
 * has loaded. The Loaded handler clears MBtnAutoMoni.IsSelect and then runs the first refresh,
 * which hands the base's job list to the page.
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
using CIRUI;
using CIRResources;
using Monitor.Model;
using CIRComm;
using System.Windows.Threading;

namespace Monitor.UI
{
	/// <summary>
	/// 标签口径统计监控界面
	/// </summary>
	public class UserControlMoniTitleMoni : MoniWindowBase
	{
        private MoniTitleMoniPage mMoniTitleMoniPage;
        private StackPanel mStackPanel = null;
        private MonitorComboBox appComboBox;
        private MonitorComboBox tccComboBox;
        private MonitorComboBox flowComboBox;
        /// <summary>
        /// 刷新
        /// </summary>
        public override void Refresh()
        {
            // Before Loaded, both base.Refresh and the page update are skipped; the Loaded handler
            // performs the first refresh.
            if (!IsLoaded)return;
            base.Refresh();
            // Setting JobListSource rebuilds the page's grid; the cast yields null if mDataList
            // holds another type.
            mMoniTitleMoniPage.JobListSource = mDataList as List<CData_Job>;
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
                // Unlike the module window, this returns the whole statistics row with its counts.
                return mMoniTitleMoniPage.SelectData;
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
            // FlowComboBoxBind reads the project from the combo box, so it already sees the new
            // project before base.AppName is set.
            FlowComboBoxBind();
            base.AppName = appComboBox.CurrentItem;
        }

        private void tccComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The type is stored before the rebind, so FlowComboBoxBind filters by the new type.
            base.TCCType = tccComboBox.SelectedValue as ETCCType?;
            FlowComboBoxBind();
        }

        private void flowComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the flow name is stored here; the project and type filters are left unchanged.
            base.FlowName = flowComboBox.CurrentItem;
        }

        private void ComboBoxBind()
        {
            List<CData_App> apps = Global.ZalteVex.GetAllCData_App();
            // Each CData_App from Global.ZalteVex becomes an entry, shown by its AppName.
            appComboBox.DataBindWithAll(apps, "AppName");
        }
        private void FlowComboBoxBind()
        {
            // A null TCCType, from the "全部" entry, keeps flows of every type; otherwise only the
            // selected project's flows of that type are listed.
            List<CData_Flow> flows = Global.ZalteVex.GetAllCData_Flow().Where(c=>TCCType == null ||(c.MFlowType == TCCType)).Where(c => c.AppName == appComboBox.CurrentItem).ToList();
            flowComboBox.DataBindWithAll(flows, "FlowName");
        }
        private void InitLayout()
        {
            mStackPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
            };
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
            // The display texts are dictionary keys, so they must be distinct or Dictionary.Add
            // throws; null is the value of the "全部" entry.
            var tccdict = new Dictionary<string, object>();
            tccdict.Add("全部",null);
            tccdict.Add(FensaNia.Extensions.GetDescription(ETCCType.Timer),ETCCType.Timer);
            tccdict.Add(FensaNia.Extensions.GetDescription(ETCCType.Flow),ETCCType.Flow);
            tccComboBox.DisplayMemberPath = "Key";
            // Items are KeyValuePairs: Key is shown, and Value becomes SelectedValue and is cast
            // back to ETCCType in the handler.
            tccComboBox.SelectedValuePath = "Value";
            tccComboBox.ItemsSource = tccdict;
            // The first entry is selected before the handler is attached on the next line, so the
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
                Margin = new Thickness(4, 0, 4, 0),
                FontFamily = new FontFamily("微软雅黑"),
            };
            mStackPanel.Children.Add(flowComboBox);
            mMoniTitleMoniPage = new MoniTitleMoniPage();
            // The page fills MainArea, and the panel built above fills FilterArea.
            MainArea = mMoniTitleMoniPage;
        }

        private Grid mContentGrid = new Grid();

        /// <summary>
        /// 初始化MoniTitleMoni实例
        /// </summary>
        public UserControlMoniTitleMoni()
            : base(EMoniWindowsType.MoniTitle,Global.ZalteVex,"标签口径统计")
        {
            // InitLayout comes first because the handlers and ComboBoxBind use the combo boxes it
            // creates. There is no Refresh here, because Refresh returns early until the control
            // has loaded.
            InitLayout();
            appComboBox.SelectionChanged += appComboBox_SelectionChanged;
            flowComboBox.SelectionChanged += flowComboBox_SelectionChanged;
            ComboBoxBind();
            this.Loaded += UserControlMoniTitleMoni_Loaded;
        }
        void UserControlMoniTitleMoni_Loaded(object sender, RoutedEventArgs e)
        {
            // MBtnAutoMoni.IsSelect is cleared before the first refresh runs.
            this.MBtnAutoMoni.IsSelect = false;
            // IsLoaded is true by now, so this call passes the guard in Refresh and fills the
            // grid.
            Refresh();
        }
    }
}
