using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZalteVex;

namespace Manager
{
    /// <summary>
    /// 延时在界面线程上执行一个动作
    /// </summary>
    public static class CIRRunner
    {
        public static void Delay(Action action, int milliseconds)
        {
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }

    /// <summary>
    /// 系统键盘状态
    /// </summary>
    public static class CIRInteropServices
    {
        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        /// <summary>
        /// 大写锁定是否打开（VK_CAPITAL 的切换位）
        /// </summary>
        public static bool CapsLockStatus
        {
            get { return (GetKeyState(0x14) & 1) == 1; }
        }
    }

    /// <summary>
    /// 导入导出预览表的一行
    /// </summary>
    public class DataClassPreviewGrid
    {
        public int No { get; set; }
        public CData_Flow Flow { get; set; }
        public bool IsSelected { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// 带标题的水平分隔线
    /// </summary>
    public class HorizontalSeparator : UserControl
    {
        private readonly TextBlock mHeader = new TextBlock() { Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
        private readonly Separator mLine = new Separator() { VerticalAlignment = VerticalAlignment.Center };

        public HorizontalSeparator()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(mHeader, Dock.Left);
            panel.Children.Add(mHeader);
            panel.Children.Add(mLine);
            Content = panel;
        }

        public string Header
        {
            get { return mHeader.Text; }
            set { mHeader.Text = value; }
        }

        public bool IsShowLine
        {
            get { return mLine.Visibility == Visibility.Visible; }
            set { mLine.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }
    }
}
