/*
 * Builds an MDI child whose content is this grid, with a title row shown only while maximized and
 * a content row that subclasses fill through the protected Content setter. On load it hooks F5 and
 * window-state changes, starts a 10-second timer, calls DoTimerTick once and maximizes the child.
 * Subclasses customize Refresh, which runs on F5, and DoTimerTick, which runs on each tick only
 * while this child is the top window of the MDI container.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WPF.MDI;

namespace Monitor.UI
{
    /// <summary>
    /// Mdi子窗口Grid容器,应用于Mdi子窗口的顶层，主要实现窗体移动值原始值后一些特殊操作
    /// </summary>
    public class MdiCommonWind:Grid 
    {
        DispatcherTimer timer;

        public MdiChild MMdiChild
        {
            get { return mMdiChild; }
        }

        private MdiChild mMdiChild;

        /// <summary>
        ///  页面标题
        /// </summary>
        private TextBlock txtHeader;

        /// <summary>
        ///  页面内容
        /// </summary>
        private UserControl mPageContent;

        /// <summary>
        /// 以MdiCommonWind为基础构建一个Mdi子窗口
        /// </summary>
        /// <param name="title"></param>
        public MdiCommonWind(string title)
        {
            //添加页面行定义
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // Row 0 sizes to the title; row 1 takes the rest for page content.
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            //添加页面标题控件
            txtHeader = new TextBlock()
            {
                Text = title,
            };
            // FindResource searches the element tree and application resources and throws if no
            // metro_PageTitle style is found.
            txtHeader.Style = (Style)FindResource("metro_PageTitle");
            this.Children.Add(txtHeader);

            mPageContent = new UserControl();
            this.Children.Add(mPageContent);
            mPageContent.SetValue(Grid.RowProperty, 1);

            mMdiChild = new MdiChild()
            {
                Title = title,
                Width = 940,
                Height = 600,
                Content = this
            };

            this.Loaded += new RoutedEventHandler(MdiCommonWind_Loaded);
        }

        /// <summary>
        /// 以MdiCommonWind为基础构建一个Mdi子窗口
        /// </summary>
        /// <param name="title"></param>
        public MdiCommonWind(string title,double width,double height)
        {
            // This overload sets only the MDI child's title and size; it adds no rows, header or
            // page-content control.
            mMdiChild = new MdiChild()
            {
                Title = title,
                Width = width,
                Height = height,
                Content = this
            };

            this.Loaded += new RoutedEventHandler(MdiCommonWind_Loaded);
        }

        /// <summary>
        /// 加载处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MdiCommonWind_Loaded(object sender, RoutedEventArgs e)
        {
            mMdiChild.KeyUp += new System.Windows.Input.KeyEventHandler(MMdiChild_KeyUp);
            mMdiChild.WindowStateChange += new EventHandler(MMdiChild_WindowStateChange);
            InitTimer();
            // Runs the tick work once right away instead of waiting 10 seconds; the base
            // DoTimerTick stops the timer, so ticks continue only when a subclass override does
            // not call the base.
            DoTimerTick();
            // The state-change handler is attached before this line, so a state-change event
            // raised by maximizing reaches it.
            mMdiChild.WindowState = System.Windows.WindowState.Maximized;
        }

        /// <summary>
        /// Mdi子窗口处于最大化还原时隐藏页面标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MMdiChild_WindowStateChange(object sender, EventArgs e)
        {
            var _mdiChild = (MdiChild)sender;
            if (_mdiChild != null && txtHeader != null)
            {
                if (_mdiChild.WindowState == System.Windows.WindowState.Maximized)
                {
                    txtHeader.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    txtHeader.Visibility=System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 设置Mdi子窗口按F5刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MMdiChild_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key==System.Windows.Input.Key.F5)
            {
                // The wait cursor is set before Refresh and the arrow is restored after it;
                // Refresh runs on the UI thread inside this handler.
                this.Cursor = Cursors.Wait;
                Refresh();
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Mdi主窗口当前位于激活状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            var topChild = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
            // Ticks for a child that is not on top are skipped, so hidden pages do no tick work
            // while the timer keeps firing.
            if (topChild == mMdiChild)
            {
                DoTimerTick();
            }
        }

        /// <summary>
        /// 刷新数据内容
        /// </summary>
        protected virtual void Refresh()
        {
        }

        /// <summary>
        /// 定时到时处理
        /// </summary>
        protected virtual void DoTimerTick()
        {
            timer.Stop();
        }

        /// <summary>
        /// 开启定时
        /// </summary>
        private void InitTimer()
        {
            timer=new DispatcherTimer();
            // TimeSpan(0,0,10) is 10 seconds.
            timer.Interval = new TimeSpan(0,0,10);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        protected UserControl Content
        {
            // Setter only; it places the page into row 1 through mPageContent, which only the
            // title-only constructor creates.
            set { mPageContent.Content = value; }
        }

        /// <summary>
        /// Registered with a null default; subclasses may override the SelectedItem wrapper.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(MdiCommonWind), new PropertyMetadata(null));

        public virtual object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
