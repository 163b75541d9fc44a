using CIRUI;
using System.Windows.Controls;

namespace Monitor.Control
{
    /// <summary>
    /// 退出全屏显示
    /// </summary>
    public class SystemFullscreenExitCommand: CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // Runs only while full screen, and CanExecute disables the command otherwise.
            if (Global.MainForm.Fullscreen)
                Global.MainForm.Fullscreen = false;
        }
        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return Global.MainForm.Fullscreen;
        }
    }
}
