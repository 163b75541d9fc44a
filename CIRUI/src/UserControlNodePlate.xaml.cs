/*
 * Implements a drop plate that is laid over a node while it is dragged. The plate starts
 * collapsed. After a drag enters it, leaving through any of its four edge borders hides it again
 * and unhooks those leave handlers, so the next entry registers them afresh. Dropping on the top,
 * center or bottom zone stores the dragged text in SourceObject and picks DragWay from the zone's
 * name. It then raises NodePlateDragEnd so a listener can read TarGetObject, SourceObject and
 * DragWay. Zones are highlighted while a drag is over them and return to their colours when it
 * leaves.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
	/// <summary>
	/// 节点板
	/// </summary>	
	public partial class UserControlNodePlate : UserControl
	{
		
		/// <summary>
		/// One delegate instance is shared by all four edge borders, so the same instance can be
		/// removed from each.
		/// </summary>
		private DragEventHandler dragLeave;
		/// <summary>
		/// True while the edge leave handlers are attached, so repeated DragEnter events do not add
		/// them a second time.
		/// </summary>
		private Boolean IsOpenEnter=false;
        
		/// <summary>
		/// Raised after a drop on a zone, once SourceObject and DragWay have been set.
		/// </summary>
		public event System.EventHandler NodePlateDragEnd;
		
		public UserControlNodePlate()
		{
			this.InitializeComponent();
			
			// The plate stays collapsed until other code shows it, and 0.85 opacity lets what is
			// underneath show through.
			this.Visibility = System.Windows.Visibility.Collapsed;
			this.AllowDrop = true;
			this.Opacity = 0.85;

			//拖拽进入事件
            this.Drop += new DragEventHandler(panel_Drop);
            this.DragEnter += new System.Windows.DragEventHandler(panel_DragEnter);
            
            DragBottom.Source = CIRResources.SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.DragBottom).Source;
            DragTop.Source = CIRResources.SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.DragTop).Source;
		}
		
        //注册DragEnter事件只执行一次
        private void panel_DragEnter(object sender, DragEventArgs e)
        {            
            if (!IsOpenEnter)
            {                
                OpenDragLeave();
                IsOpenEnter = true;
            }

        }

        public object TarGetObject{ get;set;}			//拖拽目标节点
		public object SourceObject{ get;set;}			//源节点
		public ZalteVex.EJobInsertWay DragWay {get; set; }
        
		
		//添加DragLeave事件
		private void OpenDragLeave()
		{
			//四周边框拖拽离开
			dragLeave = new DragEventHandler(mouse_DragEnter);
			leftBorder.DragLeave	+= 	dragLeave;
			topBorder.DragLeave 	+= 	dragLeave;
            rightBorder.DragLeave 	+= 	dragLeave;
            bottomBorder.DragLeave 	+= 	dragLeave;
		}

		//拖拽移除事件操作
        private void mouse_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Leaving any one edge ends the session: the plate hides, the shared handler is
            // detached from all four edges, and the flag is cleared so the next DragEnter attaches
            // them again.
            this.Visibility = System.Windows.Visibility.Hidden;
     
			//移除拖拽事件
			leftBorder.RemoveHandler(e.RoutedEvent, dragLeave);
			topBorder.RemoveHandler(e.RoutedEvent, dragLeave);
			rightBorder.RemoveHandler(e.RoutedEvent, dragLeave);
			bottomBorder.RemoveHandler(e.RoutedEvent, dragLeave);
			
			IsOpenEnter = false;

        }

        
        //拖拽放下操作
        void mouse_Drop(object sender, System.Windows.DragEventArgs e)
        {
            Border current = sender as Border;
            // The cast yields null when the data under the text format is not a string.
            this.SourceObject = e.Data.GetData(DataFormats.Text) as String;
            // Zone mapping: a border named top gives Left, center gives Center, and any other
            // name, such as bottom, gives Bottom.
            if (current.Name == "top")
            {
                this.DragWay = ZalteVex.EJobInsertWay.Left;
            }
            else if (current.Name == "center")
            {
                this.DragWay = ZalteVex.EJobInsertWay.Center;
            }
            else
            {
                this.DragWay = ZalteVex.EJobInsertWay.Bottom;
            }
                
			if (NodePlateDragEnd != null)
			{
				NodePlateDragEnd(this, EventArgs.Empty);
			}
        }
        
        // 位置进入事件
        private void point_DragEnter(object sender, DragEventArgs e)
        {
            Border current = sender as Border;
            List<Border> borderList = new List<Border>();
            borderList.Add(this.top);
            borderList.Add(this.center);
            borderList.Add(this.bottom);
            foreach (Border temp in borderList)
            {
                if (current == temp)
                {
                    temp.Background = System.Windows.Media.Brushes.BlueViolet;
                }
            }
        }

        // 位置离开事件
        private void point_DragLeave(object sender, DragEventArgs e)
        {
            // All three zones are reset to their default colours, whichever zone was left.
            this.center.Background = System.Windows.Media.Brushes.LightSalmon;
            this.top.Background = System.Windows.Media.Brushes.LightCyan;
            this.bottom.Background = System.Windows.Media.Brushes.LightCyan;
        }

        private void panel_Drop(object sender, DragEventArgs e)
        {
            //实现Drop事件，以便隐藏拖拽移动图片
            base.OnDrop(e);

            //隐藏UserControlNodePlate控件
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        
	}
}
