/*
 * Application-wide helpers for WPF clients: a busy flag with wait cursor, a way to let queued UI
 * work run, and a check for another running copy.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace FensaNia
{
    /// <summary>
    /// 应用程序级操作：忙碌状态、消息泵、单实例检查
    /// </summary>
    public static class CIRApplication
    {
        /// <summary>
        /// 是否有操作正在执行
        /// </summary>
        public static bool IsWait { get; private set; }

        /// <summary>
        /// 本程序是否已有另一个实例在运行
        /// </summary>
        public static bool IsRunning
        {
            // The current process matches its own name, so a count above 1 means another copy is
            // running.
            get { return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1; }
        }

        /// <summary>
        /// 进入/退出忙碌状态：给出控件时只设该控件的鼠标，否则设整个程序的鼠标；退出时总是恢复整个程序的鼠标
        /// </summary>
        public static void SetWait(bool iswait, object sender = null)
        {
            IsWait = iswait;
            Cursor cursor = iswait ? Cursors.Wait : null;
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
                element.Cursor = cursor;
            // With a FrameworkElement sender, entering wait changes only that element's cursor.
            // Leaving wait, or entering without a sender, sets or clears the global
            // Mouse.OverrideCursor. A sender that is not a FrameworkElement, when entering wait,
            // changes no cursor.
            if (sender == null || !iswait)
                Mouse.OverrideCursor = cursor;
        }

        /// <summary>
        /// 处理完界面线程中排队的消息（重绘等）再返回
        /// </summary>
        public static void DoEvents()
        {
            // Invoke blocks until an empty action runs at Background priority, so higher-priority
            // queued work such as rendering runs first.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
