/*
 * Builds an MdiChild whose content is a grid, with a styled title on an auto-height top row and
 * the given MdiCommonWind filling the star-sized row below. Title reads and writes one reused
 * TextBlock, so it can be set before or after SetContent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPF.MDI;

namespace Monitor.UI.MdiWindow.Base
{
  /// <summary>
  /// 带标题的MdiChild
  /// </summary>
  public class MdiChildTitled : MdiChild
  {
    /// <summary>
    /// 标题
    /// </summary>
    public string Title
    {
      get
      {
        return txtTitle.Text;
      }
      set
      {
        txtTitle.Text = value;
      }
    }
    TextBlock txtTitle = new TextBlock();
    /// <summary>
    /// 设置页面
    /// </summary>
    /// <param name="mdiCommonWind"></param>
    internal void SetContent(MdiCommonWind mdiCommonWind)
    {
      Grid grid = new Grid();
      this.Content = grid;
      grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
      grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
      txtTitle.Style = (Style)this.FindResource("metro_PageTitle");
      // SetContent may run more than once, and WPF refuses to add an element that still has a
      // panel parent, so the TextBlock is detached first.
      Panel oldParent = txtTitle.Parent as Panel;
      if (oldParent != null) oldParent.Children.Remove(txtTitle);
      grid.Children.Add(txtTitle);
      // The title has no row set and so stays in row 0.
      mdiCommonWind.SetValue(Grid.RowProperty, 1);
      grid.Children.Add(mdiCommonWind);
    }

  }
}
