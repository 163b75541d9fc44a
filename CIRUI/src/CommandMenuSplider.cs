/*
 * Separator item built on CommandMenuItem that only turns off hit testing and leaves IsEnabled at
 * its default.
 */
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 分割线
    /// </summary>
    public sealed class CommandMenuSplider : CommandMenuItem
    {
        public CommandMenuSplider()
        {
            this.IsHitTestVisible = false;
        }

    }
}
