/*
 * Builds a panel that creates a new job from chosen predecessor jobs. It fills a tree of
 * checked-out resources as app, flow, module and job nodes, and each node's Tag holds its data
 * object. The first button turns the checked job nodes into tree-list nodes and builds a
 * SmartNewJob; its presets fill a combo box, and its Reports log is mirrored into a text box. The
 * second button creates a job of the selected type from the chosen preset, shows the affected
 * module relations and rebuilds the tree. A tool button switches node titles between descriptions
 * and plain names.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using CIRUI;
using ZalteVex;
using CIRResources.SImageManager;
using CIRResources;
using FensaNia;


namespace Designer.UI.DialogWindow.SmartJob {
    /// <summary>
    /// UserControlSmartJob.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlSmartJob : UserControl {
        private SmartNewJob smartNewJob;

        /// <summary>
        /// The tree is filled before the searcher is attached to it, and the first job type is
        /// selected by default.
        /// </summary>
        public UserControlSmartJob() {
            InitializeComponent();
            loadJobTree();
            jobSearcher.TreeView = jobTree;
            cboJobType.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the whole tree from Global.ZalteVex, so earlier checks and expansion states are
        /// lost. Titles prefer the description field when it is non-empty; for example, an app with
        /// an empty AppBZ shows its AppName.
        /// </summary>
        void loadJobTree() {
            jobTree.Items.Clear();
            CIRTreeViewItem oCurrentWordAreaItem = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeCIR).Source,
                "当前签出作业资源",
                false);
            jobTree.Items.Add(oCurrentWordAreaItem);
            oCurrentWordAreaItem.IsExpanded = true;

            foreach (CData_App oCDataApp in Global.ZalteVex.GetAllCData_App()) {
                CIRTreeViewItem oCAppItem = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeApp).Source,
                    string.IsNullOrEmpty(oCDataApp.AppBZ) ? oCDataApp.AppName : oCDataApp.AppBZ,
                    false);
                oCAppItem.Tag = oCDataApp;
                oCAppItem.IsExpanded = true;

                // Only flows of type Flow that are checked out are listed; the inner IsCheckOut
                // test repeats this filter.
                List<CData_Flow> oCFlows = oCDataApp.DataContainer_Flow.List.FindAll(c => c.MFlowType == ETCCType.Flow&&c.IsCheckOut);
                if (oCFlows != null) {
                    oCurrentWordAreaItem.Items.Add(oCAppItem);
                    foreach (CData_Flow oCDataFlow in oCFlows) {
                        if (oCDataFlow.IsCheckOut) {
                            CIRTreeViewItem oCFlowItem = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeFlow).Source,
                                string.IsNullOrEmpty(oCDataFlow.Desc) ? oCDataFlow.FlowName : oCDataFlow.Desc,
                                false);
                            oCAppItem.Items.Add(oCFlowItem);
                            oCFlowItem.Tag = oCDataFlow;
                            oCFlowItem.IsExpanded = true;
                            foreach (CData_Modul oCDataModul in oCDataFlow.DataContainer_Modul.List) {
                                CIRTreeViewItem oCDataModulItem = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeModule).Source,
                                    string.IsNullOrEmpty(oCDataModul.Desc) ? oCDataModul.ModulName : oCDataModul.Desc,
                                    false);
                                oCFlowItem.Items.Add(oCDataModulItem);
                                oCDataModulItem.Tag = oCDataModul;
                                oCDataModulItem.IsExpanded = true;
                                List<CData_Job> jobs = oCDataModul.DataContainer_Job.JobNodes();
                                if (jobs != null) {
                                    foreach (CData_Job job in jobs) {
                                        // Jobs of type "end" are left out. Job items are the only
                                        // items built with true as the third argument, and they
                                        // are the items the first button reads back from the
                                        // checked list.
                                        if (!job.TypeName.Equals("end")) {
                                            CIRTreeViewItem oCDataF2Item = new CIRTreeViewItem(SDataContainerJobType.MCDataContainer_JobType.GetByName(job.TypeName).TreeICONSource,
                                                string.IsNullOrEmpty(job.Desc) ? job.Name : job.Desc,
                                                true);
                                            oCDataModulItem.Items.Add(oCDataF2Item);
                                            oCDataF2Item.Tag = job;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The combo is cleared before the checks, so a missing SmartNewJob or an empty preset list
        /// leaves it empty. Otherwise the first preset is selected.
        /// </summary>
        void loadPresetCombo() {
            cboPresets.Items.Clear();

            if (null == smartNewJob) {
                return;
            }

            List<SmartPresetModul> presets = smartNewJob.SmartPresets;
            if (null == presets || presets.Count == 0) {
                return;
            }

            foreach (SmartPresetModul preset in presets) {
                CIRComboBoxItem _item = new CIRComboBoxItem();
                _item.Content = preset.Description;
                _item.Tag = preset;

                cboPresets.Items.Add(_item);
            }

            cboPresets.SelectedIndex = 0;

        }

        /// <summary>
        /// Each checked item whose Tag is a CData_Job is mapped to its node in its parent
        /// container. Items of other kinds are ignored.
        /// </summary>
        private void CIRButton_Click(object sender, RoutedEventArgs e) {
            if (null == jobTree.CheckedItemList || jobTree.CheckedItemList.Count == 0) {
                CIRMessageBox.ShowAlert("请先选择前置依赖作业！");
                return;
            }

            List<CTreeListNode<CData_Job>> jobs = new List<CTreeListNode<CData_Job>>();
            foreach (CIRTreeViewItem item in jobTree.CheckedItemList) {
                CData_Job job = item.Tag as CData_Job;
                if (null != job) {
                    CTreeListNode<CData_Job> node = job.Parent.FindNodeByJob(job);
                    jobs.Add(node);
                }
            }

            // A new SmartNewJob replaces any earlier one on each click. The change handler is
            // attached only when presets were produced, and the combo is reloaded only in that
            // case too.
            smartNewJob = new SmartNewJob(Global.ZalteVex, jobs);
            if (smartNewJob.SmartPresets == null || smartNewJob.SmartPresets.Count == 0) {
                CIRMessageBox.ShowAlert("创建目标模块预案失败，请重新选择前置依赖作业！");
                return;
            } else {
                smartNewJob.PropertyChanged += new PropertyChangedEventHandler(SmartNewJob_PropertyChanged);
                loadPresetCombo();
            }
        }

        /// <summary>
        /// The whole log text is copied on every change, and the view is then scrolled to the
        /// newest line.
        /// </summary>
        void SmartNewJob_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "Reports") {
                txtReport.Text = smartNewJob.Reports.ToString();
                txtReport.ScrollToEnd();
            }
        }

        /// <summary>
        /// The combo must be filled by the first button before this works, because the preset comes
        /// from the selected item's Tag.
        /// </summary>
        private void CIRButton1_Click(object sender, RoutedEventArgs e) {
            SmartPresetModul preset = cboPresets.SelectedCIRItem as SmartPresetModul;
            if (null == preset) {
                CIRMessageBox.ShowAlert("请先选择目标模块预案");
                return;
            }

            // The preset is applied before the job is created. If no job type is selected or
            // NewJob returns null, nothing further happens and no message is shown.
            smartNewJob.SelectPreset(preset);

            CData_JobType type = cboJobType.SelectedItem as CData_JobType;
            if (null != type) {
                CTreeListNode<CData_Job> job = smartNewJob.NewJob(type.TypeName, txtJobDesc.Text);
                if (null != job) {

                    // Relations are shown for every module of the other presets, then for the
                    // module of the new job.
                    foreach (SmartPresetModul pre in smartNewJob.SmartPresets) {
                        if (pre != preset) {
                            Commands.CMDShowModulJobRelation.Run(pre.Modul);
                        }
                    }


                    Commands.CMDShowModulJobRelation.Run(job.Data);

                    smartNewJob.AddReport("自动创建作业成功！关闭窗口立即查看");
                    // The tree is rebuilt so it reflects the result of the creation.
                    loadJobTree();
                }
            }
        }


        /// <summary>
        /// When the button is selected, app, flow and job items show their description where it is
        /// non-empty; otherwise they show the name. For example, a job with an empty Desc keeps its
        /// Name either way. Module items and the root item keep their titles.
        /// </summary>
        private void UserContrlToolButton_Click(System.Object sender, System.EventArgs e) {
            UserContrlToolButton oButton = sender as UserContrlToolButton;
            if (null == oButton) {
                return;
            }

            foreach (CIRTreeViewItem _item in jobTree.TreeItemList) {
                if (_item.Tag is CData_App) {
                    CData_App _App = _item.Tag as CData_App;
                    
                    if (oButton.IsSelect && !string.IsNullOrEmpty(_App.AppBZ)) {
                        _item.Title = _App.AppBZ;
                    } else {
                        _item.Title = _App.AppName;
                    }
                    
                }
            }

            foreach (CIRTreeViewItem _item in jobTree.TreeItemList) {
                 if (_item.Tag is CData_Flow ) {
                    CData_Flow _Flow = _item.Tag as CData_Flow;
                    
                    if (oButton.IsSelect && !string.IsNullOrEmpty(_Flow.Desc)) {
                        _item.Title = _Flow.Desc;
                    } else {
                        _item.Title = _Flow.FlowName;
                    }
                    
                }
            }

            foreach (CIRTreeViewItem _item in jobTree.TreeItemList) {
                if (_item.Tag is CData_Job) {
                    CData_Job _Job = _item.Tag as CData_Job;
                    
                    if (oButton.IsSelect && !string.IsNullOrEmpty(_Job.Desc)) {
                        _item.Title = _Job.Desc;
                    } else {
                        _item.Title = _Job.Name;
                    }
                    
                }
            }

        }
	}
}
