/*
 * Draws a topology of control nodes on a canvas: each node becomes a clickable tile at its stored
 * position, and each link becomes a straight line between tile centres. Setting DataSource
 * rebuilds everything, selects the first tile and sizes the canvas to fit. Selection changes,
 * whether by click or by SelectByData, go through SelectedBlock, which leaves exactly one tile
 * highlighted and raises SelectChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ZalteVex;
using FensaNia;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.CtlNodeMoni
{
    public partial class CtlNodeMoniChart : UserControl
    {
        /// <summary>
        /// The node list of the current data source, kept for AdjustPosition.
        /// </summary>
        private List<CDataCtlNodeTop> nodes;
        public event EventHandler SelectChanged;

        private CtlNodeMoniBlock mSelectedBlock;
        public CtlNodeMoniBlock SelectedBlock
        {
            get
            {
                return mSelectedBlock;
            }
            private set
            {
                // Reselecting the current tile does nothing and raises no event.
                if (value == mSelectedBlock)
                    return;

                // Clears the highlight on every tile, not just the previous one. The type test
                // skips lines and other non-tile children.
                foreach (object o in mCanvas.Children)
                {
                    if (o is CtlNodeMoniBlock)
                        ((CtlNodeMoniBlock)o).IsSelected = false;
                }

                mSelectedBlock = value;
                mSelectedBlock.IsSelected = true;

                if (SelectChanged != null)
                    SelectChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every tile gets this fixed size. drawLines and AdjustPosition use the same values to
        /// find centres and the canvas extent.
        /// </summary>
        private double node_width = 120;
        private double node_height = 50; 

        public CtlNodeMoniChart()
        {
            InitializeComponent();
            this.Background = Brushes.White;
        }

        public CDataCtlNodeTopContainer DataSource
        {
            set 
            {
                clear();
                drawNodes(value.Nodes);
                drawLines(value.Lines);
                // Stored before AdjustPosition runs, because AdjustPosition reads this field.
                nodes = value.Nodes;

                AdjustPosition();
            }
        }

        private void clear()
        {
            mCanvas.Children.Clear();
        }

        public void AdjustPosition()
        {
            if (nodes == null || nodes.Count == 0)
                return;

            // The largest x and the largest y may come from different nodes. For nodes at (300, 0)
            // and (0, 200), the canvas becomes 420 by 250, enough to show the far edge of the
            // outermost tile in each direction.
            int width = nodes.Max((c) => { return c.Point.x; });
            mCanvas.Width = width + node_width;

            int height = nodes.Max((c) => { return c.Point.y; });
            mCanvas.Height = height + node_height;
        }

        private void drawNodes(List<CDataCtlNodeTop> nodes)
        {
            foreach (CDataCtlNodeTop node in nodes)
            {
                CtlNodeMoniBlock b = new CtlNodeMoniBlock(node);
                mCanvas.Children.Add(b);
                b.Width = node_width;
                b.Height = node_height;
                b.SetValue(Canvas.TopProperty, (double)node.Point.y);
                b.SetValue(Canvas.LeftProperty, (double)node.Point.x);

                b.Click += new EventHandler(Block_Click);
            }

            // This runs right after clear, so child 0 is the first node's tile. Selecting it
            // raises SelectChanged while DataSource is being set.
            if (mCanvas.Children.Count > 0)
                SelectedBlock = (CtlNodeMoniBlock)mCanvas.Children[0];
        }

        private void drawLines(List<CDataCtlNodeLine> lines)
        {
            foreach (CDataCtlNodeLine line in lines)
            {
                System.Windows.Shapes.Line e = new System.Windows.Shapes.Line();
                mCanvas.Children.Add(e);
                e.Stroke = System.Windows.Media.Brushes.Black;
                // Node points are tile top-left corners, so adding half the tile size reaches the
                // centre. A link from (100, 40) starts at (160, 65).
                e.X1 = line.From.x + node_width / 2;
                e.Y1 = line.From.y + node_height / 2;
                e.X2 = line.To.x + node_width / 2;
                e.Y2 = line.To.y + node_height / 2;
            }
        }

        /// <summary>
        /// Matches on the node's Name. It returns the first matching tile in canvas order, or null
        /// when none matches.
        /// </summary>
        public CtlNodeMoniBlock FindByID(string agentid)
        {
            foreach (object o in mCanvas.Children)
            {
                CtlNodeMoniBlock block = o as CtlNodeMoniBlock;
                if (block == null)
                    continue;

                if (block.Data.Name == agentid)
                    return block;
            }

            return null;
        }

        /// <summary>
        /// Uses the same Name match as FindByID. With no match, the selection stays as it was and
        /// no event is raised.
        /// </summary>
        public void SelectByData(string agentid)
        {
            foreach (object o in mCanvas.Children)
            {
                CtlNodeMoniBlock block = o as CtlNodeMoniBlock;
                if (block == null)
                    continue;

                if (block.Data.Name == agentid)
                {
                    SelectedBlock = block;
                    break;
                }
            }
        }

        /// <summary>
        /// drawNodes wires only tiles to this handler, so sender is always a tile.
        /// </summary>
        private void Block_Click(object sender, EventArgs e)
        {
            CtlNodeMoniBlock b = (CtlNodeMoniBlock)sender;
            SelectedBlock = b;
        }
    }
}
