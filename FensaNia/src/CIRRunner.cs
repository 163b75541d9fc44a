/*
 * Runs an action once after a delay on the dispatcher of the calling thread.
 */
using System;
using System.Windows.Threading;

namespace FensaNia
{
    /// <summary>
    /// 延时执行：在界面线程上过一段时间后执行一次
    /// </summary>
    public static class CIRRunner
    {
        public static void Delay(Action action, int milliseconds)
        {
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (s, e) =>
            {
                // Stopping before the action runs keeps the timer from ticking again, so the
                // action runs once.
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
