/*
 * Shows a TimeWindowSet view for the given time window inside a CIRWindowBase dialog with the
 * supplied title and a fixed width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalteVex;

namespace Monitor.UI.DialogWindow.TimeWindowSet
{
  /// <summary>
  /// 时间窗管理页面
  /// </summary>
  public class UserControlTimeWindowSet : CIRUI.CIRWindowBase
  {
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="timeWindow">时间窗</param>
    /// <param name="title">标题</param>
    public UserControlTimeWindowSet(ZalteVexTimeWindow timeWindow, string title)
      : base(title)
    {
      // The time window goes straight to the view; the dialog keeps no reference of its own.
      this.Content = new TimeWindowSet(timeWindow);
      this.Width = 800;
    }
  }
}
