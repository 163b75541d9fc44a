/*
 * Adds behaviour to the rows of the resource search grid by item type. When a row loads, it gets a
 * context menu for App, Tcc or Job items and a double-click handler that opens that object's
 * attribute view. When the row unloads, both are removed again. Both features cast the item's Tag,
 * which ResourceSearchViewModel.Search sets according to the item's Type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalteVex;
using FensaNia;
using CIRUI;
using System;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.ResourceSearch
{
    /// <summary>
    /// ResourceSearchGrid.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceSearchGrid : UserControl
    {
        public ResourceSearchGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for each row the grid generates. The cast of Tag must match the item Type, as
        /// Search arranges.
        /// </summary>
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            CDataCtlResource data = e.Row.Item as CDataCtlResource;

            if (data != null)
            {
                switch (data.Type)
                {
                    case CIRObjectType.Other:
                        break;
                    case CIRObjectType.CtlNode:
                        break;
                    case CIRObjectType.App:
                        e.Row.ContextMenu = new AppCommandContextMenu((CData_App)data.Tag);
                        break;
                    case CIRObjectType.Tcc:
                        e.Row.ContextMenu = new TccCommandContextMenu((CData_Flow)data.Tag);
                        break;
                    case CIRObjectType.Modul:
                        break;
                    case CIRObjectType.Job:
                        e.Row.ContextMenu = new JobCommandContextMenu((CData_Job)data.Tag);
                        break;
                    default:
                        break;
                }

                // The handler is attached to every row whose item is a CDataCtlResource, even when
                // no context menu was set. It is removed again in dataGrid_UnloadingRow.
                e.Row.MouseDoubleClick += Row_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Opens the attribute view of the double-clicked App, Tcc or Job through the matching
        /// command, using the object held in Tag. Other types do nothing.
        /// </summary>
        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row == null)
            {
                return;
            }

            CDataCtlResource item = row.Item as CDataCtlResource;
            if (item != null)
            {
                switch (item.Type)
                {
                    case CIRObjectType.Other:
                        break;
                    case CIRObjectType.CtlNode:
                        break;
                    case CIRObjectType.App:
                        Commands.CMDShowAppAttribute.RunWithReport((CData_App)item.Tag);
                        break;
                    case CIRObjectType.Tcc:
                        Commands.CMDShowTCCAttribute.RunWithReport((CData_Flow)item.Tag);
                        break;
                    case CIRObjectType.Modul:
                        break;
                    case CIRObjectType.Job:
                        Commands.CMDShowJobAttribute.RunWithReport((CData_Job)item.Tag);
                        break;
                    default:
                        break;
                }
            }

            // Reached whenever the sender is a row, whatever its item type, so the double-click is
            // marked handled for every row.
            e.Handled = true;
        }

        /// <summary>
        /// Undoes the work of dataGrid_LoadingRow. If the same row object is loaded again, it then
        /// gets exactly one handler and a fresh menu instead of stacking handlers.
        /// </summary>
        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;

            e.Row.ContextMenu = null;
        }
    }
}
