/*
 * A narrow arrow button that, when clicked, opens its assigned context menu just below itself.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CIRUI
{
    /// <summary>
    /// 小箭头按钮：单击在按钮下方打开 Menu
    /// </summary>
    public class CIRArrowButton : Button
    {
        public CIRArrowButton()
        {
            Content = "▾";
            Width = 20;
        }

        public CIRContextMenu Menu { get; set; }

        protected override void OnClick()
        {
            // Click handlers run first; when no Menu is set, the click does nothing more.
            base.OnClick();
            if (Menu == null)
                return;
            // Target and placement are set on every click, so one menu can be shared by several
            // buttons.
            Menu.PlacementTarget = this;
            Menu.Placement = PlacementMode.Bottom;
            Menu.IsOpen = true;
        }
    }
}
