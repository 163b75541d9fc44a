/*
 * Draws one job on a flow-chart canvas as a 96×76 control: a 36×30 bordered box with the job
 * type's relation icon, the job name or description below it, and four hidden arrow strips around
 * the box. Setting JobPos places the control on its parent Canvas. Dragging data over the control
 * reveals the arrows allowed for this job, and a drop on an arrow raises DroppedToArrow with that
 * arrow's insert way and the dragged data. Dragging the box itself starts a move drag whose data
 * is this control, keyed by its own type. Name and description changes arrive through JobChanged
 * until Dispose unhooks it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 模块流程图上的一个作业：36×30 的作业框（作业类型图标）加名称。JobPos 是作业框水平中心、
    /// 连线所在高度（作业框中心在其下 7 像素，与 CDrawAllLine 的连线对齐）。
    /// 拖拽到作业框上时四周出现箭头：左 = 之前（Top），右 = 之后（Bottom），上/下 = 并行于其上/下（Left/Right），
    /// 放到箭头上发出 DroppedToArrow。作业框本身可拖走（拖拽数据为本对象）。
    /// </summary>
    public class CIRDrawJobNew : UserControl, IDrawNodeBase
    {
        /// <summary>
        /// CtlH works out to 14 + 30 + 14 + 18 = 76: the top arrow row, the box, the bottom arrow
        /// row, and room for the name.
        /// </summary>
        private const double BoxW = 36, BoxH = 30, ArrowW = 16, ArrowH = 14, CtlW = 96, CtlH = ArrowH * 2 + BoxH + 18;
        private readonly Border mBox;
        private readonly TextBlock mName = new TextBlock() { TextAlignment = TextAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis, FontSize = 11 };
        private readonly Border[] mArrows;
        private Point mJobPos;
        private bool mIsSelect, mIsShowDescription;
        /// <summary>
        /// Position of the last left-button press in this control's coordinates, used to measure
        /// drag distance.
        /// </summary>
        private Point mDownPoint;

        /// <summary>
        /// 放到作业框四周的箭头上
        /// </summary>
        public event EventHandler<JobDropEventArgs> DroppedToArrow;

        public CIRDrawJobNew(CData_Job job)
        {
            Job = job;
            Width = CtlW;
            Height = CtlH;
            AllowDrop = true;
            // If no job-type container is loaded, or no type has this name, the box shows no icon.
            CData_JobType type = SDataContainerJobType.MCDataContainer_JobType == null ? null : SDataContainerJobType.MCDataContainer_JobType.GetByName(job.TypeName);
            mBox = new Border()
            {
                Width = BoxW,
                Height = BoxH,
                Background = Brushes.White,
                CornerRadius = new CornerRadius(3),
                Child = new Image() { Source = type == null ? null : type.RelationICONSource, Stretch = Stretch.Uniform, Margin = new Thickness(2) }
            };
            Canvas canvas = new Canvas();
            // With CtlW 96 the box spans x 30 to 66, below the 14-pixel top arrow row.
            Place(canvas, mBox, (CtlW - BoxW) / 2, ArrowH);
            Place(canvas, mName, 0, ArrowH + BoxH + 2);
            mName.Width = CtlW;
            // The order matters because ShowArrows addresses the arrows by index as left, right,
            // up and down. They sit at x 14 and x 66 beside the box, and at y 0 and y 44 above and
            // below it.
            mArrows = new[]
            {
                Arrow(canvas, "◀", EJobInsertWay.Top, (CtlW - BoxW) / 2 - ArrowW, ArrowH, ArrowW, BoxH),
                Arrow(canvas, "▶", EJobInsertWay.Bottom, (CtlW + BoxW) / 2, ArrowH, ArrowW, BoxH),
                Arrow(canvas, "▲", EJobInsertWay.Left, (CtlW - BoxW) / 2, 0, BoxW, ArrowH),
                Arrow(canvas, "▼", EJobInsertWay.Right, (CtlW - BoxW) / 2, ArrowH + BoxH, BoxW, ArrowH),
            };
            Content = canvas;
            ShowText();
            // Applies the initial gray 1-pixel border.
            IsSelect = false;
            // The job holds a reference to this control through this subscription until Dispose
            // removes it.
            job.JobChanged += Job_JobChanged;
        }

        public CData_Job Job { get; private set; }

        public Point JobPos
        {
            get { return mJobPos; }
            set
            {
                mJobPos = value;
                // Canvas.SetLeft and SetTop take effect only when the parent is a Canvas.
                Canvas.SetLeft(this, MLeft);
                Canvas.SetTop(this, MTop);
            }
        }

        public double MLeft
        {
            // Centers the control on X; for example, X 200 gives a left edge of 152.
            get { return mJobPos.X - CtlW / 2; }
        }

        public double MTop
        {
            // Y + 7 − 14 − 15 = Y − 22, which puts the box top at Y − 8 and the box center at Y +
            // 7. For example, Y 100 gives a control top of 78 and a box center of 107.
            get { return mJobPos.Y + 7 - ArrowH - BoxH / 2; }
        }

        public bool IsSelect
        {
            get { return mIsSelect; }
            set
            {
                mIsSelect = value;
                mBox.BorderBrush = value ? Brushes.DodgerBlue : Brushes.Gray;
                mBox.BorderThickness = new Thickness(value ? 2 : 1);
            }
        }

        /// <summary>
        /// 淡化显示（不在选中作业的血缘中）
        /// </summary>
        public bool IsOpacity
        {
            set { Opacity = value ? 0.3 : 1; }
        }

        /// <summary>
        /// 以作业描述代替名称显示（描述为空时仍显示名称）
        /// </summary>
        public bool IsShowDescription
        {
            get { return mIsShowDescription; }
            set { mIsShowDescription = value; ShowText(); }
        }

        private void ShowText()
        {
            // The description replaces the name only when requested and non-empty. The tooltip
            // always shows the name, with the description on a second line when there is one.
            mName.Text = mIsShowDescription && !string.IsNullOrEmpty(Job.Desc) ? Job.Desc : Job.Name;
            ToolTip = string.IsNullOrEmpty(Job.Desc) ? Job.Name : Job.Name + "\r\n" + Job.Desc;
        }

        private void Job_JobChanged(object sender, EventArgs e)
        {
            EventJobFieldValueChangeArgs args = e as EventJobFieldValueChangeArgs;
            // Changes to other fields, or event args of another type, leave the text unchanged.
            if (args != null && (args.JobFieldID == EJobAttribute.name || args.JobFieldID == EJobAttribute.jobdesc))
                ShowText();
        }

        private static void Place(Canvas canvas, UIElement element, double left, double top)
        {
            Canvas.SetLeft(element, left);
            Canvas.SetTop(element, top);
            canvas.Children.Add(element);
        }

        private Border Arrow(Canvas canvas, string text, EJobInsertWay way, double left, double top, double width, double height)
        {
            Border arrow = new Border()
            {
                Width = width,
                Height = height,
                Background = Brushes.LightCyan,
                Visibility = Visibility.Collapsed,
                Child = new TextBlock() { Text = text, FontSize = 9, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
            };
            arrow.DragEnter += (s, e) => arrow.Background = Brushes.BlueViolet;
            arrow.DragLeave += (s, e) => arrow.Background = Brushes.LightCyan;
            arrow.Drop += (s, e) =>
            {
                // Marking the drop handled keeps the bubbling Drop from reaching ancestor handlers
                // that skip handled events.
                e.Handled = true;
                arrow.Background = Brushes.LightCyan;
                ShowArrows(false);
                // The target job is passed as position, begin and end alike, because a single box
                // was the target. The insert way is the arrow's fixed EJobInsertWay.
                if (DroppedToArrow != null)
                    DroppedToArrow(this, new JobDropEventArgs(way, e.Data) { PosJob = Job, BeginJob = Job, EndJob = Job });
            };
            Place(canvas, arrow, left, top);
            return arrow;
        }

        /// <summary>
        /// begin 只能在其后插入，end 只能在其前插入；不能放到自身
        /// </summary>
        private void ShowArrows(bool show)
        {
            // A begin job gets no left (before) arrow and an end job no right (after) arrow.
            // Neither gets the up and down parallel arrows.
            mArrows[0].Visibility = show && Job.TypeName != "begin" ? Visibility.Visible : Visibility.Collapsed;
            mArrows[1].Visibility = show && Job.TypeName != "end" ? Visibility.Visible : Visibility.Collapsed;
            mArrows[2].Visibility = mArrows[3].Visibility =
                show && Job.TypeName != "begin" && Job.TypeName != "end" ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // The dragged data is compared by reference with this control, so dragging a job over
            // its own box shows no arrows. Data of any other format yields null and does show
            // them.
            ShowArrows(e.Data.GetData(typeof(CIRDrawJobNew)) != this);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            // DragLeave also fires when the pointer moves onto one of the control's own elements.
            // The arrows are hidden only when the point hits nothing in this control.
            if (InputHitTest(e.GetPosition(this)) == null)
                ShowArrows(false);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            ShowArrows(false);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            mDownPoint = e.GetPosition(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Begin and end jobs cannot be dragged away.
            if (e.LeftButton != MouseButtonState.Pressed || Job.TypeName == "begin" || Job.TypeName == "end")
                return;
            Vector v = e.GetPosition(this) - mDownPoint;
            // A move shorter than the system's minimum drag distance in both directions is treated
            // as a click, not a drag.
            if (Math.Abs(v.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(v.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            // Blocks until the drop completes or is cancelled.
            DragDrop.DoDragDrop(this, new DataObject(typeof(CIRDrawJobNew), this), DragDropEffects.Move);
        }

        /// <summary>
        /// Detaches from the job and clears event subscribers and the context menu. After this
        /// call, name and description changes no longer update the text.
        /// </summary>
        public void Dispose()
        {
            Job.JobChanged -= Job_JobChanged;
            DroppedToArrow = null;
            ContextMenu = null;
        }
    }
}
