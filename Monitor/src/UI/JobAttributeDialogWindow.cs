/*
 * Shows a fixed-size dialog for one job, with three tabs whose user controls each receive that
 * job, and a close button beneath them. The constructor stores the job, asks the global refresher
 * for an asynchronous run-info refresher and starts it when one is returned, then builds the
 * layout. A small view model copies the job name.
 */
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;
using CIRResources;
using FensaNia;

namespace Monitor.UI
{
    public class JobAttributeDialogWindow : CIRWindowBase
    {
        private CIRTabControlTop mTabControl;
        private CIRTabItemTop mBaseAttributeTabItem;
        private CIRTabItemTop mControlMethodTabItem;
        private CIRTabItemTop mRuningStatusTabItem;
        private ZalteVex.CData_Job mJob;

        /// <summary>
        /// Must run after mJob is set, because each tab's content is constructed from it. Row 0
        /// takes all remaining height for the tabs, and row 1 is a fixed 60-pixel strip for the
        /// button.
        /// </summary>
        private void InitContext()
        {
            Grid mGrid = new Grid();
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1d, GridUnitType.Star) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(60) });
            this.mTabControl = new CIRTabControlTop();
            this.mTabControl.Margin = new Thickness(0, 10, 0, 0);
            mGrid.Children.Add(this.mTabControl);
            this.mBaseAttributeTabItem = new CIRTabItemTop();
            this.mBaseAttributeTabItem.Header = "基本属性";
            this.mTabControl.Items.Add(this.mBaseAttributeTabItem);
            this.mControlMethodTabItem = new CIRTabItemTop();
            this.mControlMethodTabItem.Header = "控制策略";
            this.mTabControl.Items.Add(this.mControlMethodTabItem);
            this.mRuningStatusTabItem = new CIRTabItemTop();
            this.mRuningStatusTabItem.Header = "运行情况";
            this.mTabControl.Items.Add(this.mRuningStatusTabItem);

            mBaseAttributeTabItem.Content = new UserControlBaseAttribute(mJob);
            // The job's flow type is read from the ancestor four Parent steps up. Only Timer flows
            // get the timer-specific control-method view; every other type gets the general one.
            if (mJob.Parent.Parent.Parent.Parent.MFlowType == ETCCType.Timer)
            {
                mControlMethodTabItem.Content = new UserControlControlMethodForTimer(mJob);
            }
            else
            {
                mControlMethodTabItem.Content = new UserControlControlMethod(mJob);
            }
            mRuningStatusTabItem.Content = new UserControlRunningStatus(mJob);

            CIRUI.CIRButton btn = new CIRButton();
            btn.Text = "关闭";
            btn.HorizontalAlignment = HorizontalAlignment.Right;
            btn.Margin = new Thickness(0, 0, 70, 0);
            btn.SetValue(Grid.RowProperty, 1);
            btn.Click += new RoutedEventHandler(Btn_Click);
            mGrid.Children.Add(btn);

            this.Content = mGrid;
        }

        void Btn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public JobAttributeDialogWindow(ZalteVex.CData_Job _CDataJob)
            : base("作业属性窗口")
        {
            mJob = _CDataJob;
            // When the result is null, no refresher is started and the dialog still opens.
            ZalteVexRefresherJob refresher = Global.Refresher.AsyncJobRunInfo(mJob);
            if (refresher != null)
            {
                refresher.TryToSetAsyncJob();
            }
            this.DataContext = _CDataJob;
            this.Height = 440;
            this.Width = 720;
            // Called last so that mJob and the window size are already in place when the tabs are
            // built.
            InitContext();
        }
    }

    public class JobAttributeDialogWindowViewModel
    {
        public string Name { get; set; }
        public JobAttributeDialogWindowViewModel(ZalteVex.CData_Job job)
        {
            this.Name = job.Name;
        }
    }
}
