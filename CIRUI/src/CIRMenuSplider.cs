/*
 * Separator item that keeps the base item style and ignores hit testing, but unlike the
 * AddSeparator item it stays enabled.
 */
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 分割线
    /// </summary>
    public sealed class CIRMenuSplider : CIRMenuItem
    {
        public CIRMenuSplider()
        {
            this.IsHitTestVisible = false;
        }

    }
}
