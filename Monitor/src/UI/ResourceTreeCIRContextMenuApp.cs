/*
 * Extends the resource tree context menu with a separator followed by the merged application
 * command items.
 */
using FensaNia;
using ZalteVex;
using CIRUI;

namespace Monitor.UI
{
    public class ResourceTreeCIRContextMenuApp : ResourceTreeContextMenuTreeView
    {
        public ResourceTreeCIRContextMenuApp()
        {
            this.Items.Add(new CIRMenuSplider());
            this.Merge(new AppCommandContextMenu());
        }
    }
}
