/*
 * Builds a rounded tile for one control node of a topology chart: an icon chosen from the node's
 * type in the left column, the node's name beside it, and a thin status bar along the bottom row
 * whose colour follows SetState. The constructor lays out a two-row, two-column grid, then fills
 * each part and ends by setting the bar to the state enum's default value. A left mouse release on
 * the tile raises Click. The tile never selects itself, so its owner sets IsSelected to change the
 * background.
 */
using ZalteVex;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.CtlNodeMoni
{
    public class CtlNodeMoniBlock: Border
    {
        public event EventHandler Click;

        /// <summary>
        /// Write-only. It swaps the background between the selected brush and the unselected one,
        /// which is the same brush the constructor starts with.
        /// </summary>
        public bool IsSelected
        {
            set
            {
                if (value)
                {
                    Background = (Brush)(new BrushConverter()).ConvertFromString("#A6A6A6");
                }
                else
                {
                    Background = (Brush)(new BrushConverter()).ConvertFromString("#555");
                }
            }
        }

        /// <summary>
        /// The node passed to the constructor. Data exposes it so the chart can match tiles by the
        /// node's Name.
        /// </summary>
        private CDataCtlNodeTop mNode;
        public CDataCtlNodeTop Data
        {
            get
            {
                return mNode;
            }
        }

        /// <summary>
        /// These are created with the tile and filled in by the create methods, so they already
        /// exist when the constructor adds them to the grid.
        /// </summary>
        private Image icon = new Image();
        private TextBlock name = new TextBlock();
        private Border barbox = new Border();
        private Border statebar = new Border();

        public CtlNodeMoniBlock(CDataCtlNodeTop node)
        {
            mNode = node;
            Background = (Brush)(new BrushConverter()).ConvertFromString("#555");
            CornerRadius = new CornerRadius(3);

            Grid grid = new Grid();
            this.Child = grid;
            // Row 0 takes the remaining height for the icon and name, and row 1 is a fixed 10
            // units for the status strip. A 50-unit tile leaves 40 for the top row.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(10) });

            // Column 0 is 40 wide to hold the 32 by 32 icon, and the name fills the rest. The icon
            // keeps the default row 0 and column 0.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            grid.Children.Add(icon);
            grid.Children.Add(name);
            grid.Children.Add(barbox);

            name.SetValue(Grid.ColumnProperty, 1);

            barbox.SetValue(Grid.RowProperty, 1);
            // The status strip spans both columns across the bottom.
            barbox.SetValue(Grid.ColumnSpanProperty, 2);

            createIcon();
            createName();
            createStatusBar();

            this.MouseLeftButtonUp += new MouseButtonEventHandler(CtlNodeMoniBlock_MouseLeftButtonUp);
        }

        /// <summary>
        /// Only forwards the release as Click. Whoever handles Click decides which tile is
        /// selected.
        /// </summary>
        void CtlNodeMoniBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }

        private void createIcon()
        {
            // Any node type other than the three listed keeps the EM picture.
            ECtlNode icontype = ECtlNode.EM;
            switch (mNode.NodeType)
            { 
                case ECtlNodeType.cntServer:
                    icontype = ECtlNode.Server;
                    break;
                case ECtlNodeType.cntSAgent: 
                    icontype = ECtlNode.SAgent;
                    break;
                case ECtlNodeType.cntMAgent:
                    icontype = ECtlNode.MAgent;
                    break;
            }

            icon.Height = 32;
            icon.Width = 32;
            // Takes the Source of the picture the image manager returns for this type and shows it
            // in this tile's own Image element.
            icon.Source = SImageManager.ImageManager.CtlNodePicture(icontype).Source;
            icon.VerticalAlignment = VerticalAlignment.Center;
            icon.HorizontalAlignment = HorizontalAlignment.Center;
        }

        private void createName()
        {
            name.Text = mNode.Name;
            name.FontSize = 14;
            name.Foreground = Brushes.White;
            name.HorizontalAlignment = HorizontalAlignment.Center;
            name.VerticalAlignment = VerticalAlignment.Center;
            // Long names wrap, and a word too long for the column overflows instead of breaking.
            name.TextWrapping = TextWrapping.WrapWithOverflow;
            name.Margin = new Thickness(4);
        }

        private void createStatusBar()
        {
            barbox.Margin = new Thickness(1);
            // The white box gets rounded corners only at the bottom, matching the tile's radius of
            // 3, and the coloured bar sits centred inside it.
            barbox.CornerRadius = new CornerRadius(0, 0, 3, 3);
            barbox.Background = Brushes.White;
            Grid grid = new Grid();
            barbox.Child = grid;

            grid.Children.Add(statebar);
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            statebar.Margin = new Thickness(2);
            statebar.Height = 6;
            // The bar is a fixed 112 wide. In a 120-wide tile, the box's 1-unit margins leave 118,
            // so some white shows on each side of the bar.
            statebar.Width = 112;
            statebar.CornerRadius = new CornerRadius(3);
            statebar.HorizontalAlignment = HorizontalAlignment.Center;
            statebar.VerticalAlignment = VerticalAlignment.Center;
            // Starts from the enum's default value. Unless that value is one of the cases in
            // SetState, the bar stays gray.
            SetState(default(ECtlNodeState));
        }

		/// <summary>
		/// Maps a node state to the bar colour. Both error states share one brush, and any state
		/// not listed falls back to gray. It can be called again at any time to recolour the bar.
		/// </summary>
		public void SetState(ECtlNodeState state) {
            Brush brush = Brushes.Gray;
            switch (state)
            {
                case ECtlNodeState.cnsStop:
                    brush = (Brush)(new BrushConverter()).ConvertFromString("#E9EFF7");
                    break;
                case ECtlNodeState.cnsCTLNErr:
                    brush = (Brush)(new BrushConverter()).ConvertFromString("#F93942");
                    break;
                case ECtlNodeState.cnsNetErr:
                    brush = (Brush)(new BrushConverter()).ConvertFromString("#F93942");
                    break;
                case ECtlNodeState.cnsRun:
                    brush = (Brush)(new BrushConverter()).ConvertFromString("#00B050");
                    break;
            }

            statebar.Background = brush;
        }
	}
}
