/*
 * Hosts the control-node topology chart in an MDI window. Refresh sends request 1330 with the
 * agent id field reset, and on a success code passes the returned node list to the chart as node
 * states. It runs when the window loads and from the refresh button after the chart rebinds its
 * data; resizing the child window repositions the chart.
 */
using System;
using System.Windows;
using CIRComm;
using ZalteVex;
using CIRUI;
using Monitor.UI.MdiWindow.Mdi.Advanced.CtlNodeMoni;

namespace Monitor.UI
{
	/// <summary>
	/// 控制节点拓扑图
	/// </summary>
	public partial class UserControlCtlNodeMoni : MdiCommonWind
	{
		private CtlNodeMoni mCtlNodeMoni = new CtlNodeMoni();

		public override object SelectedItem
		{
			get
			{
				return base.SelectedItem;
			}
			set
			{
				// A CDataCtlNodeTop is selected by its Name, any other non-null value by its
				// ToString text; null is ignored.
				CDataCtlNodeTop ctlnode = value as CDataCtlNodeTop;
				if (ctlnode != null)
				{
					mCtlNodeMoni.chart.SelectByData(ctlnode.Name);
				}
				else if (value != null)
				{
					this.mCtlNodeMoni.chart.SelectByData(value.ToString());
				}
			}
		}

		public UserControlCtlNodeMoni()
			: base("节点拓扑图")
		{
			Content = mCtlNodeMoni;			
			mCtlNodeMoni.btnRefresh.Click += BtnRefresh_Click;
			MMdiChild.SizeChanged += new SizeChangedEventHandler(MMdiChild_SizeChanged);
			this.Loaded += new RoutedEventHandler(UserControlCtlNodeMoni_Loaded);
		}

		void UserControlCtlNodeMoni_Loaded(object sender, RoutedEventArgs e)
		{
			Refresh();
		}	

		private void BtnRefresh_Click(object sender, EventArgs e)
		{
			// Rebinds the chart before fetching states, so states are applied to the new nodes.
			mCtlNodeMoni.DataBind();
			Refresh();
		} 

        void MMdiChild_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            mCtlNodeMoni.chart.AdjustPosition();
        }

		protected override void Refresh()
		{
			CommInfo.mSendInfo1330.agentid = "";
			CIRAdapters.MAdapter1330.Run();
			// On any other return code the chart keeps its previous node states.
			if (CommInfo.mRecvInfo1330.XYM == ERetCode.success)
			{
				mCtlNodeMoni.SetNodesState(CommInfo.mRecvInfo1330.List);
			}
		}
	}
}
