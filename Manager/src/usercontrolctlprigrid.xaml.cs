/*
 * Shows and edits, for one group, which tcc and job privileges are forbidden on each flow, as a
 * grid of boolean Dis_ flags per flow. Setting GroupName triggers InitData, which runs the 8058
 * exchange, loads the returned XML into the group's control-privilege container and builds one row
 * per flow, setting flags by reflection. Submit reverses this: SaveData rebuilds the container
 * from the rows' flags, then the 8059 exchange sends it as XML. A single shared context menu sets
 * or clears all flags of the selected row. Submit does nothing until InitData has found a group.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Reflection;
using CIRResources;
using System.Collections.ObjectModel;
namespace Manager
{
    /// <summary>
    /// UserControlCtlPriGrid.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlCtlPriGrid : UserControl
    {
        #region 【依赖属性】
        /// <summary>
        /// 依赖属性
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(UserControlCtlPriGrid), new PropertyMetadata(""));
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set
            {
                SetValue(GroupNameProperty, value);
                // Reloads only when no group is loaded yet or the name differs, so assigning the
                // same name again does not repeat the 8058 exchange; values set straight through
                // SetValue, as by a binding, skip this wrapper and load nothing.
                if (this.group == null || this.group.GroupName != value)
                    InitData();
            }
        }
        #endregion

        /// <summary>
        /// 当前组
        /// </summary>
        private CData_Group group;

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                // Each item's row is disabled and drawn at half opacity when read-only, and
                // restored otherwise; there is no getter, so the state lives only in the rows.
                for (int i = 0; i < this.dataGrid.Items.Count; i++)
                {
                    DataGridRow row = DataGridHelper.GetRow(this.dataGrid, i);
                    row.IsEnabled = !value;
                    row.Opacity = value ? 0.5 : 1d;
                }
            }
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        public UserControlCtrPriGridContextMenu contextMenu = new UserControlCtrPriGridContextMenu();

        /// <summary>
        /// 构造
        /// </summary>
        public UserControlCtlPriGrid()
        {
            this.InitializeComponent();
            this.IsVisibleChanged += UserControlCtlPri_IsVisibleChanged;
            this.dataGrid.LoadingRow += dataGrid_LoadingRow;
            this.contextMenu.ItemClick += ContextMenu_ItemClick;
        }
        #region 【右键菜单】
        /// <summary>
        /// 右键菜单点击
        /// </summary>
        private void ContextMenu_ItemClick(object sender, EventArgs e)
        {
            CommandMenuItem item = sender as CommandMenuItem;
            if (sender == null) return;
            var data = this.dataGrid.SelectedItem as UserControlCtlPriGridData;
            bool flag = false;
            if (item.Tag.Equals("unall"))
            {
                flag = false;
            }
            else if (item.Tag.Equals("all"))
            {
                flag = true;
            }
            // Every Dis_ property of the selected row, tcc and job alike, gets the same value, so
            // the data class's property names decide what a bulk change covers; a tag other than
            // the two menu tags leaves flag false and clears them.
            foreach (var p in data.GetType().GetProperties())
            {
                if (p.Name.StartsWith("Dis_"))
                {
                    p.SetValue(data, flag, null);
                }
            }

        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // All rows share one menu instance, and its handler works on the grid's SelectedItem
            // rather than on the row the menu was opened from.
            e.Row.ContextMenu = this.contextMenu;
        }
        #endregion
        private void UserControlCtlPri_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == false) return;

        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Clearing the reply first keeps an earlier exchange's result from being read as this
            // one's; a failed reply throws before the group or the grid changes.
            CommInfo.mRecvInfo8058.clear();
            CommInfo.mSendInfo8058.groupname = this.GroupName;
            CIRAdapters.MAdapter8058.Run();
            if (CommInfo.mRecvInfo8058.XYM != ERetCode.success)
            {
                throw new CIRException("交易报文错，请联系管理员");
            }
            this.group = Global.ZalteVex.CDataContainer_Group.GetByName(this.GroupName);
            // An unknown group name returns here, leaving the grid showing its previous rows.
            if (this.group == null)
            {
                return;
            }
            this.group.CDataContainer_ControlPri.LoadControlPris(CommInfo.mRecvInfo8058.xml);
            ObservableCollection<UserControlCtlPriGridData> us = new ObservableCollection<UserControlCtlPriGridData>();
            // Rows cover every flow reachable from the group's grandparent, ordered by AppName
            // then FlowName, whether or not the flow has an entry; flows without one keep a new
            // row's flag defaults.
            foreach (var c in this.group.Parent.Parent.GetAllCData_Flow().OrderBy(c => c.AppName).ThenBy(c => c.FlowName))
            {
                UserControlCtlPriGridData _us = new UserControlCtlPriGridData();
                us.Add(_us);
                _us.Tcc = c;
                var ctlpri = this.group.CDataContainer_ControlPri.Find(_us.Tcc.FlowName);
                if (ctlpri != null)
                {
                    foreach (var tcc in ctlpri.forbidden_tccpri)
                    {
                        // The property name is built from the enum value's name, so a forbidden
                        // tcc privilege named X sets Dis_tcc_X; values with no matching property
                        // are skipped.
                        var pro = _us.GetType().GetProperty(string.Format("Dis_tcc_{0}", tcc.ToString()));
                        if (pro != null)
                        {
                            pro.SetValue(_us, true, null);
                        }

                    }

                    foreach (var job in ctlpri.forbidden_jobpri)
                    {
                        var pro = _us.GetType().GetProperty(string.Format("Dis_job_{0}", job.ToString()));
                        if (pro != null)
                        {
                            pro.SetValue(_us, true, null);
                        }
                    }
                }

            }
            this.dataGrid.DataContext = us;
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData()
        {
            // The container is emptied before rebuilding, so afterwards it holds only the rows
            // that have a flag set; if the grid holds no collection, it stays empty.
            this.group.CDataContainer_ControlPri.Clear();
            var us = this.dataGrid.DataContext as ObservableCollection<UserControlCtlPriGridData>;
            if (us == null) return;
            foreach (var i in us)
            {
                var pro = i.GetType().GetProperties();
                if (pro == null) continue;
                ZalteVex_ControlPri ctlPri = new ZalteVex_ControlPri();
                ctlPri.TccName = i.Tcc.FlowName;
                bool hasnew = false;
                foreach (var p in pro)
                {
                    if (p.Name.StartsWith("Dis_"))
                    {
                        object v = p.GetValue(i, null);
                        if (v == null)
                        {
                            // A null flag stops reading the rest of this row's properties, keeping
                            // any flags already collected.
                            break; ;
                        }
                        if ((bool)v)
                        {
                            hasnew = true;
                            if (p.Name.StartsWith("Dis_tcc_"))
                            {
                                // The name suffix maps back to the enum through a dictionary, the
                                // reverse of the ToString naming in InitData, so both sides must
                                // use the same names.
                                ETccPrivilege tcc = ZalteVex_ControlPriDict.TccPriDict[p.Name.Replace("Dis_tcc_", "")];
                                ctlPri.forbidden_tccpri.Add(tcc);
                            }
                            else if (p.Name.StartsWith("Dis_job_"))
                            {
                                EJobPrivilege job = ZalteVex_ControlPriDict.JobPriDict[p.Name.Replace("Dis_job_", "")];
                                ctlPri.forbidden_jobpri.Add(job);
                            }
                        }
                    }
                }
                // Flows with nothing forbidden get no entry, which InitData later shows as rows
                // with no flags set from the reply.
                if (hasnew)
                {
                   this.group.CDataContainer_ControlPri.NewTccPri(ctlPri);
                    
                }
               
            }
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        public void Submit()
        {
            if (this.group == null) return;
            //保存数据
            SaveData();
            CommInfo.mRecvInfo8059.clear();
            CommInfo.mSendInfo8059.groupname = this.GroupName;
            // The XML is the container SaveData just rebuilt; if the exchange fails, the local
            // container already holds the edited state.
            CommInfo.mSendInfo8059.xml= this.group.CDataContainer_ControlPri.ToXml();
            CIRAdapters.MAdapter8059.Run();
            if (CommInfo.mRecvInfo8059.XYM != ERetCode.success)
            {
                throw new CIRException("交易报文错，请联系管理员");
            }

        }
    }
    /// <summary>
    /// 右键菜单
    /// </summary>
    public class UserControlCtrPriGridContextMenu : CommandContextMenu
    {
        /// <summary>
        /// 子菜单点击
        /// </summary>
        public event EventHandler ItemClick;
        /// <summary>
        /// 初始化菜单
        /// </summary>
        public UserControlCtrPriGridContextMenu()
        {
            // The tags all and unall are the exact values ContextMenu_ItemClick tests, so both
            // places must stay in step.
            CommandMenuItem item = new CommandMenuItem("全部选中", null, ECommonICON.BMSaveItem);
            item.Tag = "all";
            item.Click += Item_Click;
            this.Items.Add(item);

            CommandMenuItem item2 = new CommandMenuItem("全部取消", null, ECommonICON.BMCancelItem);
            item2.Tag = "unall";
            item2.Click += Item_Click;
            this.Items.Add(item2);
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            if (this.ItemClick != null)
            {
                // The clicked menu item is passed on as sender so the handler can read its Tag.
                this.ItemClick.Invoke(sender, e);
            }
        }

    }
}
