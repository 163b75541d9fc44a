/*
 * Builds the designer's property panels and right-click menus. FlowSettings, ModulSettings and
 * TimerSettings wrap a CData_Flow or CData_Modul and expose its fields as attributed properties,
 * so a CIRPropertyForm grid reads and writes the wrapped object directly. The UserControl classes
 * host that grid in WPF through WindowsFormsHost, and each one builds a new wrapper whenever
 * SelectedObject is assigned. Each wrapper constructor locks or unlocks its editable fields from
 * the owning flow's IsCheckOut flag by rewriting ReadOnlyAttribute through reflection. The job
 * panel also fills a help view model as the grid selection moves. The context menu classes build
 * their item lists from shared commands or click handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using CIRResources;
using CIRUI;
using System.Reflection;
using ZalteVex;
using FensaNia;
using Designer.UI;
using System.Drawing.Design;
using System.ComponentModel;
using UserControl = System.Windows.Controls.UserControl;
using MenuItem = System.Windows.Controls.MenuItem;

namespace Designer
{
    #region 流程设置
    /// <summary>
    /// 需要暴露出去的重要参数在此类里修改
    /// 主要想法：使用与list里面相同意思的整型index要方便一些 xml内dt在此类内处理，转换成datetime返回
    /// 1.添加[ReadOnly(true)]  如果希望只读，即是初始值为 false 也
    /// 2.添加Browsable(bool) 属性设置浏览器是否显示该属性 [Browsable(false)] //enum类型
    /// 3.Description("")  设置显示备注   //对字符串类型起作用
    /// 4.添加[DefaultProperty("")] 此类的默认属性
    /// 5.自定义类型的默认转换器[TypeConverterAttribute(typeof(PropertyGridComboBoxItemStartModul))]
    /// </summary>
    [DefaultProperty("流程名称")]	// 设置此类型的默认属性
    public class FlowSettings//单个流程在此
    {
        #region FLOW Properties

        /// <summary>
        /// The wrapped flow; every property getter and setter goes straight to this object, so an
        /// edit in the grid changes the flow itself rather than a copy held here.
        /// </summary>
        private CData_Flow mFlow;//此类，流程从xml里面读取过来的数据对象

        [ReadOnly(true)]//设置该属性为只读。
        [Category("基本属性")]//分类类型
        [Description("【只读】")]//备注说明
        public String 工程名称
        {
            // The setter is empty, so any value the grid passes back is dropped and the project
            // name stays as loaded.
            get { return mFlow.AppName; }
            set { }
        }

        [ReadOnly(true)]
        [Category("基本属性")]
        [Description("【只读】")] 			// 通用属性名
        public Int32 流程编号
        {
            // Unlike the project name, the setter does write FlowID; only the ReadOnly attribute
            // stops the grid from editing it, and the constructor never unlocks it.
            get { return mFlow.FlowID; }
            set { mFlow.FlowID = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public String 流程名称
        {
            get { return mFlow.FlowName; }
            set { mFlow.FlowName = value; }
        }

        //这里是一个重点、难点
        [ReadOnly(false)]
        [Category("基本属性")]
        [TypeConverterAttribute(typeof(PropertyGridComboBoxItemStartModul))]//直接引用PropertyGridComboBoxItemStartModul内的对象赋值列表信息
        public Int32 启动模块
        {
            //固定格式
            get { return mFlow.DataContainer_Modul.List.IndexOf(mFlow.StartModul); }
             //mFlow.StartModul 这个里面包含更多的对象信息，本身是个类CData_Modul对象
            set
            {
                // The getter returns the start module's position in DataContainer_Modul.List, or
                // -1 when it is not in the list, and the converter shows that index as a name. The
                // setter ignores indexes at or past Count: with three modules, value 3 leaves
                // StartModul unchanged, while value 1 selects the second entry.
                if (value >= mFlow.DataContainer_Modul.List.Count)
                    return;
                // The as cast yields null for an entry that is not a CData_Modul, and that null is
                // then stored as the start module.
                CData_Modul aModul = mFlow.DataContainer_Modul.List[value] as CData_Modul;
                mFlow.StartModul = aModul;
            }

        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public Int32 并行度
        {
            // The grid label maps onto MaxJob, the flow's job limit.
            get { return mFlow.MaxJob; }
            set { mFlow.MaxJob = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
		[Browsable(false)]
        public Int32 日志保留天数
        {
            // Browsable(false) hides this row from the grid, yet the constructor still toggles its
            // read-only flag along with the visible fields.
            get { return mFlow.LogSaveDays; }
            set { mFlow.LogSaveDays = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public Boolean 是否子流程
        {
            // Maps onto IsSubFlow; it is one of the fields the check-out state locks or unlocks.
            get { return mFlow.IsSubFlow; }
            set { mFlow.IsSubFlow = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        [Description("一般采用格式为‘yyyymmdd’的变量进行表达，例如：$(workdate)。msystime为系统内置变量，表达自然日期，格式为‘yyyymmddhhmiss’")]
        public String 运行批次规则
        {
            // CtlBatch is stored as the raw rule text; variables such as the one in the
            // description are not expanded here.
            get { return mFlow.CtlBatch; }
            set { mFlow.CtlBatch = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public String 流程描述
        {
            // Maps onto the flow's Desc.
            get { return mFlow.Desc; }
            set { mFlow.Desc = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(PropertyGridItemPrivilege), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 流程权限
        {
            // The constructor never toggles this or the other permission fields, so they keep
            // their declared read-only flag; the grid offers only the named editor type for them.
            get { return mFlow.Privilege; }
            set { mFlow.Privilege = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(PropertyGridItemOwners), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 拥有者
        {
            // Same pattern as the privilege field, using the owners editor type.
            get { return mFlow.Owners; }
            set { mFlow.Owners = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(PropertyGridItemUserGroups), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 所属用户组
        {
            // Same pattern as the privilege field, using the user-group editor type.
            get { return mFlow.UserGroups; }
            set { mFlow.UserGroups = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Description("【只读】")]
        public String 创建者
        {
            // The constructor does not unlock the creator field, so only code can change it
            // through this setter.
            get { return mFlow.CreateUser; }
            set { mFlow.CreateUser = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Description("【只读】")]
        public String 创建时间
        {
            // The creation time passes through as the flow's string, with no date conversion in
            // this wrapper.
            get { return mFlow.CreateTime; }
            set { mFlow.CreateTime = value; }
        }
        /// <summary>
        /// 反射属性设置是否只读
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="readOnly"></param>
        private void SetPropertyReadOnly(string propertyName, bool readOnly)
        {
            // Gets this instance's descriptor for propertyName through TypeDescriptor, takes its
            // ReadOnlyAttribute and writes that attribute's non-public isReadOnly field by
            // reflection. The name must match a property of this class that declares [ReadOnly];
            // an unknown name returns a null descriptor and the Attributes access then throws.
            Type type = typeof(ReadOnlyAttribute);
            AttributeCollection atts = TypeDescriptor.GetProperties(this)[propertyName].Attributes;
            FieldInfo isReadOnly = type.GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance);
            // The write goes into the attribute object held by the descriptor, so the grid shows
            // the new flag once this object is selected.
            isReadOnly.SetValue(atts[type], readOnly);
        }
        #endregion

        #region FLOW construction
        /// <summary>
        /// 根据流程设置不同属性不同的只读状态
        /// </summary>
        /// <param name="flow"></param>
        public FlowSettings(CData_Flow flow)
        {
            // Only the reference is stored; the loop below touches property descriptors, not flow
            // values.
            mFlow = flow;

            // When the flow is not checked out, seven editable fields become read-only. When it is
            // checked out, they become editable. The ID, project name and permission fields are
            // left as declared in both cases. Both branches write every flag explicitly rather
            // than relying on the declared value.
            if (!mFlow.IsCheckOut)//根据IsCheckOut的boolean类型值 设置true or false 只读
            {
                SetPropertyReadOnly("运行批次规则", true);
                SetPropertyReadOnly("流程名称", true);
                SetPropertyReadOnly("启动模块", true);
                SetPropertyReadOnly("并行度", true);
                SetPropertyReadOnly("流程描述", true);
                SetPropertyReadOnly("是否子流程", true);
                SetPropertyReadOnly("日志保留天数", true);
            }
            else
            {
                SetPropertyReadOnly("运行批次规则", false);
                SetPropertyReadOnly("流程名称", false);
                SetPropertyReadOnly("启动模块", false);
                SetPropertyReadOnly("并行度", false);
                SetPropertyReadOnly("流程描述", false);
                SetPropertyReadOnly("是否子流程", false);
                SetPropertyReadOnly("日志保留天数", false);
            }
        }
        #endregion
    }
    #endregion

    #region 作业设置
    /// <summary>
    /// Job property panel: the grid takes the upper part and a help pane below explains whichever
    /// row is selected.
    /// </summary>
    public class UserControlJobNodeProperty : UserControl
    {
        CIRPropertyForm pg;
        /// <summary>
        /// Holds whichever settings wrapper SelectedObject last built; IncludeSettings and
        /// JobSettings both go into this JobNodeSettings field.
        /// </summary>
        JobNodeSettings mJobSettings = null;
        CData_Job mJob;
        /// <summary>
        /// Write-only; the value must not be null, because its TypeName is read at once.
        /// </summary>
        public CData_Job SelectedObject
        { 
            set 
            {
                mJob = value;
                // Jobs whose TypeName is exactly "include" get IncludeSettings, and every other
                // type name gets JobSettings, so the grid shows a different property set for
                // include nodes.
                if (mJob.TypeName == "include")
                {
                    mJobSettings = new IncludeSettings(value);
                }
                else
                {
                    mJobSettings = new JobSettings(value);
                }
                // Assigning the grid's SelectedObject replaces all rows with the new wrapper's
                // properties.
                pg.SelectedObject = mJobSettings;
            } 
        }

        /// <summary>
        /// Re-reads the current wrapper's values into the grid, for when the job was changed
        /// outside the grid.
        /// </summary>
        public void Refresh()
        {
            pg.Refresh();
        }


        /// <summary>
        /// The help pane and its view model; the selection handler writes only to the view model,
        /// and the pane shows it through the DataContext set in the constructor.
        /// </summary>
        PropertyHelp mPropertyHelp = new PropertyHelp();
        PropertyHelpViewModel viewModel = new PropertyHelpViewModel();

        public UserControlJobNodeProperty()
        {
            // The grid is a Windows Forms control, so it needs WindowsFormsHost to sit inside this
            // WPF layout.
            WindowsFormsHost pgHost = new WindowsFormsHost();
            pg = new CIRPropertyForm();
            // The grid's own help area is turned off because the help pane in the bottom row takes
            // its place.
            pg.HelpVisible = false;
            pgHost.Child = pg;


            Grid grd = new Grid();
            this.Content = grd;
            RowDefinition row = null;
            row = new RowDefinition();
            // Three rows: star 4 for the grid, an auto row for the splitter and star 1 for help.
            // With 504 px and a 4 px splitter, the 500 px left splits into 400 px and 100 px.
            row.Height = new GridLength(4, GridUnitType.Star);
            grd.RowDefinitions.Add(row);
            row = new RowDefinition();
            row.Height = new GridLength(1, GridUnitType.Auto);
            grd.RowDefinitions.Add(row);
            row = new RowDefinition();
            row.Height = new GridLength(1, GridUnitType.Star);
            grd.RowDefinitions.Add(row);

            grd.Children.Add(pgHost);
            pgHost.SetValue(Grid.RowProperty, 0);

            // Sits in the auto row and lets the user drag the boundary between the grid and the
            // help pane.
            GridSplitter split = new GridSplitter
            {
                Height = 4,
                Background = (Brush)new BrushConverter().ConvertFromString("#D3D3D3"),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                BorderBrush = (Brush)new BrushConverter().ConvertFromString("#A0A0A0"),
                BorderThickness = new Thickness(0, 0, 0, 1),
            };
            grd.Children.Add(split);
            split.SetValue(Grid.RowProperty, 1);


            // The border in the third row holds the help pane.
            Border bd = new Border();
            bd.Background = (Brush)new BrushConverter().ConvertFromString("#DEE1E7");
            grd.Children.Add(bd);
            bd.SetValue(Grid.RowProperty, 2);

            bd.Child = mPropertyHelp;
            mPropertyHelp.DataContext = viewModel;
            
            // The handler is attached last, after the help pane and view model are wired, since it
            // writes to that view model.
            pg.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(Pg_SelectedGridItemChanged);
        }

        private void Pg_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Reselecting the same row does nothing, so the help pane is not refilled.
            if (e.NewSelection == e.OldSelection)
                return;
            GridItem selectecItem = e.NewSelection;
            // Rows without a PropertyDescriptor, such as category headers, leave the help pane as
            // it was.
            if (selectecItem.PropertyDescriptor == null)
                return;
            // Rows named Flag or Value are skipped and keep the previous help text.
            if (selectecItem.PropertyDescriptor.Name == "Flag")
                return;

            if (selectecItem.PropertyDescriptor.Name == "Value")
                return;

            // The TypeName row holds an integer index into the job-type converter, not the type
            // name itself.
            if (selectecItem.PropertyDescriptor.Name == "TypeName" && selectecItem.Value != null)
            {
                PropertyGridComboBoxItemJobType comboBoxItemJobType = selectecItem.PropertyDescriptor.Converter as PropertyGridComboBoxItemJobType;
                // Any other converter on this row ends the handler without changing the help pane.
                if (comboBoxItemJobType == null)
                    return;
                // Indexes at or past ItemCount are ignored: with five types, index 5 returns
                // before _hash is read.
                if (comboBoxItemJobType.ItemCount <= (int)selectecItem.Value)
                    return;
                // _hash maps the index back to the type's name string.
                string jobType = comboBoxItemJobType._hash[selectecItem.Value].ToString();
                // Serial and parallel nodes get fixed help text and a fixed help code instead of a
                // lookup in the job-type data.
                if (jobType == "serial" || jobType == "parallel")
                {
                    viewModel.PropertyName = jobType;
                    viewModel.PropertyDesc = "节点类型";
                    viewModel.PropertyInfo = jobType + "节点";
                    viewModel.PropertyLinkText = String.Format("关于节点{0}的用法与应用场景?", jobType);
                    viewModel.HelpHeader = jobType + "节点";
                    viewModel.HelpCode = 3395.ToString();
                    viewModel.HelpTitle = viewModel.PropertyLinkText;
                }
                else
                {
                    // Other type names are looked up through Global.ZalteVex; an unknown name
                    // returns null and the pane is left unchanged.
                    CData_JobType jobTypeData = Global.ZalteVex.GetDataObject_JobType(jobType);
                    if (jobTypeData == null)
                        return;
                    viewModel.PropertyName = jobTypeData.TypeName;
                    viewModel.PropertyDesc = "作业节点类型";
                    viewModel.PropertyInfo = jobTypeData.Description;
                    viewModel.PropertyLinkText = String.Format("关于作业类型{0}的用法与应用场景?", jobTypeData.TypeName);
                    viewModel.HelpHeader = jobTypeData.Description;
                    // A HelpCode of -1 is shown as the placeholder text instead of a number.
                    if (jobTypeData.HelpCode != -1)
                        viewModel.HelpCode = jobTypeData.HelpCode.ToString();
                    else
                        viewModel.HelpCode = "暂无";
                    viewModel.HelpTitle = viewModel.PropertyLinkText;
                }
            }
            else
            {
                // Every other row is handled by lowercasing its property name and parsing it as an
                // EJobAttribute member, so each such grid property must have a matching lowercase
                // member. The member supplies the description and, through EJobHelpCodeConvert,
                // the help code shown.
                EJobAttribute ejobAttr = (EJobAttribute)Enum.Parse(typeof(EJobAttribute), selectecItem.PropertyDescriptor.Name.ToLower());
                viewModel.PropertyName = selectecItem.PropertyDescriptor.Name;
                viewModel.PropertyDesc = ejobAttr.GetDescription();
                viewModel.PropertyInfo = selectecItem.PropertyDescriptor.Description;
                viewModel.PropertyLinkText = String.Format("关于作业属性{0}的用法与应用场景?", selectecItem.PropertyDescriptor.Name);
                viewModel.HelpHeader = ejobAttr.GetDescription();
                viewModel.HelpCode = ((int)EJobHelpCodeConvert.ConvertTo(ejobAttr)).ToString();
                viewModel.HelpTitle = viewModel.PropertyLinkText;
            }
        }

    }
    #endregion

    #region 未知类型
    /// <summary>
    /// Fixed help panel with no selection input; it shows two help entries, each with its
    /// description and its help code cast to int.
    /// </summary>
    public class UserControlNullProperty : UserControl
    {
        public UserControlNullProperty()
        {
            // The white background and side margins are set in code, since this control has no
            // XAML.
            Background = Brushes.White;
            StackPanel stackPanel = new StackPanel { Margin = new Thickness(10, 0, 10, 0) };
            Content = stackPanel;
            TextBlock textBlock1 = new TextBlock { FontSize = 13, Text = "帮助提示：", Margin = new Thickness(0, 10, 0, 0), FontWeight = FontWeights.Bold };
            stackPanel.Children.Add(textBlock1);
            TextBlock textBlock2 = new TextBlock { TextWrapping = TextWrapping.Wrap, Text = String.Format("1、    {0}，关注微信公众号‘ BRABELIX ’输入 {1} 获取相关信息", CIRHelpCode.JobAttr.JobAttr_Desc.GetDescription(), (int)CIRHelpCode.JobAttr.JobAttr_Desc) };
            stackPanel.Children.Add(textBlock2);
            TextBlock textBlock3 = new TextBlock { TextWrapping = TextWrapping.Wrap, Text = String.Format("2、    {0}，关注微信公众号‘ BRABELIX ’输入 {1} 获取相关信息", CIRHelpCode.System.TCC_ATTR_DESC.GetDescription(), (int)CIRHelpCode.System.TCC_ATTR_DESC) };
            stackPanel.Children.Add(textBlock3);
        }
    }
    #endregion

    #region 模块设置
    /// <summary>
    /// Module property panel: only the hosted grid, with no help pane and no selection handler.
    /// </summary>
    public class UserControlModulProperty : UserControl
    {
        CIRPropertyForm pg;
        ModulSettings mModulSettings;
        public CData_Modul SelectedObject
        {
            set
            {
                // A new wrapper is built on every assignment, so the read-only flags are rechecked
                // against the flow's current check-out state each time.
                mModulSettings = new ModulSettings(value);
                pg.SelectedObject = mModulSettings;
            }
        }

        public UserControlModulProperty()
        {
            WindowsFormsHost pgHost = new WindowsFormsHost();
            pg = new CIRPropertyForm();
            pgHost.Child = pg;
            this.Content = pgHost;

        }


    }

    /// <summary>
    /// subflow modul sp pln pkg...
    /// </summary>
    [DefaultProperty("模块名称")]
    public class ModulSettings//单个模块设置
    {
        #region MODUL Properties
        /// <summary>
        /// The wrapped module; the name and description setters write to it directly.
        /// </summary>
        private CData_Modul mModul;

        [ReadOnly(true)]
        [Description("【只读】")]
        public String 工程名称
        {
            get { return mModul.AppName; }
            // The project, flow and parent-module setters are empty, so edits to them are dropped.
            set { }
        }

        [ReadOnly(true)]
        [Description("【只读】")]
        public String 流程名称
        {
            get { return mModul.FlowName; }
            set { }
        }

        [ReadOnly(true)]
        [Description("【只读】")]
        public String 上级模块
        {
            // A module with no LastModul shows null, which the grid displays as an empty value.
            get { return mModul.LastModul == null ? null : mModul.LastModul.ModulName; }
            set { }

        }

        [ReadOnly(false)]
        public String 模块名称
        {
            // ModulName is written straight to the module object.
            get { return mModul.ModulName; }
            set { mModul.ModulName = value; }
        }

        [ReadOnly(false)]
        public String 模块描述
        {
            get { return mModul.Desc; }
            set { mModul.Desc = value; }
        }

        #endregion
        /// <summary>
        /// 反射调整
        /// </summary>
        /// <param name="readOnly"></param>
        public void SetPropertyReadOnly(string propertyName, bool readOnly)
        {
            // Same reflection approach as FlowSettings, but public, so callers can change a flag
            // after construction.
            Type type = typeof(ReadOnlyAttribute);
            AttributeCollection atts = TypeDescriptor.GetProperties(this)[propertyName].Attributes;
            FieldInfo isReadOnly = type.GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance);
            isReadOnly.SetValue(atts[type], readOnly);
        }
        #region MODUL construction
        public ModulSettings(CData_Modul modul)
        {
            mModul = modul;

            // The module's Parent.Parent must be a CData_Flow; that flow's IsCheckOut decides
            // whether the name and description can be edited. If the grandparent is not a flow,
            // the cast yields null and the IsCheckOut read throws.
            if (!(modul.Parent.Parent as CData_Flow).IsCheckOut)
            {
                SetPropertyReadOnly("模块名称", true);
                SetPropertyReadOnly("模块描述", true);
            }
            else
            {
                SetPropertyReadOnly("模块名称", false);
                SetPropertyReadOnly("模块描述", false);
            }
        }
        #endregion
    }
    #endregion

    #region 定时器设置
    /// <summary>
    /// Timer property panel; it wraps a CData_Flow in TimerSettings rather than FlowSettings.
    /// </summary>
    public class UserControlTimerProperty : UserControl
    {
        CIRPropertyForm pg;
        TimerSettings mTimerSettings;
        public CData_Flow SelectedObject
        {
            set
            {
                // As with the module panel, each assignment builds a fresh wrapper and re-reads
                // the check-out state.
                mTimerSettings = new TimerSettings(value);
                pg.SelectedObject = mTimerSettings;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the host already exists when the
        /// grid is placed in it.
        /// </summary>
        WindowsFormsHost host = new WindowsFormsHost();

        public UserControlTimerProperty()
        {
            pg = new CIRPropertyForm();
            host.Child = pg;
            Content = host;
        }
    }

    /// <summary>
    /// 需要暴露出去的重要参数在此类里修改
    /// 主要想法：使用与list里面相同意思的整型index要方便一些 xml内dt在此类内处理，转换成datetime返回
    /// 1.添加[ReadOnly(true)]  如果希望只读，即是初始值为 false 也
    /// 2.添加Browsable(bool) 属性设置浏览器是否显示该属性 [Browsable(false)] //enum类型
    /// 3.Description("")  设置显示备注   //对字符串类型起作用
    /// 4.添加[DefaultProperty("")] 此类的默认属性
    /// 5.自定义类型的默认转换器[TypeConverterAttribute(typeof(PropertyGridComboBoxItemStartModul))]
    /// </summary>
    [DefaultProperty("定时器名称")]	// 设置此类型的默认属性
    public class TimerSettings//单个流程在此
    {
        #region Timer Properties

        /// <summary>
        /// A timer is held as a CData_Flow, so each timer label below reads and writes a flow
        /// field: the timer ID is FlowID, the name is FlowName and the description is Desc.
        /// </summary>
        private CData_Flow mTimer;//此类，流程从xml里面读取过来的数据对象

        [ReadOnly(true)]//设置该属性为只读。
        [Category("基本属性")]//分类类型
        [Description("【只读】")]//备注说明
        public String 工程名称
        {
            get { return mTimer.AppName; }
            // The setter is empty, so the project name cannot be changed through the grid.
            set { }
        }

        [ReadOnly(true)]
        [Category("基本属性")]
        [Description("【只读】")] 			// 通用属性名
        public Int32 定时器编号
        {
            get { return mTimer.FlowID; }
            // Writes FlowID, but stays read-only in the grid because the constructor never unlocks
            // it.
            set { mTimer.FlowID = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public String 定时器名称
        {
            // Maps onto FlowName.
            get { return mTimer.FlowName; }
            set { mTimer.FlowName = value; }
        }

        //这里是一个重点、难点
        [ReadOnly(false)]
        [Category("基本属性")]
        [TypeConverterAttribute(typeof(TimerPropertyGridComboBoxItemStartModul))]//直接引用PropertyGridComboBoxItemStartModul内的对象赋值列表信息
        public Int32 启动模块
        {
            //固定格式
            get { return mTimer.DataContainer_Modul.List.IndexOf(mTimer.StartModul); }
            //mFlow.StartModul 这个里面包含更多的对象信息，本身是个类CData_Modul对象
            set
            {
                // Same index rule as the flow's start module: the getter gives -1 when StartModul
                // is not in the list, and indexes at or past Count are ignored. Here the timer's
                // own converter type supplies the names.
                if (value >= mTimer.DataContainer_Modul.List.Count)
                    return;
                // A list entry that is not a CData_Modul becomes a null start module.
                CData_Modul aModul = mTimer.DataContainer_Modul.List[value] as CData_Modul;
                mTimer.StartModul = aModul;
            }

        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public Int32 并行度
        {
            // Maps onto MaxJob, as in FlowSettings.
            get { return mTimer.MaxJob; }
            set { mTimer.MaxJob = value; }
        }

        [ReadOnly(false)]
        [Category("基本属性")]
        public String 定时器描述
        {
            // Maps onto the flow's Desc.
            get { return mTimer.Desc; }
            set { mTimer.Desc = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(TimerPropertyGridItemPrivilege), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 定时器权限
        {
            // Permission fields use the timer-specific editor types and are never toggled by the
            // constructor.
            get { return mTimer.Privilege; }
            set { mTimer.Privilege = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(TimerPropertyGridItemOwners), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 拥有者
        {
            // The owners field uses the timer owners editor type.
            get { return mTimer.Owners; }
            set { mTimer.Owners = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Editor(typeof(TimerPropertyGridItemUserGroups), typeof(UITypeEditor))]// 指定自定义编辑器
        public String 所属用户组
        {
            // The user-group field uses the timer user-group editor type.
            get { return mTimer.UserGroups; }
            set { mTimer.UserGroups = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Description("【只读】")]
        public String 创建者
        {
            // The creator field stays read-only in the grid.
            get { return mTimer.CreateUser; }
            set { mTimer.CreateUser = value; }
        }

        [ReadOnly(true)]
        [Category("权限信息")]
        [Description("【只读】")]
        public String 创建时间
        {
            // The creation time passes through as the flow's string.
            get { return mTimer.CreateTime; }
            set { mTimer.CreateTime = value; }
        }

        /// <summary>
        /// 反射属性设置是否只读
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="readOnly"></param>
        private void SetPropertyReadOnly(string propertyName, bool readOnly)
        {
            // Same reflection write as FlowSettings; the name must match a property of this class
            // that declares [ReadOnly].
            Type type = typeof(ReadOnlyAttribute);
            AttributeCollection atts = TypeDescriptor.GetProperties(this)[propertyName].Attributes;
            FieldInfo isReadOnly = type.GetField("isReadOnly", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance);
            isReadOnly.SetValue(atts[type], readOnly);
        }
        #endregion

        #region Timer construction
        /// <summary>
        /// 根据流程设置不同属性不同的只读状态
        /// </summary>
        /// <param name="flow"></param>
        public TimerSettings(CData_Flow flow)
        {
            // Only the reference is kept; edits go straight to the flow object.
            mTimer = flow;

            // Only four fields depend on check-out here, because this class has no batch-rule,
            // sub-flow or log-days properties.
            if (!mTimer.IsCheckOut)//根据IsCheckOut的boolean类型值 设置true or false 只读
            {
                SetPropertyReadOnly("定时器名称", true);
                SetPropertyReadOnly("启动模块", true);
                SetPropertyReadOnly("并行度", true);
                SetPropertyReadOnly("定时器描述", true);
            }
            else
            {
                SetPropertyReadOnly("定时器名称", false);
                SetPropertyReadOnly("启动模块", false);
                SetPropertyReadOnly("并行度", false);
                SetPropertyReadOnly("定时器描述", false);
            }
        }
        #endregion
    }
    #endregion

    #region 上下文菜单
    //流程树上下文菜单
    class ContextMenuFlow : CIRContextMenu
    {
        /// <summary>
        /// The two items created without a command are kept in fields rather than locals.
        /// </summary>
        private CIRMenuItem itemRefTcc;
        private CIRMenuItem itemArchives;

        public ContextMenuFlow()
        {
            CIRMenuItem item = null;

            // Items are added in display order; each CIRMenuSplider separates one group from the
            // next.
            item = new CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse, ECommonICON.BMResourceCollapse);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.NULLICON);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.NULLICON);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            // Built with a null command, unlike its neighbours.
            itemArchives = new CIRMenuItem("装载归档...", null, ECommonICON.BMArchive);
            base.Items.Add(itemArchives);

            // These items pass MainWindowCommandBinding.Common as an extra argument, which the
            // tree-expand items do not.
            base.Items.Add(new CIRMenuItem("编译", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("发布", Commands.CMDPublishFlow, ECommonICON.BMPublishFlow, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());

            base.Items.Add(new CIRMenuItem("签入", Commands.CMDFlowCheckIn, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("签出", Commands.CMDFlowCheckOut, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());

            itemRefTcc = new CIRMenuItem("转到引用...");
            base.Items.Add(itemRefTcc);
            base.Items.Add(new CIRMenuSplider());

            // Delete, new-module and variable items share one group before the copy and property
            // entries.
            base.Items.Add(new CIRMenuItem("删除", Commands.CMDDeleteFlow, ECommonICON.NULLICON, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("新建模块", Commands.CMDNewModul, ECommonICON.BMNewModul, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("私有变量", Commands.CMDShowTccVariable, ECommonICON.BMFlowVariable));
            base.Items.Add(new CIRMenuSplider());

            base.Items.Add(new CIRMenuItem("复制到 ...", Commands.CMDCopyFlowCommand, ECommonICON.BMTextEditorCopy));
            base.Items.Add(new CIRMenuSplider());

            // The property entry uses the same CMDShowPropertyForm command as the module menu's
            // property entry.
            base.Items.Add(new CIRMenuItem("属性", Commands.CMDShowPropertyForm, ECommonICON.BMResourceProperty));
        }
    }

    //模块上下文菜单
    public class ContextMenuModul : CIRContextMenu
    {
        /// <summary>
        /// Module menu: the open-text and open-view items use click handlers instead of commands.
        /// </summary>
        public ContextMenuModul()
        {
            CIRMenuItem item = null;
            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.NULLICON);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.NULLICON);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("打开文本", null, ECommonICON.BMModulCode);
            base.Items.Add(item);
            (item as MenuItem).Click += new RoutedEventHandler(showcode_Click);

            item = new CIRMenuItem("打开视图", null, ECommonICON.BMModulJobRelation);
            (item as MenuItem).Click += new RoutedEventHandler(showrelation_Click);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("新建模块", Commands.CMDNewModul, ECommonICON.BMNewModul, MainWindowCommandBinding.Common);
            base.Items.Add(item);
            item = new CIRMenuItem("删除模块", Commands.CMDDeleteModul, ECommonICON.NULLICON, MainWindowCommandBinding.Common);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            // The property entry uses CMDShowPropertyForm, as in the flow menu.
            base.Items.Add(new CIRMenuItem("模块属性", Commands.CMDShowPropertyForm, ECommonICON.BMResourceProperty));
            item = null;
        }

        /// <summary>
        /// Reads the resource tree's selected module at click time; if the selection is not a
        /// CData_Modul, the click does nothing.
        /// </summary>
        private void showrelation_Click(object sender, RoutedEventArgs e)
        {

            UserControlResourceTree tree = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
            CData_Modul modul = tree.SelectedModul as CData_Modul;
            if (modul != null)
            {
                // Opens the job-relation view for that module through the dock control.
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
            }
        }

        /// <summary>
        /// Same lookup as showrelation_Click, but opens the module's XML editor.
        /// </summary>
        private void showcode_Click(object sender, RoutedEventArgs e)
        {
            UserControlResourceTree tree = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
            CData_Modul modul = tree.SelectedModul as CData_Modul;
            if (modul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(modul);
            }
        }

    }
    //定时器上下文菜单
    class ContextMenuTCCFlow : CIRContextMenu
    {
        /// <summary>
        /// Menu for the timer branch of the tree: its compile, check-in and check-out items reuse
        /// the single-flow commands with labels for all flows, and it adds items for new sub-flows
        /// and main flows.
        /// </summary>
        public ContextMenuTCCFlow()
        {
            CIRMenuItem item = null;

            item = new CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse, ECommonICON.BMResourceCollapse);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.NULLICON);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.NULLICON);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());

            // The scope of the compile command depends on that command's handler, since this menu
            // passes the same command as the flow menu.
            base.Items.Add(new CIRMenuItem("编译所有流程", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());

            base.Items.Add(new CIRMenuItem("签入所有流程", Commands.CMDFlowCheckIn, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("签出所有流程", Commands.CMDFlowCheckOut, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());

            // The new sub-flow and new main flow items use different commands and icons; the
            // main-flow item has no icon.
            item = new CIRMenuItem("新增子流程", Commands.CMDNewItemSubFlow, ECommonICON.BMNewFlow);
            base.Items.Add(item);

            item = new CIRMenuItem("新增主流程", Commands.CMDNewFlow, ECommonICON.NULLICON);
            base.Items.Add(item);
        }

    }
    #endregion
}
