/*
 * Command that asks the topmost graph monitoring view to select its current item. Any other
 * window, or no window at all, leaves it nothing to do.
 */
using CIRUI;
using System.Threading;
using Monitor.UI;

namespace Monitor
{
    public class RelationAndTreeToSelectedCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
            if (child != null)
            {
                MoniWindowBase UC = child.Content as MoniWindowBase;
                if (UC == null)
                {
                    return;
                }

                // PageType MoniGraph is taken to mean that the content is a UserControlGraphMoni.
                if (UC.PageType == EMoniWindowsType.MoniGraph)
                {
                    (UC as UserControlGraphMoni).ToSelectItem();
                }
            }
        }
    }
}
