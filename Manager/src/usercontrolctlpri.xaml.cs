/*
 * Edits, per flow, which TCC and job control privileges a user group is forbidden, using a device
 * tree and two generated checkbox panels. InitData fetches the group's control privilege records
 * from the server with transaction 8058 and fills the boxes for the selected flow. Switching flows
 * or hiding the control writes the boxes back into the in-memory records through SaveForm. Submit
 * then sends all of the group's records with transaction 8059. A checked box means the privilege
 * is in the flow's forbidden list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRComm;

namespace Manager {
    public partial class UserControlCtlPri : UserControl {
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register( "GroupName", typeof( string ), typeof( UserControlCtlPri ), new PropertyMetadata( "" ) );

        /// <summary>
        /// Group whose control privilege records are edited. InitData sets it, and it is null
        /// before that or when the name is not found.
        /// </summary>
        private CData_Group group;
        /// <summary>
        /// Flow whose privileges the checkboxes show. LoadForm skips reloading the same flow, and
        /// the tree handler saves back under this name.
        /// </summary>
        private string lastTccName;
        private DevTccTree mDevTccTree;

        public UserControlCtlPri() {
            InitializeComponent();
            InitForm();
            cbAllJob.Click += CbAllJob_Click;
            cbAllTcc.Click += CbAllTcc_Click;
            this.IsVisibleChanged += UserControlCtlPri_IsVisibleChanged;
        }

        private void UserControlCtlPri_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only hiding matters here: the box state for the currently selected flow is written
            // into the group's records so a later Submit includes it.
            if(this.IsVisible == false){
                if (mDevTccTree.MTree.SelectedCIRItem == null) {
                    return;
                }

                var flow = (mDevTccTree.MTree.SelectedCIRItem as CIRTreeViewItem).Tag as CData_Flow;
                if (flow == null) {
                    return;
                }
                SaveForm(flow.FlowName);
            }
           
        }

        public string GroupName {
            get { return (string)GetValue( GroupNameProperty ); }
            // Values applied through a binding or SetValue skip this CLR setter, so only direct
            // assignment reloads data. InitData, and its server request, runs only when no group
            // is loaded or the name differs from the loaded group.
            set {
                SetValue( GroupNameProperty, value );
                if (group == null || group.GroupName != value) {
                    InitData();
                }
            }
        }
        public bool IsReadOnly {
            // True disables and half-dims both "all" boxes and every generated privilege box;
            // false re-enables them at full opacity.
            set {
                cbAllTcc.IsEnabled = !value;
                cbAllTcc.Opacity = value ? 0.5 : 1;

                cbAllJob.IsEnabled = !value;
                cbAllJob.Opacity = value ? 0.5 : 1;

                foreach (var o in tccPriBox.Children) {
                    var cb = o as CIRCheckBox;
                    if (cb != null) {
                        cb.IsEnabled = !value;
                        cb.Opacity = value ? 0.5 : 1;
                    }
                }

                foreach (var o in jobPriBox.Children) {
                    var cb = o as CIRCheckBox;
                    if (cb != null) {
                        cb.IsEnabled = !value;
                        cb.Opacity = value ? 0.5 : 1;
                    }
                }
            }
        }

        #region Events
        private void CbAllTcc_Click( object sender, RoutedEventArgs e ) {
            HandleCheckBoxClick( sender );
        }

        private void CbAllJob_Click( object sender, RoutedEventArgs e ) {
            HandleCheckBoxClick( sender );
        }

        private void TccCb_Click( object sender, RoutedEventArgs e ) {
            HandleCheckBoxClick( sender );
        }

        private void JobCb_Click( object sender, RoutedEventArgs e ) {
            HandleCheckBoxClick( sender );
        }

        /// <summary>
        /// The box's Name decides the action. The two "all" boxes copy their state to every box in
        /// their panel. Generated boxes, which InitForm names with a cbTcc_ or cbJob_ prefix,
        /// recompute their panel's "all" box.
        /// </summary>
        private void HandleCheckBoxClick( object sender ) {
            var cb = sender as CIRCheckBox;
            if (cb == null) {
                return;
            }

            if (cb.Name == "cbAllTcc") { // 全选或反选Tcc CheckBox
                foreach (var o in tccPriBox.Children) {
                    var c = o as CIRCheckBox;
                    if (c != null) {
                        c.IsChecked = cb.IsChecked;
                    }
                }
            }
            else if (cb.Name == "cbAllJob") { // 全选或反选Job CheckBox
                foreach (var o in jobPriBox.Children) {
                    var c = o as CIRCheckBox;
                    if (c != null) {
                        c.IsChecked = cb.IsChecked;
                    }
                }
            }
            else if (cb.Name.StartsWith( "cbTcc_" )) {
                int all = 0;
                int count = 0;
                foreach (var o in tccPriBox.Children) {
                    var c = o as CIRCheckBox;
                    if (c != null) {
                        all++;
                        if (c.IsChecked == true) {
                            count++;
                        }
                    }
                }

                // The "all" box is set when no box or every box is checked, and cleared otherwise.
                // For example, with 5 boxes and 2 checked, count is 2 and all is 5, so it becomes
                // false.
                cbAllTcc.IsChecked = count == 0 || count == all;
            }
            else if (cb.Name.StartsWith( "cbJob_" )) {
                int all = 0;
                int count = 0;
                foreach (var o in jobPriBox.Children) {
                    var c = o as CIRCheckBox;
                    if (c != null) {
                        all++;
                        if (c.IsChecked == true) {
                            count++;
                        }
                    }
                }

                cbAllJob.IsChecked = count == 0 || count == all;
            }
        }
        #endregion
        #region Init Form
        /// <summary>
        /// Builds the tree and hooks its selection handler, then creates one checkbox for each
        /// privilege in each dictionary, in dictionary order.
        /// </summary>
        private void InitForm() {
            mDevTccTree = new DevTccTree();
            mDevTccTree.LoadTree(true);
            devTreeBox.Child = mDevTccTree;
            mDevTccTree.MTree.SelectedItemChanged += MTree_SelectedItemChanged;

            // 载入Tcc控制权限
            foreach (ETccPrivilege p in ZalteVex_ControlPriDict.TccPriDict.Values) {
                // Name carries the prefix that HandleCheckBoxClick routes on, and Tag holds the
                // enum value that LoadForm and SaveForm cast back.
                var cb = new CIRCheckBox() {
                    Name = string.Format( "cbTcc_{0}", p.ToString() ),
                    IsChecked = false,
                    Tag = p,
                    Content = string.Format( "{0}", p.GetDescription() ),
                    Margin = new Thickness( 0, 0, 10, 10 )
                };

                cb.Click += TccCb_Click;

                tccPriBox.Children.Add( cb );
            }

            // 载入Job控制权限
            foreach (EJobPrivilege p in ZalteVex_ControlPriDict.JobPriDict.Values) {
                var cb = new CIRCheckBox() {
                    Name = string.Format( "cbJob_{0}", p.ToString() ),
                    IsChecked = false,
                    Tag = p,
                    Content = string.Format( "{0}", p.GetDescription() ),
                    Margin = new Thickness( 0, 0, 10, 10 )
                };

                cb.Click += JobCb_Click;


                jobPriBox.Children.Add( cb );
            }
        }
        #endregion
        /// <summary>
        /// The request fields are reset and filled before the adapter runs, and the reply code is
        /// checked before its xml is parsed.
        /// </summary>
        public void InitData() {
            // 载入组
            CommInfo.mRecvInfo8058.clear();
            CommInfo.mSendInfo8058.groupname = GroupName;
            CIRAdapters.MAdapter8058.Run();
            // A non-zero XYM marks a failed transaction: it throws a CIRException and leaves group
            // as it was.
            if (CommInfo.mRecvInfo8058.XYM != 0) {
                throw new CIRException( "交易报文错，请联系管理员" );
            }

            // The group is looked up in the global container. If the name is unknown, group
            // becomes null and the boxes are left as they were.
            group = Global.ZalteVex.CDataContainer_Group.GetByName( GroupName );
            if (group == null) {
                return;
            }
            group.CDataContainer_ControlPri.LoadControlPris( CommInfo.mRecvInfo8058.xml );
            // Clearing lastTccName forces LoadForm to refill the boxes even when the same flow
            // stays selected, since the records were just reloaded.
            lastTccName = null;

            if (mDevTccTree.MTree.SelectedCIRItem == null) {
                return;
            }

            var flow = (mDevTccTree.MTree.SelectedCIRItem as CIRTreeViewItem).Tag as CData_Flow;
            if (flow == null) {
                return;
            }

            LoadForm( flow.FlowName );
        }

        /// <summary>
        /// Sends the loaded group's whole control privilege container, so InitData must have set
        /// group first. A non-zero XYM throws rather than returning.
        /// </summary>
        public void Submit()
        {
            CommInfo.mRecvInfo8059.clear();
            CommInfo.mSendInfo8059.groupname = GroupName;
            CommInfo.mSendInfo8059.xml = group.CDataContainer_ControlPri.ToXml();
            CIRAdapters.MAdapter8059.Run();

            if (CommInfo.mRecvInfo8059.XYM != 0) {
                throw new CIRException( "交易报文错，请联系管理员" );
            }
        }

        #region Load Form
        /// <summary>
        /// A box is checked when its Tag enum is in the flow's matching forbidden list. When the
        /// flow has no record, every box is cleared.
        /// </summary>
        private void LoadForm( string flowName ) {
            if (flowName == lastTccName) {
                return;
            }

            lastTccName = flowName;

            ZalteVex_ControlPri pri = group.CDataContainer_ControlPri.Find( flowName );
            foreach (var o in tccPriBox.Children) {
                var cb = o as CIRCheckBox;
                if (cb != null) {
                    if (pri == null) {
                        cb.IsChecked = false;
                    }
                    else {
                        cb.IsChecked = pri.forbidden_tccpri.Exists( c => c == (ETccPrivilege)cb.Tag );
                    }
                }
            }

            foreach (var o in jobPriBox.Children) {
                var cb = o as CIRCheckBox;
                if (cb != null) {
                    if (pri == null) {
                        cb.IsChecked = false;
                    }
                    else {
                        cb.IsChecked = pri.forbidden_jobpri.Exists( c => c == (EJobPrivilege)cb.Tag );
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Rebuilds the flow's record from the boxes. An existing record has both forbidden lists
        /// emptied first so unchecked boxes drop out; a missing record is created with NewTccPri.
        /// </summary>
        private void SaveForm( string flowName ) {

            ZalteVex_ControlPri pri = group.CDataContainer_ControlPri.Find( flowName );
            if (pri == null) {
                pri = group.CDataContainer_ControlPri.NewTccPri( flowName );
            }
            else {
                pri.forbidden_tccpri.Clear();
                pri.forbidden_jobpri.Clear();
            }


            foreach (var o in tccPriBox.Children) {
                var cb = o as CIRCheckBox;
                if (cb != null) {
                    if (cb.IsChecked == true) {
                        pri.forbidden_tccpri.Add( (ETccPrivilege)cb.Tag );
                    }
                }
            }

            foreach (var o in jobPriBox.Children) {
                var cb = o as CIRCheckBox;
                if (cb != null) {
                    if (cb.IsChecked == true) {
                        pri.forbidden_jobpri.Add( (EJobPrivilege)cb.Tag );
                    }
                }
            }
        }
        private void MTree_SelectedItemChanged( object sender, RoutedPropertyChangedEventArgs<object> e ) {
            if (mDevTccTree.MTree.SelectedCIRItem == null) {
                return;
            }

            var flow = (mDevTccTree.MTree.SelectedCIRItem as CIRTreeViewItem).Tag as CData_Flow;
            if (flow == null) {
                return;
            }

            // The previous flow is saved before LoadForm overwrites the boxes, or its edits would
            // be lost. Nothing is saved when no flow has been shown since the last InitData.
            if (!string.IsNullOrEmpty( lastTccName )) {
                SaveForm( lastTccName );
            }
            LoadForm( flow.FlowName );
        }
    }
}
