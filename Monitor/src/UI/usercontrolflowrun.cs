/*
 * Lets the user start a control flow. It shows the flow name, a run-mode choice and a grid of
 * project and flow parameters whose run values can be overridden, and choosing Free mode shows the
 * rate panel and locks the grid. On the single-run tab, the start button confirms first. Submit
 * then fills the shared start request from the flow, the mode, the slider and the non-blank
 * overrides, and closes the window. The batch tab hands off to its own view model instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using CIRUI;
using FensaNia;
using CIRResources;
using ZalteVex;
using CIRComm;

namespace Monitor.UI
{
    /// <summary>
    /// 调度项展现类，处理DataGrid中Para显示和赋值
    /// </summary>
    public class CDRunPara
    {
        /// <summary>
        /// Para作用的数据容器名称
        /// </summary>
        public string ContainerName { get; set; }

        /// <summary>
        /// 容器级Para所属工程名称（不同工程的容器可以同名）
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Para名称
        /// </summary>
        public string ParaName { get; set; }

        /// <summary>
        /// Para的数据类型
        /// </summary>
        public string ParaType { get; set; }

        /// <summary>
        /// Para的作用域
        /// </summary>
        public string ParaScope { get; set; }

        /// <summary>
        /// Para的默认值
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Para的运行值（运行前用户可自定义）
        /// </summary>
        [ReadOnly(false)]
        public string CustomValue { get; set; }

        /// <summary>
        /// Para的值
        /// </summary>
        public string PavaValue { get; set; }

        /// <summary>
        /// Para的描述
        /// </summary>
        public string Desc { get; set; }
    }


    /// <summary>
    /// 调度项控件
    /// </summary>
    public partial class UserControlFlowRun : UserControl
    {
        /// <summary>
        /// 待运行控制流对象
        /// </summary>
        private CData_Flow mDataFlow;


        /// <summary>
        /// 当前选中的模式
        /// </summary>
        private EFlowRunMode SelectedMode
        {
            // The setter updates the rate panel and the grid before storing the mode; a value
            // outside the three listed cases only stores the mode and leaves the controls
            // unchanged.
            get
            {
                return mSelectedMode;
            }
            set
            {
                //控制流运行模式为PollingFlow，才能批量运行
                switch (value)
                {
                    case EFlowRunMode.Normal:
                        this.mPanelRate.Visibility = System.Windows.Visibility.Collapsed;
                        this.DGPara.IsEnabled = true;
                        break;
                    case EFlowRunMode.Virual:
                        this.mPanelRate.Visibility = System.Windows.Visibility.Collapsed;
                        this.DGPara.IsEnabled = true;
                        break;
                    case EFlowRunMode.Free: //批量运行，只能轮询控制流
                        this.mPanelRate.Visibility = System.Windows.Visibility.Visible;

                        this.DGPara.IsEnabled = false;
                        break;
                }

                this.mSelectedMode = value;
            }
        }
        private EFlowRunMode mSelectedMode;

        /// <summary>
        /// These rows are bound to DGPara; Submit reads CustomValue from every row, so grid edits
        /// reach the request through this collection.
        /// </summary>
        private ObservableCollection<CDRunPara> mDGData = new ObservableCollection<CDRunPara>();


        public UserControlFlowRun()
        {
            // This constructor only builds the controls, with no flow, mode items or parameter
            // rows loaded.
            InitializeComponent();
        }

        public UserControlFlowRun(CData_Flow flow)
        {
            mDataFlow = flow;
            // InitContext calls InitializeComponent itself, so the named controls exist before the
            // help button is set up below.
            InitContext();

            this.btnHelp1.HelpCode = (int)CIRHelpCode.System.TCC_RUN_MODE;
            this.btnHelp1.Text = CIRHelpCode.System.TCC_RUN_MODE.GetDescription();
            this.btnHelp1.HelpTitle = CIRHelpCode.System.TCC_RUN_MODE.GetDescription();
        }

        //选择运行模式
        private void cboRunMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CIRComboBox comboBox = sender as CIRComboBox;

            CIRComboBoxItem item = comboBox.SelectedItem as CIRComboBoxItem;
            // Each item's Tag holds the EFlowRunMode that RunModeBind put there, so the cast gives
            // back the mode the item stands for.
            this.SelectedMode = (EFlowRunMode)item.Tag;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitContext()
        {
            this.InitializeComponent();

            this.txtFlowName.Text = mDataFlow.FlowName;
            RunModeBind();
            // The handler is attached before SelectedIndex is set, so selecting the first item
            // runs the SelectedMode setter: the mode becomes Normal, the rate panel collapses and
            // the grid is enabled.
            this.cboRunMode.SelectionChanged += new SelectionChangedEventHandler(cboRunMode_SelectionChanged);
            this.cboRunMode.SelectedIndex = 0;
            mDGData.Clear();

            //如果存在系统参数，则绑定系统参数到待运行控制流中
            foreach (CData_Para para in mDataFlow.Parent.Parent.DataContainer_AppPara.List)
            {
                // Project-wide parameters come from the flow's grandparent and are listed before
                // the flow's own; AppName and ContainerName stay unset on these rows.
                var item = new CDRunPara();

                item.ParaScope = ZalteVex.ParaScope.PROJECT.GetDescription();
                item.ParaType = para.TypeDesc;
                item.ParaName = para.ParaName;
                item.PavaValue = para.ParaValue;
                item.DefaultValue = para.ValueShowDesc;
                item.Desc = para.Desc;
                if (para.Type == ZalteVex.ParaType.comm)
                {
                    // A comm parameter starts with a whitespace-only run value, which Submit trims
                    // to nothing, so nothing is sent for it unless the user types a real value.
                    item.CustomValue = "                         ";
                }
                else
                {
                    item.CustomValue = "";
                }
                mDGData.Add(item);
            }

            foreach (CData_Para para in mDataFlow.DataContainer_FlowPara.List)
            {
                //如果是msystime类型的控制流参数，不显示
                if (para.ParaName == "msystime") continue;

                // Flow parameters follow with private scope; msystime was skipped above, so it
                // never appears in the grid and cannot be overridden here.
                var item = new CDRunPara();

                item.ParaName = para.ParaName;
                item.ParaScope = ZalteVex.ParaScope.PRIVATE.GetDescription();
                item.ParaType = para.TypeDesc;
                item.PavaValue = para.ParaValue;
                item.Desc = para.Desc;
                item.DefaultValue = para.ValueShowDesc;

                if (para.Type == ZalteVex.ParaType.comm)
                {
                    item.CustomValue = "                         ";
                }
                else
                {
                    item.CustomValue = "";
                }

                mDGData.Add(item);
            }

            this.DGPara.ItemsSource = mDGData;
        }

        /// <summary>
        /// 绑定调度模式
        /// </summary>
        private void RunModeBind()
        {
            // Clearing first keeps repeated binding from duplicating the three modes, and the add
            // order fixes index 0 as Normal.
            this.cboRunMode.Items.Clear();

            CIRComboBoxItem item1 = new CIRComboBoxItem() { Content = EFlowRunMode.Normal.GetDescription(), Tag = EFlowRunMode.Normal };
            CIRComboBoxItem item2 = new CIRComboBoxItem() { Content = EFlowRunMode.Virual.GetDescription(), Tag = EFlowRunMode.Virual };
            CIRComboBoxItem item3 = new CIRComboBoxItem() { Content = EFlowRunMode.Free.GetDescription(), Tag = EFlowRunMode.Free };
            this.cboRunMode.Items.Add(item1);
            this.cboRunMode.Items.Add(item2);
            this.cboRunMode.Items.Add(item3);

            // For Timer flows the box is disabled, so the mode stays at the Normal item that
            // InitContext selects.
            this.cboRunMode.IsEnabled = mDataFlow.MFlowType != ETCCType.Timer;
        }

        /// <summary>
        /// 调度
        /// </summary>
        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            //单次执行和模拟运行

            if (myTab.SelectedIndex == 0)
            {
                //登录方式为服务，运行没问题
                //登录方式为本地，提示
                if (CIRGlobal.LoginType.Equals(ELoginType.Server))
                {
                    if (CIRMessageBox.ShowConfirm(string.Format("确认启动该控制器吗？")) == MessageBoxResult.Yes)
                    {
                        Submit();
                    }
                }
                else
                {
                    if (CIRMessageBox.ShowConfirm(string.Format("温馨提示：本地登录只能模拟调度.\r若要进行真实调度，请到官网www.brabelix.example下载安装服务端.\r \r确定启动该控制器吗？")) == MessageBoxResult.Yes)
                    {
                        // When confirmed under a non-server login, the download page is opened and
                        // the request is still submitted.
                        System.Diagnostics.Process.Start("http://www.brabelix.example/download");
                        Submit();
                    }
                }
            }
            //批量运行
            else
            {
                // The batch tab uses its own view model's submit; this window is not closed and
                // the shared start request is not filled here.
                this.flowBatchRun.ViewModel.Submit();
            }
        }


        /// <summary>
        /// 执行调度
        /// </summary>
        internal void Submit()
        {
            // The start request is filled here and confirmed with issure; FlowStartCommand sends it
            // (3101) once the window has closed and takes the flow state from the reply.
            CommInfo.mSendInfo3101.svrid = mDataFlow.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3101.appid = mDataFlow.Parent.Parent.AppID;
            CommInfo.mSendInfo3101.flowid = mDataFlow.FlowID;
            CommInfo.mSendInfo3101.runmode = (int)mSelectedMode;
            // The slider value is truncated to an int and sent whatever the mode; 2.7, for
            // example, becomes 2.
            CommInfo.mSendInfo3101.virualrate = (int)this.mSlider.Value;

            // Only values that are not blank after trimming are sent, as name=value, pairs, so
            // parameters that were left empty keep their server-side value. CustomValue must not
            // be null.
            CommInfo.mSendInfo3101.strparas = string.Empty;
            // For example, a row a with " 5 " and a row b with only spaces give a=5, with the
            // trailing comma kept.
            foreach (CDRunPara para in mDGData)
            {
                if (para.CustomValue.Trim().Length > 0)
                {
                    CommInfo.mSendInfo3101.strparas += string.Format("{0}={1},", para.ParaName, para.CustomValue.Trim());
                }
            }
            CommInfo.mSendInfo3101.issure = true;
            // Closing the hosting window ends a dialog such as FlowRunDialogWindow with issure
            // already set.
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void CIRButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Cancel closes the window without filling the request or setting issure here.
            Window.GetWindow(this).Close();
        }
    }
}
