/*
 * Dialog for creating a new flow, timer or module under a chosen project. The item-type combo
 * drives MItemType, which enables the flow combo only for modules and decides which name
 * CreateItemName proposes; changing the project rebinds the flow list and proposes a new name.
 * OnNew, reached from the create button or Alt+A, validates input and calls NewFlow or NewModul.
 * Each of these fills a shared request object, runs its adapter, checks the reply code and only
 * then creates the matching local object from the names and ids the server returned. The window
 * closes only when creation succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using CIRUI;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// NewItemForm.xaml 的交互逻辑
    /// </summary>
    public partial class NewItemForm : Window
    {
        /// <summary>
        /// The constructor casts its argument to int and uses it as the type combo's index, so the
        /// first four members must keep the order in which itemTypeComboBoxBind adds them.
        /// </summary>
        public enum ItemType
        {
            [Description("子流程")]
            NewSubFlow,
            [Description("主流程")]
            NewMainFlow,
            [Description("定时器")]
            NewTimer,
            [Description("模块")]
            NewModul,
            [Description("其他")]
            NewAny,
        }


        private ItemType mItemType = ItemType.NewAny;
        /// <summary>
        /// Setting the type also enables the flow combo for modules and disables it for every other
        /// type, so assign through this property rather than the field.
        /// </summary>
        private ItemType MItemType
        {
            get
            {
                return mItemType;
            }
            set
            {
                mItemType = value;
                mComboBoxFlow.IsEnabled = mItemType == ItemType.NewModul;
            }
        }

        public CData_App MApp
        {
            set
            {
                mComboBoxApp.SelectedItem = value;
            }
        }

        /// <summary>
        /// Selects the flow combo entry whose Tag is this exact flow object (a reference
        /// comparison); if no entry matches, the selection is left unchanged.
        /// </summary>
        public CData_Flow MFlow
        {
            set
            {
                foreach (CIRComboBoxItem item in mComboBoxFlow.Items)
                {
                    if (item.Tag == value)
                    {
                        item.IsSelected = true;
                        return;
                    }
                }
            }
        }

        public NewItemForm(ItemType itemType)
        {
            InitializeComponent();

            //绑定事件
            mButtonNew.Click += new RoutedEventHandler(mButtonNew_Click);
            mButtonCancel.Click += new RoutedEventHandler(mButtonCancel_Click);

            mComboBoxApp.SelectionChanged += new SelectionChangedEventHandler(mComboBoxApp_SelectionChanged);
            mComboBoxFlow.SelectionChanged += new SelectionChangedEventHandler(mComboBoxFlow_SelectionChanged);

            // Alt+A creates, Alt+C and Escape cancel, and Alt+N moves focus to the name box.
            bindNew = CreateKeyCommand(new KeyGesture(Key.A, ModifierKeys.Alt), "new");
            bindNew.Executed += new ExecutedRoutedEventHandler(bindNew_Executed);
            bindCancel = CreateKeyCommand(new KeyGesture(Key.C, ModifierKeys.Alt), "cancel");
            bindCancel.Executed += new ExecutedRoutedEventHandler(bindCancel_Executed);
            bindText = CreateKeyCommand(new KeyGesture(Key.N, ModifierKeys.Alt), "text");
            bindText.Executed += new ExecutedRoutedEventHandler(bindText_Executed);
            bindEsc = CreateKeyCommand(new KeyGesture(Key.Escape), "esc");
            bindEsc.Executed += new ExecutedRoutedEventHandler(bindCancel_Executed);

            CommandBindings.Add(bindNew);
            CommandBindings.Add(bindCancel);
            CommandBindings.Add(bindText);
            CommandBindings.Add(bindEsc);

            //执行事件
            appComboBoxBind();
            itemTypeComboBoxBind();
            cboItemType.SelectedIndex = (int)itemType;

            btnLink.HelpCode = (int)CIRHelpCode.System.TCC_TYPE_DESC;
            btnLink.HelpTitle = CIRHelpCode.System.TCC_TYPE_DESC.GetDescription();
        }

        /// <summary>
        /// Resets the cursor and closes without creating anything.
        /// </summary>
        void OnCancel()
        {
            Cursor = Cursors.Arrow;
            Close();
        }

        /// <summary>
        /// Creates a flow or timer: the typed name, with all spaces removed, is sent to the server
        /// along with the project's controller and ids. The local flow is built from the name and
        /// id in the reply, not the typed ones. It is then marked checked out, flagged as a
        /// sub-flow when that type is chosen, given the trimmed description and a first module
        /// named MainModul. Returns false after showing an error on a missing project, a server
        /// failure or a failed local create.
        /// </summary>
        private bool NewFlow(ETCCType flowtype)
        {
            string appName = mComboBoxApp.Text;
            string flowName = mTextBoxNewItemName.Text.Replace(" ", "");

            CData_App capp = Global.ZalteVex.GetDataObject_App(appName);
            if (capp == null)
            {
                FensaNia.CIRMessageBox.ShowError("未找到工程对象:" + appName);
                return false;
            }

            // The request object is shared, so it is cleared first to drop fields left by an
            // earlier request; the reply is read from mRecvInfo2710 right after Run.
            CIRComm.CommInfo.mSendInfo2710.clear();
            CIRComm.CommInfo.mSendInfo2710.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRComm.CommInfo.mSendInfo2710.svrid = capp.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2710.svrname = capp.CtlNode.Name;
            CIRComm.CommInfo.mSendInfo2710.appid = capp.AppID;
            CIRComm.CommInfo.mSendInfo2710.appname = capp.AppName;
            CIRComm.CommInfo.mSendInfo2710.flowname = flowName;
            CIRComm.CommInfo.mSendInfo2710.flowtype = flowtype;
            CIRComm.CIRAdapters.MAdapter2710.Run();

            //通讯失败
            if (CIRComm.CommInfo.mRecvInfo2710.XYM != ERetCode.success)
            {
                FensaNia.CIRMessageBox.ShowError(" 后台新增失败\r\n原因:" + CIRComm.CommInfo.mRecvInfo2710.retmsg);
                return false;
            }

            //本地操作
            string newFlowName = CIRComm.CommInfo.mRecvInfo2710.newflowname;
            CData_Flow cflow = capp.DataContainer_Flow.CreateForNewFlowname(newFlowName, Global.CurrentUser, flowtype);

            // The server already has the flow at this point, so the message says that only the
            // local side failed.
            if (cflow == null)
            {
                FensaNia.CIRMessageBox.ShowError("后台新增成功，但前台新增失败");
                return false;
            }

            cflow.FlowID = CIRComm.CommInfo.mRecvInfo2710.newflowid;
            cflow.IsCheckOut = true;
            cflow.IsSubFlow = MItemType == ItemType.NewSubFlow;
            cflow.Desc = mTextBoxNewItemDesc.Text.Trim();

            //新流程生成模块
            cflow.DataContainer_Modul.Create("MainModul");

            return true;
        }

        /// <summary>
        /// Creates a module in the selected flow. The space-stripped name must be at most 30 as
        /// measured by Extensions.GetLength, and the flow must be found by project and flow name
        /// and be checked out locally. Each of these failures shows a message and returns false
        /// before anything is sent. Server fields come from the flow's Parent.Parent, and the local
        /// module takes the name the server returns.
        /// </summary>
        private bool NewModul()
        {
            string appName = mComboBoxApp.Text;
            string flowName = mComboBoxFlow.Text;
            string modulName = mTextBoxNewItemName.Text.Replace(" ", "");
            if (Extensions.GetLength(modulName) > 30)
            {
                CIRMessageBox.ShowAlert(string.Format("模块名称长度不能大于{0}字节", 30));
                return false;
            }

            CData_Flow cflow = Global.ZalteVex.GetDataObject_Flow(appName, flowName);
            if (cflow == null)
            {
                CIRMessageBox.ShowError("未找到流程对象:" + flowName);
                return false;
            }
            if (!cflow.IsCheckOut)
            {
                CIRMessageBox.ShowAlert("该流程未签出，不能修改");
                return false;
            }

            CIRComm.CommInfo.mSendInfo2720.clear();
            CIRComm.CommInfo.mSendInfo2720.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRComm.CommInfo.mSendInfo2720.svrid = cflow.Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2720.svrname = cflow.Parent.Parent.CtlNode.Name;
            CIRComm.CommInfo.mSendInfo2720.appid = cflow.Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2720.appname = cflow.Parent.Parent.AppName;
            CIRComm.CommInfo.mSendInfo2720.flowid = cflow.FlowID;
            CIRComm.CommInfo.mSendInfo2720.flowname = cflow.FlowName;
            CIRComm.CommInfo.mSendInfo2720.modulname = modulName;
            CIRComm.CIRAdapters.MAdapter2720.Run();

            if (CIRComm.CommInfo.mRecvInfo2720.XYM != ERetCode.success)
            {
                FensaNia.CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo2720.retmsg);
                return false;
            }

            //本地操作
            string newModulName = CIRComm.CommInfo.mRecvInfo2720.modulname;
            CData_Modul cmodul = cflow.DataContainer_Modul.Create(newModulName);

            if (cmodul == null)
            {
                FensaNia.CIRMessageBox.ShowError("新增模块失败！");
                return false;
            }
            cmodul.Desc = mTextBoxNewItemDesc.Text.Trim();

            return true;
        }

        /// <summary>
        /// Shared by the create button and Alt+A. Validation failures return before the cursor
        /// changes. Once work starts, the wait cursor is shown and reset to the arrow whether or
        /// not creation succeeded, and the window closes only on success.
        /// </summary>
        void OnNew()
        {
            if (!mTextBoxNewItemName.IsValidInput)
            {
                FensaNia.CIRMessageBox.ShowAlert(mTextBoxNewItemName.ErrorMessage);
                return;
            }

            bool bOk = true;
            if (MItemType == ItemType.NewModul)
            {
                if (mComboBoxFlow.SelectedItem == null)
                {
                    FensaNia.CIRMessageBox.ShowAlert("请先选中一个控制器");
                    return;
                }
                Cursor = Cursors.Wait;
                bOk = NewModul();
            }
            else if (MItemType == ItemType.NewTimer)
            {
                Cursor = Cursors.Wait;
                // Timers are created as flows with ETCCType.Timer; main flows and sub-flows both
                // use ETCCType.Flow and are told apart by IsSubFlow.
                bOk = NewFlow(ETCCType.Timer);
            }
            else
            {
                Cursor = Cursors.Wait;
                bOk = NewFlow(ETCCType.Flow);
            }

            if (bOk)
            {
                Close();
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Binds the project list and selects the first entry. This raises SelectionChanged, which
        /// fills the flow list and proposes a name; with no projects, nothing is selected.
        /// </summary>
        void appComboBoxBind()
        {
            mComboBoxApp.Items.Clear();

            List<CData_App> items = Global.ZalteVex.GetAllCData_App();
            mComboBoxApp.ItemsSource = items;
            mComboBoxApp.DisplayMemberPath = "AppName";
            mComboBoxApp.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the flow combo with the selected project's flows, matched on AppName. Each
        /// entry shows FlowName and carries the flow object in Tag, which the MFlow setter compares
        /// against. With no project selected, the list stays empty.
        /// </summary>
        void flowComboBoxBind()
        {
            mComboBoxFlow.Items.Clear();

            var app = mComboBoxApp.SelectedItem as CData_App;
            if (app == null)
            {
                return;
            }
            var items = from CData_Flow c in Global.ZalteVex.GetAllCData_Flow() where c.AppName == app.AppName select c;

            foreach (CData_Flow c in items.ToList())
            {
                CIRComboBoxItem item = new CIRComboBoxItem();
                item.Content = c.FlowName;
                item.Tag = c;
                mComboBoxFlow.Items.Add(item);
            }
        }

        /// <summary>
        /// Adds the four creatable types, keyed by their Description text; NewAny is not offered.
        /// </summary>
        void itemTypeComboBoxBind()
        {
            Dictionary<string, object> items = new Dictionary<string, object>();
            items.Add(ItemType.NewSubFlow.GetDescription(), ItemType.NewSubFlow);
            items.Add(ItemType.NewMainFlow.GetDescription(), ItemType.NewMainFlow);
            items.Add(ItemType.NewTimer.GetDescription(), ItemType.NewTimer);
            items.Add(ItemType.NewModul.GetDescription(), ItemType.NewModul);
            cboItemType.DataBind(items);
        }

        /// <summary>
        /// Proposes a default name and then focuses the description box. For modules, it asks the
        /// selected flow for its next module name. For other types, it joins the project name, an
        /// underscore and the project's next flow name for the current type value, so project A
        /// gives A_ followed by that name. If the needed selection is missing, the name stays
        /// empty.
        /// </summary>
        void CreateItemName()
        {
            mTextBoxNewItemName.Text = string.Empty;

            if (MItemType == ItemType.NewModul)
            {
                CData_Flow cflow = mComboBoxFlow.SelectedCIRItem as CData_Flow;
                if (cflow != null)
                {
                    mTextBoxNewItemName.Text = cflow.DataContainer_Modul.GetNewName();
                }
            }
            else
            {
                CData_App capp = mComboBoxApp.SelectedItem as CData_App;
                if (capp != null)
                {
                    mTextBoxNewItemName.Text = string.Format("{0}_{1}", capp.AppName, capp.DataContainer_Flow.GetNewName((int)mItemType));
                }
            }

            mTextBoxNewItemDesc.Focus();
        }

        #region
        //绑定键值
        CommandBinding bindNew;
        CommandBinding bindCancel;
        CommandBinding bindText;
        CommandBinding bindEsc;

        /// <summary>
        /// Wraps the gesture in a RoutedUICommand owned by this window type, using displayString as
        /// both its text and its name. CanExecute is always set to true, so the shortcut is never
        /// disabled.
        /// </summary>
        private CommandBinding CreateKeyCommand(KeyGesture keys, string displayString)
        {
            CommandBinding binding = new CommandBinding(new RoutedUICommand(displayString, displayString, this.GetType(), new InputGestureCollection() { keys }));
            binding.CanExecute += delegate(object sender, CanExecuteRoutedEventArgs e)
            {
                e.CanExecute = true;
            };
            return binding;
        }
        #endregion

        void bindText_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mTextBoxNewItemName.Focus();
        }

        void bindCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OnCancel();
        }

        void bindNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OnNew();
        }

        void mButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        void mButtonNew_Click(object sender, RoutedEventArgs e)
        {
            OnNew();
        }

        /// <summary>
        /// Updates the type and proposes a name. For modules it then selects the first flow, which
        /// raises mComboBoxFlow_SelectionChanged and proposes a name again from that flow; for
        /// other types it clears the flow selection.
        /// </summary>
        private void cboItemType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MItemType = (ItemType)cboItemType.SelectedCIRItem;

            CreateItemName();
            mComboBoxFlow.SelectedIndex = mItemType == ItemType.NewModul ? 0 : -1;
        }

        void mComboBoxApp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            flowComboBoxBind();
            CreateItemName();
        }

        void mComboBoxFlow_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CreateItemName();
        }
    }
}
