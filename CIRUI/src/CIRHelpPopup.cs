/*
 * A popup holding a CIRHelpTip with its header shown. The tip's close button raises Closing, which
 * this popup answers by closing itself; StaysOpen false also closes it on a click outside.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace CIRUI
{
    /// <summary>
    /// 弹出的帮助提示（内容为 CIRHelpTip，关闭按钮关闭弹出框）
    /// </summary>
    public class CIRHelpPopup : Popup
    {
        private readonly CIRHelpTip mTip = new CIRHelpTip() { IsShowHeader = true };

        public CIRHelpPopup()
        {
            Child = mTip;
            Placement = PlacementMode.Center;
            StaysOpen = false;
            AllowsTransparency = true;
            mTip.Closing += (s, e) => IsOpen = false;
        }

        public string Header
        {
            set { mTip.Header = value; }
        }

        public int HelpCode
        {
            // Stored in the tip as text, so a code of 0 still appears, as 帮助编号：0.
            set { mTip.HelpCode = value.ToString(); }
        }

        public string HelpTitle
        {
            set { mTip.HelpTitle = value; }
        }

        /// <summary>
        /// 在 PlacementTarget 上显示；PlacementTarget 未显示时不打开，返回 false
        /// </summary>
        public bool Open()
        {
            // Opening is refused when there is no target or the target is not visible.
            if (PlacementTarget == null || !PlacementTarget.IsVisible)
                return false;
            IsOpen = true;
            // Returns the actual IsOpen value read back after the set.
            return IsOpen;
        }
    }
}
