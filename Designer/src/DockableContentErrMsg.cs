/****************************************************************/
using System.Windows.Controls;
using System.Windows.Media;
using CIRUI;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using CIRResources.SImageManager;
using FensaNia;
using AvalonDock;
using System.Windows;
using ZalteVex;


namespace Designer
{
    public class DockableContentErrMsg : DockableContent
    {
        /// <summary>
        /// The real error panel, built once in the constructor and kept for the pane's lifetime;
        /// IsShowNull swaps it in and out of Content.
        /// </summary>
        private UserControlErrMsg mUserControlErrMsg;
        /// <summary>
        /// Starts true to match the constructor, which shows the placeholder first.
        /// </summary>
        private bool mIsShowNull = true;
        /// <summary>
        /// White placeholder shown while there is nothing to list; the constructor fills it with a
        /// read-only message box.
        /// </summary>
        private UserControl nullUserControl = new UserControl() { Background = Brushes.White };

        /// <summary>是否显示错误内容窗口</summary>
        public bool IsShowForm { get; set; }

        /// <summary>是否显示错误为空的窗口</summary>
        public bool IsShowNull
        {
            get { return mIsShowNull; }
            // The setter updates the flag and Content together: true shows the placeholder and
            // false shows the error panel, so reading IsShowNull tells which one is on screen.
            set
            {
                mIsShowNull = value;
                if (mIsShowNull)
                {
                    this.Content = nullUserControl;
                }
                else
                {
                  
                    this.Content = this.mUserControlErrMsg;
                }
            }
        }

        /// <summary>
        /// The pane opens on the placeholder, and callers must set IsShowNull to false to reveal
        /// the error list.
        /// </summary>
        public DockableContentErrMsg()
        {
            this.mUserControlErrMsg = new UserControlErrMsg();

            System.Windows.Controls.RichTextBox rtb = new System.Windows.Controls.RichTextBox();
            rtb.AppendText("       此状态无内容可显。");
            this.nullUserControl.Content = rtb;
            rtb.IsReadOnly = true;

            this.Content = this.nullUserControl;
            this.Title = "错误列表";

            this.Icon = SImageManager.ImageManager.CommonICON(ECommonICON.BMModulCodeErrorList).Source;
            IsShowForm = true;
        }
    }//Class End

    /// <summary>
    /// Two-row layout with a fixed 26-pixel toolbar above the error grid, which takes all remaining
    /// height.
    /// </summary>
    public class UserControlErrMsg : UserControl
    {
       
        private ErrDataGrid mErrDataGrid = new ErrDataGrid();
      
        public UserControlErrMsg()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(26) });
            grid.RowDefinitions.Add(new RowDefinition());
            this.Content = grid;
            // The row is assigned before the grid is added; the attached property takes effect
            // once the element is parented.
            mErrDataGrid.SetValue(Grid.RowProperty, 1);

            // The toolbar receives this same grid instance, so its commands act on the rows shown
            // below it.
            ErrInfoFormToolBar errInfoFormToolBar = new ErrInfoFormToolBar(mErrDataGrid);
            errInfoFormToolBar.SetValue(Grid.RowProperty, 0);
            grid.Children.Add(errInfoFormToolBar);
            grid.Children.Add(mErrDataGrid);
        }
    }//Class End
}//Namespace End
