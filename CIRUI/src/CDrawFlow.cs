namespace CIRUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ZalteVex;
    using FensaNia;
    using Thumbnail;

    /// <summary>
    /// the class to draw flow
    /// </summary>
    public class CDrawFlow : IDrawBase, IDisposable
    {
        #region fields

        /// <summary>
        /// flow style
        /// </summary>
        private CIRDrawFlowStyle mFlowStyle;

        /// <summary>
        /// module object
        /// </summary>
        private CData_Modul mModulDataObject;

        /// <summary>
        /// drag job
        /// </summary>
        private DragJob dragJob;

        /// <summary>
        /// drawing canvas
        /// </summary>
        private DesignerCanvas mCanvas;

        /// <summary>
        ///  drawing job list
        /// </summary>
        private List<CIRDrawJobNew> mDrawJobList = new List<CIRDrawJobNew>();

        /// <summary>
        /// context menu for job relation
        /// </summary>
        private ContextMenu mContextMenuJobRelation;

        /// <summary>
        /// current selected drawjob
        /// </summary>
        private CIRDrawJobNew mCurrSelectedJob;

        /// <summary>
        /// data bank contain  jobtype
        /// </summary>
        private CDataContainer_JobType mCDataContainer_JobType;

        /// <summary>
        /// draw all lines
        /// </summary>
        private CDrawAllLine lineDrawer;

        /// <summary>
        ///  store if double click
        /// </summary>
        private Boolean isdubleclick = false;

        private JobParallelSetPopup jobParallelSet = new JobParallelSetPopup();
        private PreviewParallelPanel previewParallelPanel = new PreviewParallelPanel();

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// initializes a new instance of the <see cref="CDrawFlow"/> class
        /// </summary>
        public CDrawFlow()
        {
        }

        /// <summary>
        /// initializes a new instance of the <see cref="CDrawFlow"/> class
        /// </summary>
        /// <param name="modul">module</param>
        /// <param name="canvas">canvas</param>
        /// <param name="flowstyle">flow style</param>
        /// <param name="mcontextMenuJobRelation">context menu of job</param>
        public CDrawFlow(CData_Modul modul, DesignerCanvas canvas, CIRDrawFlowStyle flowstyle, ContextMenu mcontextMenuJobRelation)
        {
            this.mModulDataObject = modul;
            this.mCanvas = canvas;
            this.mFlowStyle = flowstyle;
            this.mContextMenuJobRelation = mcontextMenuJobRelation;
            // Drops are applied to this module's job container through DragJob.
            this.dragJob = new DragJob(this.mModulDataObject.DataContainer_Job);
            this.mCDataContainer_JobType = modul.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType;
            this.mModulDataObject.DataContainer_Job.SelectChanged += new EventHandler(this.DataContainer_Job_SelectedChange);
            this.mModulDataObject.DataContainer_Job.RelationChanged += new EventHandler(this.DataContainer_Job_RelationChanged);

            jobParallelSet.Confirm += JobParallelSet_Confirm;
            jobParallelSet.PreviewParallel += JobParallelSet_PreviewParallel;
            jobParallelSet.Closed += new EventHandler(JobParallelSet_Closed);
            Draw();
        }

        #endregion

        #region Event

        /// <summary>
        /// two click event
        /// </summary>
        public event EventHandler JobDubClik;

        /// <summary>
        /// Job is Dropped event
        /// </summary>
        public event EventHandler<JobDropEventArgs> JobDropped;

        #endregion

        #region Propterty

        /// <summary>
        /// Gets or sets a value indicating whether is start animation
        /// </summary>
        public bool IsStartAnimation
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the m_curr_selected_drawjob
        /// </summary>
        public IDrawNodeBase MCurrSelectedDrawJob => this.mCurrSelectedJob;

        private bool isShowDescriptionToName = false;

        public bool IsShowDescriptionToName
        {
            get { return isShowDescriptionToName; }
            set
            {
                // The value is pushed to every existing box and also stored, so that Draw can
                // apply it to the boxes it creates later.
                foreach (CIRDrawJobNew drawjob in mDrawJobList)
                {
                    drawjob.IsShowDescription = value;
                }

                isShowDescriptionToName = value;
            }
        }

        private bool isShowLinage = false;
        /// <summary>
        /// Gets or sets a value indicating whether to show
        /// </summary>
        public bool IsShowLineage
        {
            get
            {
                return this.isShowLinage;
            }

            set
            {
                // Redrawing only happens on a real change, so assigning the same value again does
                // nothing.
                if (this.isShowLinage != value)
                {
                    // The field is set before DrawLineage runs because DrawLineage reads
                    // isShowLinage to choose between dimming and clearing.
                    this.isShowLinage = value;
                    this.DrawLineage();
                }
            }
        }

        #endregion Propterty

        #region Method

        /// <summary>
        /// 按照血缘关系对作业画不透明
        /// </summary>
        private void DrawLineage()
        {
            CData_Job selectedJob = this.mModulDataObject.DataContainer_Job.SelectedJob;
            // With no selected job the current opacity of every box is left as it is, even when
            // lineage display is turned off.
            if (selectedJob == null)
            {
                return;
            }

            for (int i = 0; i < mCanvas.Children.Count; i++)
            {
                if (mCanvas.Children[i] is CIRDrawJobNew)
                {
                    CIRDrawJobNew tmp = (CIRDrawJobNew)mCanvas.Children[i];
                    if (this.isShowLinage)
                    {
                        CData_JobLineage lineage = selectedJob.Lineage;
                        // A box is dimmed only when its job is in neither the Children list nor
                        // the Parent list of the selected job's lineage. The selected job is
                        // therefore dimmed unless it is listed in its own lineage.
                        tmp.IsOpacity = (lineage.Children.FindIndex(c => c == tmp.Job) <= -1) && (!(lineage.Parent.FindIndex(c => c == tmp.Job) > -1));
                    }
                    else
                    {
                        tmp.IsOpacity = false;
                    }
                }
            }
        }

        /// <summary>
        /// copy job information from modul
        /// </summary>
        private void CopyJobInfoFromModul()
        {
            this.mDrawJobList.Clear();
            List<CData_Job> alljob = this.mModulDataObject.DataContainer_Job.AllNodes();
            for (int i = 0; i < alljob.Count; i++)
            {
                // Only job nodes get a box. Null entries and jobs with any other node attribute
                // are left off the diagram.
                if (alljob[i] != null && alljob[i].NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    CIRDrawJobNew drawjob = new CIRDrawJobNew(alljob[i]);
                    drawjob.DroppedToArrow += new EventHandler<JobDropEventArgs>(JobDraw_DroppedToArrow);
                    this.mDrawJobList.Add(drawjob);
                }
            }
        }

        /// <summary>
        /// calcu the position ,must call after copy data from modul
        /// </summary>
        private void CalcPos()
        {
            // With no jobs there is no first entry to seed the minimum and maximum, so the method
            // returns before it reads index 0.
            if (mDrawJobList.Count <= 0) return;

            double maxx = mDrawJobList[0].Job.Offset.x;
            double maxy = mDrawJobList[0].Job.Offset.y;
            double minx = mDrawJobList[0].Job.Offset.x;
            double miny = mDrawJobList[0].Job.Offset.y;
            for (int i = 1; i < this.mDrawJobList.Count; i++)
            {
                if (mDrawJobList[i].Job.Offset.x > maxx)
                {
                    maxx = mDrawJobList[i].Job.Offset.x;
                }

                if (mDrawJobList[i].Job.Offset.x < minx)
                {
                    minx = mDrawJobList[i].Job.Offset.x;
                }

                if (mDrawJobList[i].Job.Offset.y > maxy)
                {
                    maxy = mDrawJobList[i].Job.Offset.y;
                }

                if (mDrawJobList[i].Job.Offset.y < miny)
                {
                    miny = mDrawJobList[i].Job.Offset.y;
                }
            }

            Point newpoint = new Point(0, 0);
            for (int i = 0; i < mDrawJobList.Count; i++)
            {
                // the draw x,y is the left and top of drawjob,so ,draw width and draw height must be added
                newpoint.X = (int)((mDrawJobList[i].Job.Offset.x - minx) * (mFlowStyle.JobHoriaontalSpace + 32) + mFlowStyle.LayOut.Left);
                // Vertical steps are half a row. With a vertical space of 68, a y offset one above
                // miny gives (1 * 100) / 2 + Top = 50 + Top. The result is truncated to whole
                // pixels.
                newpoint.Y = (int)((mDrawJobList[i].Job.Offset.y - miny) * (mFlowStyle.JobVerticalSpace + 32) / 2 + mFlowStyle.LayOut.Top);
                mDrawJobList[i].JobPos = newpoint;
                this.mCDataContainer_JobType.GetByName(mDrawJobList[i].Job.TypeName);
            }
        }

        /// <summary>
        /// draw all job
        /// </summary>
        private void DrawAllJob()
        {
            for (int i = 0; i < this.mDrawJobList.Count; i++)
            {
                if (this.mContextMenuJobRelation != null)
                {
                    this.mDrawJobList[i].ContextMenu = this.mContextMenuJobRelation;
                }

                this.mCanvas.Children.Add(this.mDrawJobList[i]);
                this.mDrawJobList[i].MouseUp += new MouseButtonEventHandler(this.CDrawFlow_MouseUp);
                this.mDrawJobList[i].MouseDoubleClick += new MouseButtonEventHandler(this.CDrawFlow_MouseDoubleClick);
            }
        }

        private void DrawPreviewParallel(PreviewParallelEventArgs e)
        {
            double maxx = 0;
            double minx = 0;
            double maxy = 0;
            double miny = 0;

            List<CData_Job> previewjob = new List<CData_Job>();
            previewjob.Add(e.BeginJob);
            // A plain job as end job is previewed alone next to the begin job. For any other run
            // attribute the descendants are added only when the end job is a group, and the end job
            // itself is not added in that case.
            if (e.EndJob.RunAttr == EJobRunAttr.jraJobNode)
            {
                previewjob.Add(e.EndJob);
            }
            else
            {
                if (e.EndJob.NodeAttr == EJobNodeAttr.jnaGroupNode)
                {
                    e.EndJob.Parent.FindNodeByJob(e.EndJob).Descendant.ForEach(n =>
                    {
                        previewjob.Add(n.Data);
                    });
                }
            }

            List<CIRDrawJobNew> showjobdraw = new List<CIRDrawJobNew>();

            if (previewjob.Count > 0)
            {
                foreach (CData_Job job in previewjob)
                {
                    CIRDrawJobNew find = mDrawJobList.Find(c => c.Job == job);
                    if (find != null)
                    {
                        showjobdraw.Add(find);
                    }
                }

                // If none of the preview jobs has a box, showjobdraw is empty and Min throws.
                minx = showjobdraw.Min(c => c.JobPos.X);
                miny = showjobdraw.Min(c => c.JobPos.Y);

                maxx = showjobdraw.Max(c => c.JobPos.X);
                maxy = showjobdraw.Max(c => c.JobPos.Y);
            }

            double width = 0;
            double height = 0;
            double left = 0;
            double top = 0;

            // The frame spans the job positions plus fixed margins. For boxes at X 100 and 300 the
            // width is 300 - 100 + 98 = 298 and the left edge is 100 - 50 = 50.
            width = maxx - minx + 98;
            height = maxy - miny + 72 + 36 + 36;
            left = minx - 50;
            top = miny - 64;

            this.previewParallelPanel.Height = height;
            this.previewParallelPanel.Width = width;
            this.previewParallelPanel.SetValue(Canvas.LeftProperty, left);
            this.previewParallelPanel.SetValue(Canvas.TopProperty, top);
            previewParallelPanel.Visibility = Visibility.Visible;
            this.previewParallelPanel.Direction = e.JobInsertWay;
            this.previewParallelPanel.IconPath = e.SourceTypeName;
        }

        /// <summary>
        /// 根据jobname获取drawjob
        /// </summary>
        /// <param name="name">drawjob name</param>
        /// <returns>drawjob</returns>
        private CIRDrawJobNew FindDrawJobByName(string name)
        {
            for (int i = 0; i < mCanvas.Children.Count; i++)
            {
                if (mCanvas.Children[i] is CIRDrawJobNew)
                {
                    CIRDrawJobNew drawjob = (CIRDrawJobNew)mCanvas.Children[i];
                    if (drawjob.Job.Name == name)
                    {
                        return drawjob;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// remove all draw object
        /// </summary>
        private void ClearDrawObject()
        {
            // The first CDrawAllLine is found before the canvas is cleared and is disposed after
            // it has been removed.
            CDrawAllLine tmp = null;
            for (int i = 0; i < mCanvas.Children.Count; i++)
            {
                if (mCanvas.Children[i] is CDrawAllLine)
                {
                    tmp = mCanvas.Children[i] as CDrawAllLine;
                    break;
                }
            }

            mCanvas.Children.Clear();
            if (tmp != null)
            {
                tmp.Dispose();
            }

            tmp = null;

            // Every job box is disposed before the list is emptied, and CopyJobInfoFromModul then
            // builds new ones.
            for (int i = 0; i < mDrawJobList.Count; i++)
            {
                mDrawJobList[i].Dispose();
            }

            mDrawJobList.Clear();
        }

        /// <summary>
        /// do dropped job work
        /// </summary>
        /// <param name="args">drop event argument,have insert type and job offset</param>
        private void DoDropJob(JobDropEventArgs args)
        {
            // The drop is applied to the data first, and JobDropped then receives the job that
            // Drop returned in SourceJob.
            CData_Job newJob = this.dragJob.Drop(args);
            if (JobDropped != null)
            {
                args.SourceJob = newJob;
                JobDropped(this.dragJob, args);
            }
        }
        #endregion Method

        #region UIEvent

        /// <summary>
        /// double click, should show job edit ui
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void CDrawFlow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is CIRDrawJobNew)
            {
                CIRDrawJobNew newjob = (CIRDrawJobNew)sender;
                this.isdubleclick = true;
            }
        }

        /// <summary>
        /// fired if job is dropped in arrow
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">data</param>
        private void JobDraw_DroppedToArrow(object sender, JobDropEventArgs e)
        {
            // Parallel drops (Left: new branch above, Right: below) wait for the popup to confirm. Every other insert way is
            // applied at once.
            if (e.JobInsertWay == EJobInsertWay.Left || e.JobInsertWay == EJobInsertWay.Right)
            {
                jobParallelSet.PlacementTarget = (sender as CIRDrawJobNew);
                jobParallelSet.Args = e;
                jobParallelSet.IsOpen = true;
            }
            else
            {
                this.DoDropJob(e);
            }
        }

        private void JobParallelSet_PreviewParallel(object sender, PreviewParallelEventArgs e)
        {
            this.DrawPreviewParallel(e);

        }

        private void JobParallelSet_Confirm(object sender, JobDropEventArgs e)
        {
            DoDropJob(e);
        }

        private void JobParallelSet_Closed(object sender, EventArgs e)
        {
            this.previewParallelPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// select one job
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void CDrawFlow_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CIRDrawJobNew drawjob = (CIRDrawJobNew)sender;
            if (drawjob == null)
            {
                return;
            }

            // The double-click handler only sets a flag. The following mouse up raises JobDubClik
            // instead of selecting, then clears the flag.
            if (this.isdubleclick)
            {
                this.isdubleclick = false;
                if (this.JobDubClik != null)
                {
                    this.JobDubClik(this.mModulDataObject.DataContainer_Job.GetByName(drawjob.Job.Name), EventArgs.Empty);
                }

                return;
            }
            if (this.mModulDataObject == null)
            {
                return;
            }

            if (this.mModulDataObject.DataContainer_Job.GetByName(drawjob.Job.Name) == null)
            {
                return;
            }

            // A new box is selected through the data container, whose SelectChanged event then
            // updates the boxes. Clicking the current box again only restores its highlight.
            if (drawjob != this.mCurrSelectedJob)
            {
                this.mModulDataObject.DataContainer_Job.SelectedJob = drawjob.Job;
            }
            else
            {
                if (!this.mCurrSelectedJob.IsSelect)
                {
                    this.mCurrSelectedJob.IsSelect = true;
                }
            }
        }

        /// <summary>
        /// raise the double click event when a job is clicked twice
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void onedrawjob_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is CIRDrawJobNew)
            {
                CIRDrawJobNew drawjob = (CIRDrawJobNew)sender;
                if (e.ClickCount == 2)
                {
                    if (this.JobDubClik != null)
                    {
                        this.JobDubClik(this.mModulDataObject.DataContainer_Job.GetByName(drawjob.Job.Name), EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// when selected job changed,redraw this job
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void DataContainer_Job_SelectedChange(object sender, EventArgs e)
        {
            CData_Job newjob = this.mModulDataObject.DataContainer_Job.SelectedJob;
            if (newjob != null)
            {
                CIRDrawJobNew drawjob = this.FindDrawJobByName(newjob.Name);
                if (drawjob != null)
                {
                    // The old box is cleared only when the selection moves to a different box. The
                    // new box is marked selected and lineage is redrawn in every case.
                    if (this.mCurrSelectedJob != drawjob)
                    {
                        if (this.mCurrSelectedJob != null)
                        {
                            this.mCurrSelectedJob.IsSelect = false;
                        }

                        this.mCurrSelectedJob = drawjob;
                    }

                    this.mCurrSelectedJob.IsSelect = true;
                    DrawLineage();
                }
            }
        }

        /// <summary>
        /// when job relation changed,redraw all the job
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void DataContainer_Job_RelationChanged(object sender, EventArgs e)
        {
            EventJobFieldValueChangeArgs args = e as EventJobFieldValueChangeArgs;
            // A lean change only redraws the lines. Every other relation change,
            // including a plain EventArgs, rebuilds the whole diagram.
            if (args != null && args.JobFieldID == EJobAttribute.lean && lineDrawer != null)
            {
                lineDrawer.DrawLeanLine();
            }
            else
            {
                Draw();
            }
        }

        #endregion


        #region OUTMethod

        /// <summary>
        /// draw all the job
        /// </summary>
        public void Draw()
        {
            // Each draw starts from an empty canvas and an empty job list, so repeated calls never
            // add boxes twice.
            this.ClearDrawObject();
            this.CopyJobInfoFromModul();
            if (this.mDrawJobList.Count <= 0)
            {
                return;
            }

            // The preview panel goes in at index 0 so that the line drawer and job boxes added
            // after it are drawn on top of it.
            this.mCanvas.Children.Insert(0, previewParallelPanel);
            // Positions must be computed before CDrawAllLine is built, because the line drawer
            // gets the same job list and reads JobPos from it.
            this.CalcPos();
            lineDrawer = new CDrawAllLine(this.mDrawJobList, this.mFlowStyle);
            this.mCanvas.Children.Add(lineDrawer);

            this.DrawAllJob();
            // Reassigning the field through the setter pushes the current description flag onto
            // the newly created job boxes, since they start unset.
            IsShowDescriptionToName = isShowDescriptionToName;

            CData_Job newjob = this.mModulDataObject.DataContainer_Job.SelectedJob;
            if (newjob != null)
            {
                // Selection is looked up again by name because every job box was recreated, so the
                // old mCurrSelectedJob reference points at a disposed box.
                mCurrSelectedJob = FindDrawJobByName(newjob.Name);
                if (mCurrSelectedJob != null)
                {
                    mCurrSelectedJob.IsSelect = true;
                }
            }
        }

        /// <summary>
        /// release resource
        /// </summary>
        public void Dispose()
        {
            this.mCurrSelectedJob = null;
            this.ClearDrawObject();
            this.mFlowStyle = null;
            this.mFlowStyle = null;
            this.mDrawJobList = null;
            this.mCanvas = null;
            this.mContextMenuJobRelation = null;
            this.mCDataContainer_JobType = null;
            this.jobParallelSet = null;
            // The data container is still read here, so mModulDataObject is cleared only after
            // both handlers are unhooked.
            this.mModulDataObject.DataContainer_Job.SelectChanged -= new EventHandler(this.DataContainer_Job_SelectedChange);
            this.mModulDataObject.DataContainer_Job.RelationChanged -= new EventHandler(this.DataContainer_Job_RelationChanged);
            this.mModulDataObject = null;
        }

        #endregion OUTMethod
    }

    public class CIRExpander : Expander
    {

    }
}
