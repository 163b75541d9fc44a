/*
 * Wraps the application command menu as a context menu by merging a new AppCommandMenu into
 * itself, bound to one app when one is given.
 */
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Monitor.UI
{
    public class AppCommandContextMenu : CommandContextMenu
    {
        public AppCommandContextMenu()
        {
            Extensions.Merge(this, new AppCommandMenu());
        }

        public AppCommandContextMenu(CData_App  app)
        {
            Extensions.Merge(this, new AppCommandMenu(app));
        }
    }
}
