/*
 * Hosts the job customization dialog: a tree control for checking jobs in a flow, and a preview
 * control listing the checked jobs. The constructor builds both controls through InitLayout, so
 * MTreeFlow can reach the tree only after construction is done. Each CheckChanged from the tree
 * hands the tree to the preview, which rebuilds its list. Confirm copies the preview's job list
 * into JobList before closing, and Cancel leaves JobList null.
 */
namespace Monitor.UI
{
    using ZalteVex;
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>
    /// 流程导入/导出定制对话框
    /// </summary>
    public partial class FlowCustomDialogWindow 
    {

        /// <summary>
        /// 设置树形对象
        /// </summary>
        public CData_Flow MTreeFlow
        {
            set
            {
                // The tree control is created in InitLayout during construction, so this check
                // fails only if the setter runs before that.
                if (mFlowCustomTreeUserControl != null)
                {
                    mFlowCustomTreeUserControl.MFlow = value;
                    // Subscribing before SetDefault lets any check change raised by SetDefault
                    // already reach the preview.
                    mFlowCustomTreeUserControl.MFlowCustomTree.CheckChanged += MFlowCustomTree_CheckChanged;
                    mFlowCustomTreeUserControl.MFlowCustomTree.SetDefault();
                }
            }
        }

        private FlowCustomTreeUserControl mFlowCustomTreeUserControl;

        private FlowCustomPreviewUserControl mFlowCustomPreviewUserControl;

        private void MFlowCustomTree_CheckChanged(object sender, System.EventArgs e)
        {
            // Passing the tree again makes the preview rebuild its rows from the current check
            // states.
            mFlowCustomPreviewUserControl.MTree = mFlowCustomTreeUserControl.MFlowCustomTree;
        }

        /// <summary>
        /// 最终定制的作业数据
        /// </summary>
        public List<CData_Job> JobList
        {
            get { return mJobList; }
            set { mJobList = null; }
        }

        private List<CData_Job> mJobList;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FlowCustomDialogWindow()
        {
            InitializeComponent();
            this.Owner = Global.MainForm;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            //UI设置
            this.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F0F0F0"));
            this.FontFamily = new System.Windows.Media.FontFamily("微软雅黑");
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.SetValue(System.Windows.Media.RenderOptions.BitmapScalingModeProperty, System.Windows.Media.BitmapScalingMode.NearestNeighbor);
            this.SetValue(System.Windows.Media.TextOptions.TextFormattingModeProperty, System.Windows.Media.TextFormattingMode.Display);
            this.SetValue(System.Windows.Media.TextOptions.TextRenderingModeProperty, System.Windows.Media.TextRenderingMode.ClearType);
            InitLayout();
        }

        /// <summary>
        /// 初始化布局
        /// </summary>
        private void InitLayout()
        {
            //作业选择树结构布局
            mFlowCustomTreeUserControl = new FlowCustomTreeUserControl();
            mBorderTree.Child = mFlowCustomTreeUserControl;

            //作业选择预览布局
            mFlowCustomPreviewUserControl = new FlowCustomPreviewUserControl();
            mBorderPreview.Child = mFlowCustomPreviewUserControl;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Null tells the caller the dialog was cancelled. Confirm instead gives a new list,
            // which is empty when no rows are left.
            mJobList = null;
            this.Close();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void btnComfirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reads the rows the preview grid shows at this moment, in grid order.
            mJobList = mFlowCustomPreviewUserControl.JobList;
            this.Close();
        }
    }
}
