/*
 * Draws the control-node graph on a canvas and lets the user start or stop the selected node. Draw
 * runs the steps in a fixed order: it computes grid positions, converts them to canvas
 * coordinates, clears the canvas, adds the line layer before the node buttons, scrolls to the
 * centre and selects the first node. Node states come from the shared 8010 status cache in
 * CommInfo, and start and stop replies write back into that cache. The node list is the one held
 * by the global ZalteVex container, so the positions computed here change those shared node
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRComm;
using FensaNia;
using CIRUI;
using Thumbnail;
using System.Windows.Media;
using static Manager.Commands;
using CIRResources;

namespace Manager
{
    /// <summary>
    /// UserControlNodeRelation.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlNodeRelation : System.Windows.Controls.UserControl
    {
        CDataContainer_CtlNode mCtlNodeContainer;        
        /// <summary>
        /// This is the container's own list, not a copy, so the Pos and DrawPos values written
        /// below land on the shared nodes.
        /// </summary>
        List<CData_CtlNode> mList;
        /// <summary>
        /// The selected button, or null when the canvas has no node button; start and stop act on
        /// it.
        /// </summary>
        AppCtlNodeButton mCurrAppCtlNodeButton;

        public UserControlNodeRelation()
        {
            this.InitializeComponent();

            this.mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;
            this.mList = this.mCtlNodeContainer.List;


            //横坐标偏移
            HorizontalOffset = 120;
            //纵坐标偏移
            VerticalOffset = 120;

            //节点宽度
            NodeWidth = 80;
            //节点高度
            NodeHeight = 60;
            //横坐标空间
            HorizontalSpace = 30;
            //纵坐标空间
            VerticalSpace = 15;

            start.MECommonICON = ECommonICON.BMServerStart;
            stop.MECommonICON = ECommonICON.BMServerStop;

            // Publishes this instance through Global.MNodeRelation; the node data is requested
            // later in the Loaded handler.
            Global.MNodeRelation = this;            
            this.Loaded += new RoutedEventHandler(UserControlNodeRelation_Loaded);
        }

        /// <summary>
        /// 选中控制节点
        /// </summary>
        /// <param name="node"></param>
        private void SetSelectCtlNode(AppCtlNodeButton node)
        {
            // Removes the old highlight only while that button is still on the canvas; after
            // ClearCanvs it is no longer a child.
            if (this.mCanvas.Children.IndexOf(this.mCurrAppCtlNodeButton) >= 0)
            {
                this.mCurrAppCtlNodeButton.IsSelect = false;
            }
            if (this.mCanvas.Children.IndexOf(node) >= 0)
            {
                this.mCurrAppCtlNodeButton = node;
            }
            //如果没有节点
            else if (this.mCanvas.Children.Count > 1 && this.mCanvas.Children[1] as AppCtlNodeButton != null)
            {
                // Index 1 is used because Draw adds the line layer first at index 0, so the first
                // node button follows it.
                this.mCurrAppCtlNodeButton = this.mCanvas.Children[1] as AppCtlNodeButton;
            }
            else
            {                
                // No node button is present, for example when only the line layer was drawn.
                this.mCurrAppCtlNodeButton = null;
            }

            if (this.mCurrAppCtlNodeButton != null)
            {
                this.mCurrAppCtlNodeButton.IsSelect = true;
            }
        }

        /// <summary>
        /// 画出所有节点
        /// </summary>
        private void DrawAllCtlNode()
        {
            // The status cache is fetched from the server only when it is empty. Otherwise the
            // cached states, including those updated by start and stop replies, are reused.
            if (CommInfo.mRecvInfo8010.InfoList == null || CommInfo.mRecvInfo8010.InfoList.Count == 0)
            {
                CommInfo.mRecvInfo8010.clear();
                CommInfo.mSendInfo8010.currentsvrid = 0;
                CommInfo.mSendInfo8010.svrid = 0;
                CMACtlInfoCommand.Run();

                if (CommInfo.mRecvInfo8010.XYM != CIRComm.ERetCode.success)
                {
                    CIRMessageBox.ShowAlert("获取节点状态信息失败,请检查网络!");
                    // On failure no node buttons are added, and only the line layer drawn earlier
                    // stays on the canvas.
                    return;
                }
            }

            for (int i = 0; i < this.mList.Count; i++)
            {
                AppCtlNodeButton ctlnode = new AppCtlNodeButton(this.mList[i]);
                ctlnode.Width = NodeWidth;
                ctlnode.Height = NodeHeight;
                ctlnode.SetValue(Canvas.TopProperty, (double)this.mList[i].DrawPos.y);
                ctlnode.SetValue(Canvas.LeftProperty, (double)this.mList[i].DrawPos.x);

                // SingleOrDefault throws if two cache entries share an id. A missing id gives
                // null, and the node keeps its stored state.
                RecvInfo8010.C8010 info = CommInfo.mRecvInfo8010.InfoList.SingleOrDefault(s => s.id == ctlnode.CtlNode.CtlID);

                //赋予控制节点最新状态
                if (info != null && ctlnode.CtlNode.CtlNodeType != ECtlNodeType.cntEM)
                {
                    ctlnode.CtlNode.State = info.state;
                    ctlnode.SetCltNodeState();
                }

                // EM nodes are never placed on the canvas, so they cannot be clicked or selected.
                if (ctlnode.CtlNode.CtlNodeType != ECtlNodeType.cntEM)
                {
                    ctlnode.SetCltNodeState();
                    ctlnode.Click += new EventHandler(ctlnode_Click);
                    this.mCanvas.Children.Add(ctlnode);
                }

                if (this.mCanvas.Width <= this.mList[i].DrawPos.x)
                {
                    // Widens the canvas when a node starts at or past its right edge: x = 255
                    // gives a width of 255 + 80 + 30 = 365.
                    this.mCanvas.Width = this.mList[i].DrawPos.x + NodeWidth + 30;
                }

            }
        }

        void ctlnode_Click(object sender, System.EventArgs e)
        {
            SetSelectCtlNode(sender as AppCtlNodeButton);
        }


        /// <summary>
        /// 画出所有线条
        /// </summary>
        private void DrawAllRelationLine()
        {
            CDrawAllLine lines = new CDrawAllLine(this.mList, NodeWidth, NodeHeight);
            // With the default values the layer sits at top 120 + 60 + 1 = 181 and left 120 + 40 -
            // 2 = 158.
            lines.SetValue(Canvas.TopProperty, (double)(HorizontalOffset + NodeHeight + 1));
            lines.SetValue(Canvas.LeftProperty, (double)(VerticalOffset + NodeWidth / 2 - 2));
            this.mCanvas.Children.Add(lines);
        }


        /// <summary>
        /// 计算绘画坐标
        /// </summary>
        private void CalcDrawNodePos()
        {
            // The early return keeps the later reads of mList[0] in range.
            if (this.mList.Count <= 0) return;

            
            //环变为横，横坐标变为x，纵坐标变为y
            for (int i = 0; i < mList.Count; i++)
            {
                CPoint point;
                // The axes are swapped in place, so a second call without fresh Pos values would
                // swap them back; Draw refreshes Pos through CalcCtlNodePos before each call.
                point.x = this.mList[i].Pos.y;
                point.y = this.mList[i].Pos.x;
                this.mList[i].Pos = point;
            }
                       

            int hMax = this.mList[0].Pos.x;     //横坐标最大值
            int vMax = this.mList[0].Pos.y;     //纵坐标最大值
            int hMin = this.mList[0].Pos.x;     //横坐标最小值
            int vMin = this.mList[0].Pos.y;     //纵坐标最小值

            //取横纵坐标最大，最小值
            for (int i = 1; i < this.mList.Count; i++)
            {
                if (this.mList[i].Pos.x > hMax)
                {
                    hMax = this.mList[i].Pos.x;
                }
                if (this.mList[i].Pos.x < hMin)
                {
                    hMin = this.mList[i].Pos.x;
                }
                if (this.mList[i].Pos.y > vMax)
                {
                    vMax = this.mList[i].Pos.y;
                }
                if (this.mList[i].Pos.y < vMin)
                {
                    vMin = this.mList[i].Pos.y;
                }
            }           

            //计算每个节点的绘画坐标
            for (int i = 0; i < this.mList.Count; i++)
            {
                CPoint drawpos;
                // Uses integer arithmetic with a column step of (30 + 60) / 2 with the defaults: a
                // node 3 columns past hMin gets 3 * 90 / 2 + 120 = 255.
                drawpos.x = (this.mList[i].Pos.x - hMin) * (HorizontalSpace + NodeHeight) / 2 + HorizontalOffset;   //横向偏移
                // The row step is 15 + 80 = 95. Because of the -1, a node at vMin gets 25 and a
                // node at vMin + 1 gets 120.
                drawpos.y = (this.mList[i].Pos.y - 1 - vMin) * (VerticalSpace + NodeWidth) + VerticalOffset; //纵向偏移
                this.mList[i].DrawPos = drawpos;  //节点在画布的左上角坐标
            }

        }

        /// <summary>
        /// 清空画布
        /// </summary>
        private void ClearCanvs()
        {
            for (int i = 0; i < this.mCanvas.Children.Count; i++)
            {
                AppCtlNodeButton button = this.mCanvas.Children[i] as AppCtlNodeButton;
                if (button != null)
                {
                    // A handler built from the same method and target matches the one added in
                    // DrawAllCtlNode, so the subscription is removed.
                    button.Click -= new System.EventHandler(this.ctlnode_Click);
                }
            }

            this.mCanvas.Children.Clear();
        }

        /// <summary>
        /// 算出图片的中心位置
        /// </summary>
        /// <returns></returns>
        private CPoint CalcPictureCenter()
        {
            CPoint piont = new CPoint();

            //找到横坐标的最大最小值
            var cList = (from s in this.mList
                         orderby s.DrawPos.x
                         select s).ToList();

            // An empty list gives the point (0, 0).
            if (cList.Count <= 0) return piont;

            int xMin = cList[0].DrawPos.x;
            int xMax = cList[cList.Count - 1].DrawPos.x;

            cList = (from s in this.mList
                     orderby s.DrawPos.y
                     select s).ToList();

            int yMin = cList[0].DrawPos.y;
            int yMax = cList[cList.Count - 1].DrawPos.y;

            // This is the centre of the top-left corners' bounding box, using integer halving:
            // xMin 120 and xMax 255 give 120 + 67 = 187.
            piont.x = xMin + (xMax - xMin) / 2;
            piont.y = yMin + (yMax - yMin) / 2;

            return piont;
        }

        /// <summary>
        /// 滚动条滚动到中心
        /// </summary>
        /// <param name="point"></param>
        private void ScrollPiontToFormCenter(CPoint point)
        {
            //求出两滚动条需要滚动的距离
            double leftToScroll = point.x - this.mScrollViewer.ViewportWidth / 2;
            // The offsets that put the point mid-viewport: x 187 in a viewport 300 wide gives 187
            // - 150 = 37.
            double topToScroll = point.y - this.mScrollViewer.ViewportHeight / 2;

            //滚动
            this.mScrollViewer.ScrollToHorizontalOffset(leftToScroll);
            this.mScrollViewer.ScrollToVerticalOffset(topToScroll);
        }

        //横坐标偏移量
        public int HorizontalOffset { get; set; }

        //纵坐标偏移量
        public int VerticalOffset { get; set; }

        //横坐标间隔
        public int HorizontalSpace { get; set; }

        //纵坐标间隔
        public int VerticalSpace { get; set; }

        //节点大小
        public int NodeSize { get; set; }

        //节点宽度
        public int NodeWidth { set; get; }

        //节点高度
        public int NodeHeight { get; set; }

        /// <summary>
        /// 设置画布显示位置到中心
        /// </summary>
        public void SetPictureCenter()
        {
            CPoint point = this.CalcPictureCenter();  //算出图片的中心位置
            this.ScrollPiontToFormCenter(point);  //滚动条滚动到指定的位置
        }

        public void Draw()
        {
            // For an empty list nothing is cleared or redrawn, so any earlier drawing stays on
            // screen.
            if (mList.Count <= 0) return;
            // Fills each node's Pos with grid positions, which CalcDrawNodePos then converts into
            // DrawPos.
            Global.ZalteVex.CIRCompile.MCIRMCalcPos.CalcCtlNodePos(this.mList);
            CalcDrawNodePos();
            // Clearing happens after the positions are set and before drawing, so the line layer
            // ends up at index 0 and below the buttons.
            ClearCanvs();
            DrawAllRelationLine();
            DrawAllCtlNode();
            SetPictureCenter();
            // null matches no child, so SetSelectCtlNode falls back to the first node button, if
            // there is one.
            SetSelectCtlNode(null);
        }

        void UserControlNodeRelation_Loaded(object sender, RoutedEventArgs e)
        {
            // Only an expired license swaps in the cavasBrush background, and only when that
            // resource is found.
            if (CIRGlobal.License.IsExpired)
            {

                ImageBrush imageBrush = this.TryFindResource("cavasBrush") as ImageBrush;
                if (imageBrush != null)
                {
                    mCanvas.Background = imageBrush;
                }
            }
            //去取节点
            CMADrawCtlNodeCommand.Run();
        }

        private void StartNode()
        {
            CommInfo.mSendInfo8002.clear();
            CommInfo.mSendInfo8002.ctlnodeid = mCurrAppCtlNodeButton.CtlNode.CtlID;
            // Flag 1 asks for a start of the selected node; the reply arrives in mRecvInfo8002.
            CommInfo.mSendInfo8002.flag = 1;
            CMACtlNodeStatusCommand.Run();

            // For an EM node the reply is not applied to the button or the cache.
            if (mCurrAppCtlNodeButton.CtlNode.CtlNodeType == ECtlNodeType.cntEM)
            {
                FensaNia.CIRMessageBox.ShowInfo("EM节点不能被操作!");
                return;
            }

            if (CommInfo.mRecvInfo8002.XYM == ERetCode.success)
            {
                mCurrAppCtlNodeButton.CtlNode.State = CommInfo.mRecvInfo8002.state;
                mCurrAppCtlNodeButton.SetCltNodeState();

                // Writes the new state into the 8010 cache, which DrawAllCtlNode reuses while it
                // is non-empty, so a redraw keeps the state.
                var info = CommInfo.mRecvInfo8010.InfoList.Find(c => c.id == mCurrAppCtlNodeButton.CtlNode.CtlID);
                if (info != null)
                {
                    info.state = CommInfo.mRecvInfo8002.state;
                }
                FensaNia.CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8002.info);
            }
            else
            {
                FensaNia.CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8002.retmsg);
            }
        }

        private void StopNode()
        {
            CommInfo.mSendInfo8002.ctlnodeid = mCurrAppCtlNodeButton.CtlNode.CtlID;
            // Flag 2 asks for a stop; the reply is handled the same way as in StartNode.
            CommInfo.mSendInfo8002.flag = 2;

            CMACtlNodeStatusCommand.Run();

            if (mCurrAppCtlNodeButton.CtlNode.CtlNodeType == ECtlNodeType.cntEM)
            {
                FensaNia.CIRMessageBox.ShowInfo("EM节点不能被操作!");
                return;
            }

            if (CommInfo.mRecvInfo8002.XYM == ERetCode.success)
            {
                mCurrAppCtlNodeButton.CtlNode.State = CommInfo.mRecvInfo8002.state;
                mCurrAppCtlNodeButton.SetCltNodeState();

                var info = CommInfo.mRecvInfo8010.InfoList.Find(c => c.id == mCurrAppCtlNodeButton.CtlNode.CtlID);
                if (info != null)
                {
                    info.state = CommInfo.mRecvInfo8002.state;
                }

                FensaNia.CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8002.info);
            }
            else
            {
                FensaNia.CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8002.retmsg);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as CIRButton;
            var flag = button.Tag.ToString();
            // With no selection, nothing is sent. Tags other than start and stop are ignored.
            if (mCurrAppCtlNodeButton == null) return;

            switch (flag)
            {
                case "start":
                    StartNode();
                    break;
                case "stop":
                    StopNode();
                    break;
            }
        }

        private void mScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Truncates both offsets to whole numbers. It then scrolls vertically to the truncated
            // value and horizontally to the truncated value plus a fixed fraction.
            var v = (int)mScrollViewer.VerticalOffset;
            var h = (int)mScrollViewer.HorizontalOffset;
            mScrollViewer.ScrollToHorizontalOffset(h + 0.309921722113507);
            mScrollViewer.ScrollToVerticalOffset(v);
        }
    }
}
