/*
 * Serves as the common base for monitor pages. It hosts itself in an MDI child window and lays out
 * a title row, a filter row and a main row, with an optional details column. It also keeps the
 * filter state that decides which modules or jobs a page lists. Each filter setter stores its
 * value, clears any narrower filters it owns, and calls Refresh, which reads from mZalteVex and
 * leaves the result in mDataList for subclasses to show. Subclasses add their controls through
 * FilterArea and MainArea, and can override Refresh, the filter properties and OnTotalPanelClick;
 * pressing F5 also refreshes.
 */
using System.Collections.Generic;
using System.Linq;
using ZalteVex;
using Monitor.UI.CustomUserControls;
using WPF.MDI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRUI;
using CIRResources;
using FensaNia;

namespace Monitor.UI
{
    public class MoniWindowBase : UserControl
    {
        private MdiChild mMdiChild;

        public MdiChild MMdiChild
        {
            get { return mMdiChild; }
        }

        public event System.EventHandler TitleChanged;

        public string Title
        {
            get { return mTitle.Text; }
        }

        protected string mAppName = string.Empty;
        protected string mFlowName = string.Empty;
        protected string mModulName = string.Empty;
        protected string mMoniTitle = string.Empty;
        protected string mRunAgent = string.Empty;
        /// <summary>
        /// In the MoniJob view a job is kept only when its TypeName matches an entry here, so an
        /// empty list yields no jobs.
        /// </summary>
        protected List<CData_JobType> mJobTypeList = new List<CData_JobType>();
        /// <summary>
        /// Null turns flow-type filtering off; otherwise modules and jobs must belong to a flow of
        /// this type.
        /// </summary>
        protected ETCCType? mTCCType = null;
        /// <summary>
        /// Holds the latest Refresh result, a list of modules or of jobs depending on PageType. It
        /// is null before the first refresh.
        /// </summary>
        protected object mDataList = null;
        /// <summary>
        /// The typed constructor starts this with only AllState, which lets every run state through
        /// the job filter.
        /// </summary>
        private List<EMoniJobStateType> mMoniJobStateList;
        private bool mIsShowDetailsPanel = true;
        private ZalteVex.ZalteVex mZalteVex;
        private EMoniWindowsType mPageType;
        private Grid grid;
        private ColumnDefinition mColDetailsPanel = new ColumnDefinition();
        private TotalDetailsPanel mTotalDetailsPanel = new TotalDetailsPanel();
        private CommandToolButton mBtnAutoMoni;
        private CommandToolButton mBtnMoniRefresh;
        private CommandToolButton mBtnHideTotalPanel;
        /// <summary>
        /// Stays collapsed until the MDI child is maximized; see MMdiChild_WindowStateChange.
        /// </summary>
        protected TextBlock mTitle = new TextBlock() { Visibility = Visibility.Collapsed };

        /// <summary>
        /// Rebuilds mDataList from mZalteVex for the current PageType; subclasses that override
        /// should still call this to get the filtered list.
        /// </summary>
        public virtual void Refresh()
        {
            // Cleared first, so a page type that is not matched below leaves null rather than the
            // previous result.
            mDataList = null;
            // Filled only for MoniTitle, and copied over mDataList after the switch.
            object realDataList = null;
            switch (this.PageType)
            {
                // MoniApp lists every module with no filtering.
                case EMoniWindowsType.MoniApp:
                    mDataList = mZalteVex.GetAllCData_Modul();
                    break;
                case EMoniWindowsType.MoniFlow:
                    // A module's flow type is read two Parent steps up, and the app filter is
                    // skipped when AppName is empty. Example: AppName "A" with TCCType null keeps
                    // every module whose AppName is "A".
                    mDataList = mZalteVex.GetAllCData_Modul().Where(c => (mTCCType == null || (c.Parent.Parent.MFlowType == mTCCType)))
                        .Where(c => string.IsNullOrEmpty(AppName) || c.AppName == AppName).ToList();
                    break;
                case EMoniWindowsType.MoniModul:
                case EMoniWindowsType.MoniTitle:
                    // Uses the same filters as MoniFlow plus FlowName. For MoniTitle this module
                    // list is only an intermediate value and is replaced at the end.
                    mDataList = mZalteVex.GetAllCData_Modul().Where(c => (mTCCType == null || (c.Parent.Parent.MFlowType == mTCCType)))
                        .Where(c => string.IsNullOrEmpty(AppName) || c.AppName == AppName)
                        .Where(c => string.IsNullOrEmpty(FlowName) || c.FlowName == FlowName).ToList();
                    if (PageType == EMoniWindowsType.MoniTitle)
                    {
                        // Jobs come from the most specific name that is set: the module first,
                        // then the flow, then every flow of the app, then all jobs. The module
                        // lookup uses AppName, FlowName and ModulName together.
                        List<CData_Job> mJobList = new List<CData_Job>();
                        if (!string.IsNullOrEmpty(ModulName))
                        {
                            mJobList = mZalteVex.GetDataObject_Modul(AppName, FlowName, ModulName).DataContainer_Job.AllNodes();
                        }
                        else if (!string.IsNullOrEmpty(FlowName))
                        {
                            CData_Flow mFlow = mZalteVex.GetDataObject_Flow(AppName, FlowName);
                            mJobList = (mFlow as CData_Flow).GetAllJob();
                        }
                        else if (!string.IsNullOrEmpty(AppName))
                        {
                            mZalteVex.GetDataObject_App(AppName).DataContainer_Flow.List.ForEach(c => { mJobList.AddRange(c.GetAllJob()); });
                        }
                        else
                        {
                            mJobList = mZalteVex.GetAllCData_Job();
                        }
                        // Only the flow-type filter applies here, read four Parent steps up from
                        // each job.
                        realDataList = mJobList
                            .Where(c => (mTCCType == null || (c.Parent.Parent.Parent.Parent.MFlowType == mTCCType))).ToList();
                    }
                    break;
                case EMoniWindowsType.MoniGraph:
                    // MoniGraph always produces a one-element list holding the module found for
                    // the current app, flow and module names.
                    CData_Modul modul = mZalteVex.GetDataObject_Modul(AppName, FlowName, ModulName);
                    List<CData_Modul> ls = new List<CData_Modul>();
                    ls.Add(modul);
                    mDataList = ls;
                    break;
                case EMoniWindowsType.MoniJob:
                    List<CData_Job> mJobList2 = new List<CData_Job>();

                    // The source is chosen the same way as for MoniTitle, most specific name
                    // first.
                    if (!string.IsNullOrEmpty(ModulName))
                    {
                        mJobList2 = mZalteVex.GetDataObject_Modul(AppName, FlowName, ModulName).DataContainer_Job.AllNodes();
                    }
                    else if (!string.IsNullOrEmpty(FlowName))
                    {
                        CData_Flow mFlow = mZalteVex.GetDataObject_Flow(AppName, FlowName);
                        mJobList2 = (mFlow as CData_Flow).GetAllJob();
                    }
                    else if (!string.IsNullOrEmpty(AppName))
                    {
                        mZalteVex.GetDataObject_App(AppName).DataContainer_Flow.List.ForEach(c => { mJobList2.AddRange(c.GetAllJob()); });
                    }
                    else
                    {
                        mJobList2 = mZalteVex.GetAllCData_Job();
                    }

                    // A job must pass all five filters. Example: if mMoniJobStateList holds only
                    // AllState, every job passes the state filter; if it holds one specific state,
                    // only jobs whose RunState converts to that state remain. An empty MoniTitle
                    // or RunAgent turns its filter off.
                    mDataList = mJobList2
                        .Where(c => (mTCCType == null || (c.Parent.Parent.Parent.Parent.MFlowType == mTCCType)))
                        .Where(c => mJobTypeList.Exists(s => s.TypeName == c.TypeName))
                        .Where(c => mMoniJobStateList.Exists(s => s == EMoniJobStateType.AllState) || mMoniJobStateList.Exists(s => s == MoniStateConvert.ConvertJobStateToMoniState(c.RunState)))
                        .Where(c => string.IsNullOrEmpty(MoniTitle) || c.MoniTitle.value == MoniTitle)
                        .Where(c => string.IsNullOrEmpty(RunAgent) || c.RunAgent == RunAgent).ToList();
                    break;
            }

            // For MoniTitle, the job list built in the switch replaces the module list.
            if (PageType == EMoniWindowsType.MoniTitle)
            {
                mDataList = realDataList;
            }
        }

        public EMoniWindowsType PageType
        {
            get { return mPageType; }
            set { mPageType = value; }
        }

        public virtual object SelectedItem
        {
            get;
            set;
        }

        public TotalDetailsPanel TotalDetailsPanel
        {
            get { return this.mTotalDetailsPanel; }
        }

        public virtual string AppName
        {
            get { return this.mAppName; }
            set
            {
                // Assigning null or empty always refreshes, even when the name was already empty.
                // Assigning the current non-empty name does nothing. Null is stored as an empty
                // string.
                if (string.IsNullOrEmpty(value) || this.mAppName != value)
                {
                    this.mAppName = value;
                    if (this.mAppName == null)
                        this.mAppName = string.Empty;

                    // Flow and module names only make sense within their app, so changing the app
                    // clears the flow and module filters before refreshing.
                    this.mFlowName = string.Empty;
                    this.mModulName = string.Empty;
                    this.Refresh();
                }
            }
        }

        public virtual ETCCType? TCCType
        {
            get { return this.mTCCType; }
            set
            {
                // Refreshes on every assignment, even when the value is unchanged.
                this.mTCCType = value;
                this.Refresh();
            }
        }

        public virtual string FlowName
        {
            get { return this.mFlowName; }
            set
            {
                // Uses the same change test as AppName. A new flow also resets the module and
                // MoniTitle filters.
                if (string.IsNullOrEmpty(value) || this.mFlowName != value)
                {
                    this.mFlowName = value;
                    if (this.mFlowName == null)
                        this.mFlowName = string.Empty;

                    this.mMoniTitle = string.Empty;
                    this.mModulName = string.Empty;
                    this.Refresh();
                }
            }
        }

        public virtual string ModulName
        {
            get { return this.mModulName; }
            set
            {
                // Clears no other filter, so AppName and FlowName still frame the module lookup in
                // Refresh.
                if (string.IsNullOrEmpty(value) || this.mModulName != value)
                {
                    this.mModulName = value;
                    if (this.mModulName == null)
                        this.mModulName = string.Empty;
                    this.Refresh();
                }
            }
        }

        public virtual string MoniTitle
        {
            get { return this.mMoniTitle; }
            set
            {
                // MoniTitle and RunAgent follow the same pattern, and they narrow only the MoniJob
                // view.
                if (string.IsNullOrEmpty(value) || this.mMoniTitle != value)
                {
                    this.mMoniTitle = value;
                    if (this.mMoniTitle == null)
                        this.mMoniTitle = string.Empty;
                    this.Refresh();
                }
            }
        }

        public virtual string RunAgent
        {
            get { return this.mRunAgent; }
            set
            {
                if (string.IsNullOrEmpty(value) || this.mRunAgent != value)
                {
                    this.mRunAgent = value;
                    if (this.mRunAgent == null)
                        this.mRunAgent = string.Empty;
                    this.Refresh();
                }
            }
        }

        public virtual List<CData_JobType> JobTypeList
        {
            get { return this.mJobTypeList; }
            set
            {
                // Null is ignored. Any other list, even the same instance, replaces the filter and
                // refreshes.
                if (null == value)
                {
                    return;
                }
                this.mJobTypeList = value;
                this.Refresh();
            }
        }

        public virtual List<EMoniJobStateType> MoniJobStateList
        {
            get { return this.mMoniJobStateList; }
            set
            {
                if (null == value)
                {
                    return;
                }
                // Unlike JobTypeList, assigning the same instance again is ignored. Changing the
                // current list in place therefore needs a separate Refresh call to take effect.
                if (this.mMoniJobStateList == value)
                {
                    return;
                }
                this.mMoniJobStateList = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Empty hook invoked when the totals panel raises Click; subclasses override it to react.
        /// </summary>
        public virtual void OnTotalPanelClick()
        {

        }

        public UserControl FilterArea
        {
            set
            {
                // Placed in row 1 across both columns, between the title and the main area. The
                // typed constructor must already have built the grid.
                value.SetValue(Grid.RowProperty, 1);
                value.SetValue(Grid.ColumnProperty, 0);
                value.SetValue(Grid.ColumnSpanProperty, 2);
                this.grid.Children.Add(value);
            }
        }

        public UserControl MainArea
        {
            set
            {
                // Placed in row 2 of the wide first column only, which leaves column 1 to the
                // totals panel.
                value.SetValue(Grid.RowProperty, 2);
                value.SetValue(Grid.ColumnProperty, 0);
                this.grid.Children.Add(value);
            }
        }

        public bool IsShowDetailsPanel
        {
            get
            {
                return this.mIsShowDetailsPanel;
            }
            set
            {
                this.mIsShowDetailsPanel = value;
                // The first column is 3*, so showing the panel gives the details column a quarter
                // of the width. Hiding it sets a zero-pixel width, so the main area fills the row.
                if (this.mIsShowDetailsPanel)
                {
                    this.mColDetailsPanel.Width = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    this.mColDetailsPanel.Width = new GridLength(0);
                }
            }
        }

        public MoniWindowBase(EMoniWindowsType type, ZalteVex.ZalteVex zaltevex, string title)
        {
            mTitle.Text = title;
            // The control becomes the content of its own MDI child, sized 940 by 600 until Loaded
            // maximizes it.
            this.mMdiChild = new MdiChild() { Title = title, Width = 940, Height = 600, Content = this };
            this.mMdiChild.WindowStateChange += new System.EventHandler(MMdiChild_WindowStateChange);
            this.mZalteVex = zaltevex;
            this.PageType = type;
            this.mMoniJobStateList = new List<EMoniJobStateType>();
            this.mMoniJobStateList.Add(EMoniJobStateType.AllState);
            this.grid = new Grid() { Margin = new Thickness(10, 0, 10, 10) };
            this.Content = grid;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            mTitle.SetValue(Grid.RowProperty, 0);
            mTitle.SetValue(Grid.ColumnSpanProperty, 2);
            grid.Children.Add(mTitle);
            // The key must resolve from this control's resources or the application's, because
            // FindResource throws when it is not found.
            mTitle.Style = this.FindResource("metro_PageTitle") as Style;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            this.mColDetailsPanel = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
            grid.ColumnDefinitions.Add(this.mColDetailsPanel);
            grid.Children.Add(this.mTotalDetailsPanel);
            this.mTotalDetailsPanel.SetValue(Grid.RowProperty, 2);
            this.mTotalDetailsPanel.SetValue(Grid.ColumnProperty, 1);
            // The details column starts hidden; subclasses turn it on through IsShowDetailsPanel.
            this.IsShowDetailsPanel = false;
            this.mTotalDetailsPanel.Click += new System.EventHandler(this.mTotalDetailsPanel_Click);
            // When the license has expired, an image is tiled across the background in 300 by 200
            // pixel cells.
            if (CIRGlobal.License.IsExpired)
            {
                ImageBrush ib = new ImageBrush();
                ib.TileMode = TileMode.Tile;
                ib.Viewport = new Rect(0, 0, 300, 200);
                ib.ViewportUnits = BrushMappingMode.Absolute;
                ib.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("Pack://application:,,,/CIRUI;component/CIRModulView/ModulRelation/Images/overtime.png"));
                this.Background = ib;
            }
            this.Loaded += MoniWindowBase_Loaded;            
            this.KeyUp += MoniWindowBase_KeyUp;
        }

        /// <summary>
        /// Builds no layout, sets no page type and subscribes no handlers. mMoniJobStateList stays
        /// null and the grid is never created.
        /// </summary>
        public MoniWindowBase()
        {
        }

        void MoniWindowBase_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key==System.Windows.Input.Key.F5)
            {
                Refresh();
            }
        }

        void MoniWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (null != this.mMdiChild)
            {
                // Each time Loaded fires, the MDI child is maximized, which in turn shows the
                // title through the WindowStateChange handler.
                this.mMdiChild.WindowState = System.Windows.WindowState.Maximized;
            }
        }

        void MMdiChild_WindowStateChange(object sender, System.EventArgs e)
        {
            MdiChild mdiChild = (MdiChild)sender;
            if (mdiChild != null)
            {
                // The title is shown only while the window is maximized, and never on graph pages.
                if ((mdiChild.WindowState == System.Windows.WindowState.Maximized) && this.PageType != EMoniWindowsType.MoniGraph)
                {
                    this.mTitle.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.mTitle.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        private void mTotalDetailsPanel_Click(object sender, System.EventArgs e)
        {
            // Routes the panel click to the overridable hook.
            this.OnTotalPanelClick();
        }

        public CommandToolButton MBtnAutoMoni
        {
            get { return mBtnAutoMoni; }
        }

        public CommandToolButton MBtnMoniRefresh
        {
            get { return mBtnMoniRefresh; }
        }

        public CommandToolButton MBtnHideTotalPanel
        {
            get { return mBtnHideTotalPanel; }
        }
    }
}
