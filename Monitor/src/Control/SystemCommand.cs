/*
 * Closes the main window when one exists, and switches the window into fullscreen mode. The
 * fullscreen command only sets Fullscreen to true and is enabled only while the window is not
 * already fullscreen.
 */
using System.Threading;
using System.Windows;
using CIRComm;
using FensaNia;
using Monitor.UI;
using CIRUI;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 命令：退出
    /// </summary>
    public class SystemCloseCommand : CommandBase
    {
		public override void RunWithReport(object param)
		{
			if(Global.MainForm!=null)
			{
				Global.MainForm.Close();
			}
		}
    }
	
	/// <summary>
	/// 命令：全屏模式
	/// </summary>
	public class SystemFullscreenCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
			if(!Global.MainForm.Fullscreen)
			{
				Global.MainForm.Fullscreen = true;
			}
		}
		
		public override bool CanExecute(object parameter)
		{
			return !Global.MainForm.Fullscreen;
		}
	}
}
