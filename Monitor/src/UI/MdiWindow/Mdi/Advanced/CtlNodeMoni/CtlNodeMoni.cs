/*
 * Shows the node topology. The constructor lays out a refresh button, a scrollable chart and a
 * details panel, then loads the topology through the 1109 adapter right away. SetNodesState colors
 * chart blocks from a state list and keeps the list, so the details panel can show the state of
 * the selected block. Both a selection change and new states refresh the panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.CtlNodeMoni
{
    /// <summary>
    /// 节点拓扑图：节点与连线（1109），各节点状态着色，右侧显示选中节点的资源详情
    /// </summary>
    public class CtlNodeMoni : UserControl
    {
        public readonly CtlNodeMoniChart chart = new CtlNodeMoniChart();
        public readonly Button btnRefresh = new Button() { Content = "刷新", Width = 60, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left };
        private readonly CtlNodeMoniDetails mDetails = new CtlNodeMoniDetails() { Width = 220 };
        private List<CDataCtlNodeTopStruct> mStates = new List<CDataCtlNodeTopStruct>();

        public CtlNodeMoni()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(btnRefresh, Dock.Top);
            DockPanel.SetDock(mDetails, Dock.Right);
            panel.Children.Add(btnRefresh);
            panel.Children.Add(mDetails);
            // Added last, so with the DockPanel's default last-child fill, the chart gets all
            // space not used by the button and the details panel.
            panel.Children.Add(new ScrollViewer() { Content = chart, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
            chart.SelectChanged += (s, e) => ShowDetails();
            DataBind();
        }

        public void DataBind()
        {
            CIRAdapters.MAdapter1109.Run();
            // On failure the chart keeps its previous data, and the returned message is shown.
            if (CommInfo.mRecvInfo1109.XYM == ERetCode.success)
                chart.DataSource = CommInfo.mRecvInfo1109.container;
            else
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1109.retmsg);
        }

        public void SetNodesState(List<CDataCtlNodeTopStruct> states)
        {
            mStates = states;
            foreach (CDataCtlNodeTopStruct state in states)
            {
                // States whose Agentid has no block in the chart are skipped, but the list is
                // still kept for the details panel.
                CtlNodeMoniBlock block = chart.FindByID(state.Agentid);
                if (block != null)
                    block.SetState(state.State);
            }
            ShowDetails();
        }

        private void ShowDetails()
        {
            // A block matches a state when its Data.Name equals the state's Agentid. With no
            // selection, the panel's DataContext is cleared.
            mDetails.DataContext = chart.SelectedBlock == null ? null : mStates.Find(c => c.Agentid == chart.SelectedBlock.Data.Name);
        }
    }
}
