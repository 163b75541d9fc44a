using ZalteVex;
using CIRUI;
using Monitor;
using System.Windows;
using WPF.MDI;
using System.Windows.Forms;
using Monitor.UI;
using FensaNia;
using CIRComm;

namespace Monitor.Control
{
    /// <summary>
    /// 层叠
    /// </summary>
    public class MdiCascadeCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            Global.MainForm.MMdiManager.Cascade();
        }

        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // Arranging windows needs at least one child window open.
            return Global.MainForm.MMdiManager.MMdiContainer.Children.Count > 0;
        }
    }

    /// <summary>
    /// 关闭所有
    /// </summary>
    public class MdiCloseAllCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // A non-null parameter means the command came from the menu and the user is asked to
            // confirm; a null parameter closes all windows without asking.
            if (param != null)//如果从菜单点击需要询问
            {
                if (CIRMessageBox.ShowConfirm("确定关闭所有窗口?") == MessageBoxResult.Yes)
                {
                    Global.MainForm.MMdiManager.AllClose();
                }
            }
            else
            {
                Global.MainForm.MMdiManager.AllClose();
            }
        }

        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return Global.MainForm.MMdiManager.MMdiContainer.Children.Count > 0;
        }
    }

    /// <summary>
    /// 水平
    /// </summary>
    public class MdiHorizontalCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            Global.MainForm.MMdiManager.Horizontal();
        }

        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return Global.MainForm.MMdiManager.MMdiContainer.Children.Count > 0;
        }
    }

    /// <summary>
    /// 垂直
    /// </summary>
    public class MdiVerticalCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            Global.MainForm.MMdiManager.Vertical();
        }
        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return Global.MainForm.MMdiManager.MMdiContainer.Children.Count > 0;
        }
    }

    /// <summary>
    /// 关闭当前
    /// </summary>
    public class MdiCloseCurrentCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            Global.MainForm.MMdiManager.CloseCurrent();
        }
        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return Global.MainForm.MMdiManager.MMdiContainer.Children.Count > 0;
        }
    }

    /// <summary>
    /// 打开最大化窗口列表对话框
    /// </summary>
    public class MdiListDialogWindowOpenCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // This command overrides no CanExecute, so it is always enabled.
            Global.MainForm.MMonitorMenu.OpenMdiListDialogWindow();
        }
    }
}
