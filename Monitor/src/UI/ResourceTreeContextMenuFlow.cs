/*
 * Builds the resource tree's flow context menu: a separator, module and job monitor items, another
 * separator, then the merged controller commands for the given flow. Dispose drops the item
 * reference and clears the menu's items; the first call does the work and later calls do nothing.
 */
using System;

using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    public class ResourceTreeContextMenuFlow : ResourceTreeContextMenuTreeView , IDisposable
    {
        CommandMenuItem item;

        public ResourceTreeContextMenuFlow(CData_Flow flow)
        {
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("模块监控", Commands.CMDNewModulMoni,ECommonICON.BMFlowMonitor);
            this.Items.Add(item);
            item = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni,ECommonICON.BMJobMonitor);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            this.Merge(new TccCommandContextMenu(flow));
        }

        #region IDisposable 成员

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag stops a second call from running again; the disposing argument is not
            // examined.
            if (!disposedValue)
            {
                item = null;
                this.Items.Clear();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
