/*
 * Wraps a WPF.MDI MdiContainer and manages its child windows for the main form. Children added
 * through either AddCommonForm overload get handlers: maximizing one shows Global.MainForm's
 * MMaximizedButtonGrid, leaving maximized hides it, and closing one rechecks whether any child is
 * still maximized. Clicks on that button grid come back into this class to close, restore or
 * minimize the top child. The layout methods only set MdiLayout. The constructor needs
 * Global.MainForm already assigned, because it subscribes to its button grid.
 */
using System;
using FensaNia;
using CIRComm;
using CIRResources;
using CIRUI;
using WPF.MDI;
using Monitor.UI;
using System.Windows;
namespace Monitor
{
    public class MdiManager
    {
        /// <summary>
        /// Raised after a child is added and wired, with the new MdiChild as sender.
        /// </summary>
        public event EventHandler MdiChildAdded = null;
        private MdiContainer mMdiContainer;
        private void OnMdiChildAdded(Object NewMdiChild, EventArgs e)
        {
            MdiChild mdichild = NewMdiChild as MdiChild;
            if (mdichild != null)
            {
                mdichild.WindowStateChange += new EventHandler(mMidChild_WindowStateChange);
            }
           
            // Closed is wired so that TryToHideMaximizedButtonGrid runs when the child goes away.
            mdichild.Closed += new RoutedEventHandler(mMidChild_Closed);
            if (MdiChildAdded != null)
            {
                MdiChildAdded(NewMdiChild, e);
            }
        }

        void mMidChild_Closed(object sender, RoutedEventArgs e)
        {
            TryToHideMaximizedButtonGrid();
        }

        /// <summary>
        /// Looks only at the sender's state. A maximized child shows the grid, and any other state
        /// hides it, even if another child is still maximized.
        /// </summary>
        void mMidChild_WindowStateChange(object sender, EventArgs e)
        {
            var m = sender as MdiChild;
            if (m.WindowState == System.Windows.WindowState.Maximized)
            {
                Global.MainForm.MMaximizedButtonGrid.IsShow = true;
            }
            else
            {
                Global.MainForm.MMaximizedButtonGrid.IsShow = false;
            }
        }

        public MdiContainer MMdiContainer
        {
            get
            {
                return mMdiContainer;
            }
        }
        /// <summary>
        /// 添加窗口
        /// </summary>
        /// <param name="moniwin"></param>
        public void AddCommonForm(MoniWindowBase moniwin)
        {
            if (moniwin == null || moniwin.MMdiChild == null)
                return;

            // The child is added to the container before its handlers are attached and
            // MdiChildAdded fires.
            mMdiContainer.Children.Add(moniwin.MMdiChild);
            if (moniwin.MMdiChild != null)
            {
                OnMdiChildAdded(moniwin.MMdiChild, EventArgs.Empty);
            }
        }

        public void AddCommonForm(MdiCommonWind form)
        {
            if (form == null || form.MMdiChild == null)
                return;

            mMdiContainer.Children.Add(form.MMdiChild);
            if (form.MMdiChild != null)
            {
                OnMdiChildAdded(form.MMdiChild, EventArgs.Empty);
            }
        }

        public MdiChild CurrMidChild
        {
            get 
            {
                // Callers check this for null before they use it.
                return mMdiContainer.GetTopChild();            
            }
        }

        /// <summary>
        /// 关闭当前
        /// </summary>
        public void CloseCurrent()
        {
            MdiChild curmdichild =  mMdiContainer.GetTopChild();
            if (curmdichild != null)
            {
                curmdichild.Close();
                // ClosedEvent is raised by hand after Close, so mMidChild_Closed and other Closed
                // listeners run for windows closed this way.
                curmdichild.RaiseEvent(new RoutedEventArgs(MdiChild.ClosedEvent));

            }
        }
        /// <summary>
        /// 关闭所有标签页
        /// </summary>
        public void AllClose()
        {
            // The count is read once, and each pass closes whichever child is then on top. For
            // example, three children give three CloseCurrent calls.
            int count = mMdiContainer.Children.Count;
            for (int i = 0; i < count; i++)
            {
                this.CloseCurrent();
            }
        }

        /// <summary>
        /// 关闭其它所有标签页
        /// </summary>
        public void CloseOtherAll()
        {
            // The top child at the start is kept, and every other child is closed, one per pass of
            // the while loop.
            MdiChild curwnd =  CurrMidChild;
            while (mMdiContainer.Children.Count > 1)
	        {
                for (int i = 0; i < mMdiContainer.Children.Count; i++)
                {
                    MdiChild wnd = mMdiContainer.Children[i];
                    if (wnd != null && wnd != curwnd)
                    {
                        wnd.Close();
                        wnd.RaiseEvent(new RoutedEventArgs(MdiChild.ClosedEvent));

                        // After each close the scan starts again from index 0, because the
                        // children list may have changed.
                        break;
                    }
                }
	        }
           
        }
        /// <summary>
        /// 水平排列
        /// </summary>
        public void Horizontal()
        {
            this.mMdiContainer.MdiLayout = MdiLayout.HorizCascade;
        }
        /// <summary>
        /// 垂直排列
        /// </summary>
        public void Vertical()
        {
            this.mMdiContainer.MdiLayout = MdiLayout.VertCascade;
        }
        /// <summary>
        /// 层叠
        /// </summary>
        public void Cascade()
        {
            this.mMdiContainer.MdiLayout = MdiLayout.Cascade;
        }

        /// <summary>
        /// The close style closes the top child, the initialize style restores it to Normal, and
        /// any other style minimizes it. After that, the grid is hidden if no child is left
        /// maximized.
        /// </summary>
        void MMaximizedButtonGrid_Click(object sender, EventArgs e)
        {
            var temp = e as EventMaximizedButtonArgs;
            if (e == null)
            {
                return;
            }
            if (temp.MButonStyle == ButonStyles.CLOSE_BUTON)
            {
                if (this.CurrMidChild != null)
                {
                    this.CloseCurrent();
                }
            }
            else if (temp.MButonStyle == ButonStyles.INITIALIZE_BUTON)
            {
                if (this.CurrMidChild != null)
                {
                    this.CurrMidChild.WindowState = System.Windows.WindowState.Normal;
                }
                
            }
            else
            {
                if (this.CurrMidChild != null)
                {
                    this.CurrMidChild.WindowState = System.Windows.WindowState.Minimized;
                }
            }
            TryToHideMaximizedButtonGrid();
        }

        /// <summary>
        /// 尝试隐藏最大化按钮组
        /// </summary>
        private void TryToHideMaximizedButtonGrid()
        {
            // Stops at the first maximized child. This method only hides the grid and never shows
            // it.
            bool bhasmaximized = false;
            for (int i = 0; i < mMdiContainer.Children.Count; i++)
            {
                MdiChild child = mMdiContainer.Children[i];
                if (child != null)
                {
                    if (child.WindowState == System.Windows.WindowState.Maximized)
                    {
                        bhasmaximized = true;
                        break;
                    }
                }
            }
            if (!bhasmaximized)
            {
                Global.MainForm.MMaximizedButtonGrid.IsShow = false;
            }
        }

        public MdiManager()
        {
            // mMdiContainer is assigned only here, so MMdiContainer is not null after
            // construction.
            mMdiContainer = new MdiContainer();
           
            mMdiContainer.Theme = ThemeType.ExpressionDark; 
           
            Global.MainForm.MMaximizedButtonGrid.Click += new EventHandler(MMaximizedButtonGrid_Click);
        }
    }
}
