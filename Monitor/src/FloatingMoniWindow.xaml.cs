/*
 * Shows a small floating window that summarizes job counts per state for Global.ZalteVex and links
 * to the main window. Every two seconds a DispatcherTimer sums each count over all modules into
 * the shared info object. ShowInfo then rotates one state at a time into the window's showInfo
 * area, and ShowList writes all nine counts into the labels of a list. That list sits in a popup
 * that opens when the pointer enters the window. Double-clicking a list row opens a job monitor
 * filtered to that row's state, and double-clicking the window or the tray icon toggles the main
 * window. Closing stops the timer and disposes the tray icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CIRComm;
using System.Windows;
using System.Windows.Threading;
using CIRUI;
using ZalteVex;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Runtime.InteropServices;
using FensaNia;
using System.Windows.Input;
using Monitor.UI;
using Monitor.Model;
using Forms = System.Windows.Forms;
using System.Windows.Interop;

namespace Monitor
{
    public partial class FloatingMoniWindow : Window, IDisposable
    {
        #region 参数定义
        /// <summary>
        /// 悬浮列表控件
        /// </summary>
        private CIRListBox listBox = new CIRListBox();
        /// <summary>
        /// 刷新显示信息的计时器(globalMonitor)
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// 托盘图标
        /// </summary>
        private Forms.NotifyIcon notifyIcon;
        /// <summary>
        /// 画刷转换器
        /// </summary>
        private BrushConverter converter = new BrushConverter();
        /// <summary>
        /// windows菜单对象
        /// </summary>
        private Popup popup = new Popup();
        /// <summary>
        /// 屏幕最大宽度
        /// </summary>
        private double maxLeft = SystemParameters.WorkArea.Width;
        /// <summary>
        /// 屏幕最大高度
        /// </summary>
        private double maxTop = SystemParameters.WorkArea.Height;
        /// <summary>
        /// 监控状态任务数集
        /// </summary>
        DataClassJobStateTotal<ZalteVex.ZalteVex> info = new DataClassJobStateTotal<ZalteVex.ZalteVex>(Global.ZalteVex);
        /// <summary>
        /// 时间窗
        /// </summary>
        Label norun = new Label();
        /// <summary>
        /// 等待时间窗
        /// </summary>
        Label waiting = new Label();
        /// <summary>
        /// 依赖
        /// </summary>
        Label waitingUser = new Label();
        /// <summary>
        /// 正在执行
        /// </summary>
        Label running = new Label();
        /// <summary>
        /// 错误
        /// </summary>
        Label error = new Label();
        /// <summary>
        /// 失败
        /// </summary>
        Label fail = new Label();
        /// <summary>
        /// 成功
        /// </summary>
        Label success = new Label();
        /// <summary>
        /// 忽略错误
        /// </summary>
        Label ignoreErr = new Label();
        /// <summary>
        /// 未知状态
        /// </summary>
        Label other = new Label(); 
        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化悬浮窗
        /// </summary>
        public FloatingMoniWindow()
        {
            // InitializeComponent has to run first, because layoutRoot and showInfo come from the
            // XAML and are used by InitPopup, the MouseEnter subscription below and ShowInfo.
            InitializeComponent();
            // Builds the nine state rows in listBox, and InitPopup then wraps that same listBox in
            // the popup's border.
            InitListBox();
            InitPopup();
            InitNotifyIcon();
            // The timer starts here, so the first refresh comes two seconds after construction.
            // Until then the rows show the counts info held when the window was built.
            InitItmer();
            this.MouseLeftButtonDown +=new MouseButtonEventHandler(Window_MouseDown);
            this.layoutRoot.MouseEnter +=new MouseEventHandler(Window_MouseEnter);
            this.MouseDoubleClick +=new MouseButtonEventHandler(Window_MouseDoubleClick);
            this.Closing +=new CancelEventHandler(Window_Closing); 
            this.Top = 40;
            this.ShowInTaskbar = false;
            this.WindowStyle = WindowStyle.None;
            // Width is already known from the XAML, so the window starts 40 units in from the
            // right edge of the work area and 40 down from the top. For example, a 1920-wide work
            // area and a 200-wide window give Left = 1680.
            this.Left = maxLeft - this.Width - 40;
            this.Opacity = 0.9;
            this.OpacityMask = Brushes.Aqua;
            this.ContextMenu = new ContextMenuFloatingWindow();
            // The extended style is changed in Window_Loaded, since the native handle returned by
            // WindowInteropHelper exists by then.
            this.Loaded += new RoutedEventHandler(Window_Loaded); 
        }
        #endregion
        #region //作用：窗体加载后隐藏在任务栏，防止任务栏页面过长
        /// <summary>
        /// Adds WS_EX_TOOLWINDOW to the window's extended style, which keeps the floating window
        /// out of the taskbar and the Alt+Tab list.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            // The old style is OR-ed with the flag so every extended style bit already set stays
            // in place.
            int oldStyle = GetWindowLong(windowHandle, GWL_EXSTYLE);
            SetWindowLong(windowHandle, GWL_EXSTYLE, new IntPtr(oldStyle | WS_EX_TOOLWINDOW));
        }

        /// <summary>
        /// GWL_EXSTYLE is the index that selects the extended window style in GetWindowLong and
        /// SetWindowLong, and WS_EX_TOOLWINDOW is the tool-window bit added to it.
        /// </summary>
        public const int GWL_EXSTYLE = -20;
        public const int WS_EX_TOOLWINDOW = 0x0080;

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        #endregion
        #region 双击悬浮窗打开界面
        /// <summary>
        /// Toggles the main window: if the main form is minimized it is maximized and brought to
        /// the front, and in any other state it is minimized. Handled stops the double-click from
        /// bubbling further.
        /// </summary>
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Global.MainForm.WindowState == WindowState.Minimized)
            {
                Global.MainForm.WindowState = WindowState.Maximized;
                Global.MainForm.Activate();
            }
            else
            {
                Global.MainForm.WindowState = WindowState.Minimized;
            }
            e.Handled = true;
        }
        #endregion
        #region 初始化监控程序和图标
        /// <summary>
        /// 初始化timer 
        /// </summary>
        private void InitItmer()
        {
            this.timer = new DispatcherTimer();
            // Sets the refresh period. Every two seconds the counts are recomputed and the
            // rotating status advances by one property. DispatcherTimer ticks on the UI thread, so
            // the handler can set label content directly.
            this.timer.Interval = new TimeSpan(0, 0, 2);
            this.timer.Tick +=new EventHandler(timer_Tick);
            this.timer.Start();
        }
        /// <summary>
        /// 初始化图标
        /// </summary>
        private void InitNotifyIcon()
        {
            notifyIcon = new Forms.NotifyIcon();
            notifyIcon.BalloonTipText = "系统监控中... ...";
            // Shows the balloon text set above, passing 2000 ms as the timeout.
            notifyIcon.ShowBalloonTip(2000);
            notifyIcon.Text = "系统监控中... ...";
            // The tray icon is the icon associated with the running executable.
            notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            notifyIcon.Visible = true;
            notifyIcon.ContextMenu = new ContextMenuNotifyIcon();
            notifyIcon.DoubleClick +=new EventHandler(notifyIcon_DoubleClick); 
        }

        /// <summary>
        /// Does the same main-window toggle as Window_MouseDoubleClick, reached from the tray icon.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            if (Global.MainForm.WindowState == WindowState.Minimized)
            {
                Global.MainForm.WindowState = WindowState.Maximized;
                Global.MainForm.Activate();
                return;
            }
            Global.MainForm.WindowState = WindowState.Minimized;
            return;
        } 
        #endregion
        #region 初始化Popup
        /// <summary>
        /// 初始化Popup
        /// </summary>
        private void InitPopup()
        {
            Border b = new Border();
            // This light fill becomes the background of the popup's border.
            Brush brush = (Brush)converter.ConvertFromString("#def3fc");
            //起始色
            b.Background = brush;
            brush = (Brush)converter.ConvertFromString("#9fcee8");
            //结束色
            b.Child = this.listBox;
            // 半透明化
            b.Opacity = 0.9; 
            // With StaysOpen false the popup closes when the user clicks outside it, and
            // Window_MouseEnter opens it again.
            this.popup.StaysOpen = false;
            this.popup.Child = b;
            // The popup appears under layoutRoot, 3 units below it.
            this.popup.Placement = PlacementMode.Bottom;
            this.popup.PlacementTarget = this.layoutRoot;
            // AllowsTransparency lets the border's 0.9 opacity show through instead of being drawn
            // on an opaque popup surface.
            this.popup.AllowsTransparency = true;
            this.popup.VerticalOffset = 3; 
        }
        #endregion
        #region 初始化ListBox
        /// <summary>
        /// 初始化ListBox
        /// </summary>
        private void InitListBox()
        {
            // Rows are added in the order below, and that is the order shown. It differs from the
            // alphabetical property order that ShowInfo rotates through.
            listBox.Width = 175;
            listBox.Background = Brushes.Transparent;
            // Each call passes the state's description as the title, the field label that ShowList
            // later updates, the state's current count in info, and the state itself as the row's
            // tag.
            AddItemToListBox(FensaNia.Extensions.GetDescription( EMoniJobStateType.Norun), norun, info.NorunCount, EMoniJobStateType.Norun);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.WaitingUser), waitingUser, info.WaitingUserCount, EMoniJobStateType.WaitingUser);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Waiting), waiting, info.WaitingCount, EMoniJobStateType.Waiting);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Running), running, info.RunningCount, EMoniJobStateType.Running);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Error), error, info.ErrorCount, EMoniJobStateType.Error);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Fail), fail, info.FailCount, EMoniJobStateType.Fail);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Success), success, info.SuccessCount, EMoniJobStateType.Success);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.IgnoreErr), ignoreErr, info.IgnoreErrCount, EMoniJobStateType.IgnoreErr);
            AddItemToListBox(FensaNia.Extensions.GetDescription(EMoniJobStateType.Other), other, info.OtherCount, EMoniJobStateType.Other);
        }
        /// <summary>
        /// 添加列表项
        /// </summary>
        /// <param name="title">显示的列的头部文本</param>
        /// <param name="lbl">该列内容</param>
        /// <param name="value">该列的数值</param>
        /// <param name="tag">状态标记的区分，以便双击更新时显示相对应右面的界面窗口</param>
        private void AddItemToListBox(string title, Label lbl, int value, EMoniJobStateType tag)
        {
            // Builds one row with three columns: 20 wide for the hover marker, 70 wide for the
            // title, and the rest for the count.
            CIRListBoxItem item = new CIRListBoxItem();
            Grid grid = new Grid();
            //添加分割
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            //添加光标指示器
            Border border = new Border();
            // pointBorder is looked up from this window's resources, and FindResource throws if no
            // resource has that key.
            border.Style = this.FindResource("pointBorder") as Style;
            border.Width = 10;
            border.Height = 10;
            border.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            border.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            border.SetValue(Grid.ColumnProperty,0);
            border.Visibility= Visibility.Hidden;
            grid.Children.Add(border);
            //添加中间折叠状态文字
            Label lblTitle = new Label() { Content = title };
            lblTitle.SetValue(Grid.ColumnProperty, 1);
            lblTitle.Foreground = (Brush)converter.ConvertFromString("#565656");
            grid.Children.Add(lblTitle);
            //数据展示 
            lbl.Content = value;
            lbl.SetValue(Grid.ColumnProperty, 2);
            lbl.Foreground = (Brush)converter.ConvertFromString("#269317");
            grid.Children.Add(lbl);
            item.Background = Brushes.Transparent;
            item.Content = grid;
            item.Height = 27;
            item.IsTransparent = true;
            // Rows cannot be selected, so the list only displays values and reacts only to
            // double-click.
            item.CanSelected = false;
            // The tag carries the row's state to item_MouseDoubleClick.
            item.Tag = tag;
            item.MouseDoubleClick +=new MouseButtonEventHandler(item_MouseDoubleClick);
            // The marker shows while the pointer moves over the row and hides again when it
            // leaves.
            item.MouseMove +=(sender, e) =>
            {
                border.Visibility = Visibility.Visible; 
            };
            item.MouseLeave +=(sender, e) =>
            {
                border.Visibility = Visibility.Hidden;
            }; 
            this.listBox.Items.Add(item);
        }
        /// <summary>
        /// listBox双击设置作用显示不同状态的下率界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Selects Global.ZalteVex in the main form's resource tree before opening the monitor.
            Global.MainForm.MResourceTree.SelectedItem = Global.ZalteVex;
            // The tag set in AddItemToListBox gives the state this row stands for, and the new job
            // monitor is filtered to that single state.
            EMoniJobStateType tag = (EMoniJobStateType)(sender as CIRListBoxItem).Tag;
            UserControlJobMoni moniJob = new UserControlJobMoni();
            moniJob.MoniJobStateList = new List<EMoniJobStateType>() { tag };
            // The count is read back from the row's label. ShowList and AddItemToListBox store an
            // int there, so parsing its text recovers the number; for example, a label showing 3
            // gives jobCount 3.
            int jobCount = 0;
            switch (tag)
            {
                case EMoniJobStateType.Norun:
                    jobCount = int.Parse(norun.Content.ToString());
                    break;
                case EMoniJobStateType.WaitingUser:
                    jobCount = int.Parse(waitingUser.Content.ToString());
                    break;
                case EMoniJobStateType.Waiting:
                    jobCount = int.Parse(waiting.Content.ToString());
                    break;
                case EMoniJobStateType.Running:
                    jobCount = int.Parse(running.Content.ToString());
                    break;
                case EMoniJobStateType.Error:
                    jobCount = int.Parse(error.Content.ToString());
                    break;
                case EMoniJobStateType.Fail:
                    jobCount = int.Parse(fail.Content.ToString());
                    break;
                case EMoniJobStateType.Success:
                    jobCount = int.Parse(success.Content.ToString());
                    break;
                case EMoniJobStateType.IgnoreErr:
                    jobCount = int.Parse(ignoreErr.Content.ToString());
                    break;
                case EMoniJobStateType.Other:
                    jobCount = int.Parse(other.Content.ToString());
                    break;
                default:
                    break;
            }
            // The main window is maximized and activated in every case. The monitor form is added
            // only when the state has at least one job, so with a count of 0 the user just lands
            // in the main window.
            Global.MainForm.WindowState = WindowState.Maximized;
            Global.MainForm.Activate();
            if (jobCount != 0)
            {
                Global.MainForm.MMdiManager.AddCommonForm(moniJob);
            }
        }
        #endregion
        #region 悬浮窗的显示和关闭
        /// <summary>
        /// 鼠标事件-MouseEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // Whenever the pointer enters layoutRoot, the state list opens below the window.
            this.popup.IsOpen = true;
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The timer is stopped before Dispose nulls it, so no further tick runs.
            this.timer.Stop();
            this.Dispose();
        }
        #endregion
        #region 悬浮窗数据刷新事件
        /// <summary>
        /// 悬浮窗数据刷新事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Each count is the sum of that count over every module returned by GetAllCData_Modul,
            // which is called once per count. For example, modules with RunningCount 2 and 5 give
            // 7.
            info.NorunCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.NorunCount);
            info.WaitingUserCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.WaitingUserCount);
            info.WaitingCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.WaitingCount);
            info.RunningCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.RunningCount);
            info.SuccessCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.SuccessCount);
            info.ErrorCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.ErrorCount);
            info.FailCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.FailCount);
            info.IgnoreErrCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.IgnoreErrCount);
            info.OtherCount = Global.ZalteVex.GetAllCData_Modul().Sum(m => m.OtherCount);
            // ShowInfo advances the rotating single-state display, then ShowList writes all nine
            // counts into the list labels.
            ShowInfo();
            ShowList();
        } 
        /// <summary>
        /// 刷新ListBox信息
        /// </summary>
        private void ShowList()
        {
            // Content receives the int itself, and item_MouseDoubleClick relies on its text
            // parsing back to a number.
            norun.Content = info.NorunCount;
            waitingUser.Content = info.WaitingUserCount;
            waiting.Content = info.WaitingCount;
            running.Content = info.RunningCount;
            success.Content = info.SuccessCount;
            error.Content = info.ErrorCount;
            fail.Content = info.FailCount;
            ignoreErr.Content = info.IgnoreErrCount;
            other.Content = info.OtherCount;
        }
        /// <summary>
        /// 状态控件悬浮动画显示设置
        /// </summary>
        private object ShowInfoContent
        {
            // A write-only wrapper over the Content of the XAML element showInfo.
            set { this.showInfo.Content = value; }
        }
        /// <summary>
        /// 状态控件显示信息
        /// </summary>
        private void ShowInfo()
        {
            // The properties of info are sorted by name, so the rotation runs in alphabetical
            // order of property names, not in the order of the list rows.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(info).Sort();
            string infoStr = string.Empty;
            // index is static and advances once per call, and pdc[index - 1] is the property for
            // this tick. Starting from 0, the first call shows the first sorted property.
            index++;
            // Only the nine count properties map to a state description, and any other property
            // leaves infoStr empty.
            switch (pdc[index - 1].Name)
            {
                case "NorunCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Norun);
                    break;
                case "WaitingUserCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.WaitingUser);
                    break;
                case "WaitingCount":
                    infoStr =  FensaNia.Extensions.GetDescription(EMoniJobStateType.Waiting);
                    break;
                case "RunningCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Running);
                    break;
                case "SuccessCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Success); 
                    break;
                case "ErrorCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Error);
                    break;
                case "FailCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Fail); 
                    break;
                case "IgnoreErrCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.IgnoreErr);
                    break;
                case "OtherCount":
                    infoStr = FensaNia.Extensions.GetDescription(EMoniJobStateType.Other);
                    break;
            }
            // When index reaches pdc.Count, the counter wraps to 0 and nothing is drawn, so the
            // previous display stays for one more tick. With N sorted properties, calls draw
            // positions 1 through N-1 and the Nth call only resets.
            if (index == pdc.Count)
            {
                index = 0;
                return;
            }
            // A property with no matching state also leaves the previous display unchanged.
            if (string.IsNullOrEmpty(infoStr))
            {
                return;
            }
            // Builds a fresh row each tick with a 30-wide spacer, a 70-wide title column and the
            // value, which is read from info through the property descriptor.
            Grid grid = new Grid();
            grid.Height = 25;
            grid.VerticalAlignment = VerticalAlignment.Center;
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            //状态文字显示
            Label lbl = new Label() { Content = infoStr };
            Grid.SetColumn(lbl, 1);
            lbl.Foreground = (Brush)converter.ConvertFromString("#565656");
            grid.Children.Add(lbl);
            //状态数据显示
            Label lblData = new Label() { Content = pdc[index - 1].GetValue(info) };
            Grid.SetColumn(lblData, 2);
            lblData.Foreground = (Brush)converter.ConvertFromString("#269317");
            grid.Children.Add(lblData);
            lock (this)
            {
                // The new grid replaces the whole content of showInfo.
                ShowInfoContent = grid;
            }
        }

        #endregion
        #region windows窗体拖拽
        #region 窗体拖拽事件
        /// <summary>
        /// 窗体拖拽事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the list popup first, then DragMove moves the window with the pointer while
            // the left button is held.
            this.popup.IsOpen = false;
            this.DragMove();
        }
        /// <summary>
        /// 窗体拖拽位置移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                double x = e.GetPosition(this).X;
                double y = e.GetPosition(this).Y;
                double left = this.Left + (x - this.oldx);
                double top = this.Top + (y - this.oldy);
                if (left + (x - this.oldx) <= 0)
                {
                    left = 0;
                }
                if (top + (y - this.oldy) <= 0)
                {
                    top = 0;
                }
                if (top + this.Height >= maxTop)
                {
                    top = maxTop - this.Height;
                }
                if (left + this.Width >= maxLeft)
                {
                    left = maxLeft - this.Width;
                }
                this.Left = left;
                this.Top = top;
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        { 
            // Reached from Window_Closing. It drops the references to the list, converter, popup
            // and timer, and disposes the tray icon so it leaves the notification area.
            this.listBox = null;
            this.converter = null;
            this.popup = null;
            this.timer = null;
            this.notifyIcon.Dispose();
            this.Loaded -= new RoutedEventHandler(Window_Loaded);
        }
        #endregion
        #endregion 
        #region 属性字段
        /// <summary>
        /// 控件的静态数
        /// </summary>
        [ContextStatic]
        private static int index;
        /// <summary>
        /// 窗体拖拽实例上一次位置的X轴
        /// </summary>
        private double oldx;
        /// <summary>
        /// 窗体拖拽实例上一次位置的Y轴
        /// </summary>
        private double oldy;

        #endregion
    }
}
