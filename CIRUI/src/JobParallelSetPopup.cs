/*
 * A popup for choosing the begin and end jobs of a parallel placement. Setting Args builds a
 * JobParallelSetViewModel from the drop arguments and fills the title and both combo boxes from
 * it. Each selection change, and the opening of the popup, raises PreviewParallel so a preview can
 * be drawn. The OK button closes the popup, writes the two selected jobs back into the same
 * JobDropEventArgs object and raises Confirm with it. Args must be set before OK is clicked,
 * because the OK handler writes straight into mArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 并行放置的确认框：选起始、终止作业（JobParallelSetViewModel 给出可选项），
    /// 选择改变时发出 PreviewParallel 供画预览框，确定后把选择写回 Args 并发出 Confirm
    /// </summary>
    public class JobParallelSetPopup : Popup
    {
        private readonly TextBlock mTitle = new TextBlock() { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) };
        private readonly ComboBox mBegin = new ComboBox() { DisplayMemberPath = "Name", Width = 180, Margin = new Thickness(0, 2, 0, 2) };
        private readonly ComboBox mEnd = new ComboBox() { DisplayMemberPath = "Name", Width = 180, Margin = new Thickness(0, 2, 0, 2) };
        /// <summary>
        /// Null while Args is being filled, so the SelectionChanged events that the refill raises
        /// produce no preview; it holds the drop arguments once filling is done.
        /// </summary>
        private JobDropEventArgs mArgs;

        public event EventHandler<JobDropEventArgs> Confirm;

        public event EventHandler<PreviewParallelEventArgs> PreviewParallel;

        public JobParallelSetPopup()
        {
            // With StaysOpen false, a click outside closes the popup the same way Cancel does:
            // nothing is written and Confirm is not raised.
            StaysOpen = false;
            Placement = PlacementMode.Right;
            Button ok = new Button() { Content = "确定", Width = 70, Margin = new Thickness(0, 6, 6, 0), IsDefault = true };
            Button cancel = new Button() { Content = "取消", Width = 70, Margin = new Thickness(0, 6, 0, 0), IsCancel = true };
            ok.Click += (s, e) =>
            {
                IsOpen = false;
                // The selections are written into the object that was passed to Args, so the
                // Confirm handler gets the caller's own object with BeginJob and EndJob filled; a
                // selection that is not a CData_Job becomes null.
                mArgs.BeginJob = mBegin.SelectedItem as CData_Job;
                mArgs.EndJob = mEnd.SelectedItem as CData_Job;
                if (Confirm != null)
                    Confirm(this, mArgs);
            };
            cancel.Click += (s, e) => IsOpen = false;
            // Both boxes re-raise the preview, so the preview follows the current pair.
            mBegin.SelectionChanged += (s, e) => RaisePreview();
            mEnd.SelectionChanged += (s, e) => RaisePreview();
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            StackPanel panel = new StackPanel() { Margin = new Thickness(8) };
            panel.Children.Add(mTitle);
            panel.Children.Add(new TextBlock() { Text = "起始作业：" });
            panel.Children.Add(mBegin);
            panel.Children.Add(new TextBlock() { Text = "终止作业：" });
            panel.Children.Add(mEnd);
            panel.Children.Add(buttons);
            Child = new Border() { Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Child = panel };
            // Raised on opening as well, because the selections made through Args happened while
            // mArgs was null and raised no preview.
            Opened += (s, e) => RaisePreview();
        }

        /// <summary>
        /// 本次放置的参数（PosJob 为放到的作业）
        /// </summary>
        public JobDropEventArgs Args
        {
            set
            {
                // Cleared first so RaisePreview, triggered by the ItemsSource and SelectedItem
                // changes below, returns early; mArgs is set only after both lists and selections
                // are in place.
                mArgs = null;
                JobParallelSetViewModel model = new JobParallelSetViewModel(value);
                mTitle.Text = model.Title;
                mBegin.ItemsSource = model.BeginJobs;
                mBegin.SelectedItem = model.SelectedBeginJob;
                mEnd.ItemsSource = model.EndJobs;
                mEnd.SelectedItem = model.SelectedEndJob;
                mArgs = value;
            }
        }

        private void RaisePreview()
        {
            CData_Job begin = mBegin.SelectedItem as CData_Job, end = mEnd.SelectedItem as CData_Job;
            // No preview until both jobs are chosen, the args are set and a handler is attached.
            if (mArgs == null || begin == null || end == null || PreviewParallel == null)
                return;
            // The new branch's type comes from the dragged existing job when SourceJob is set,
            // otherwise from the type name carried by the drop.
            string typeName = mArgs.SourceJob != null ? mArgs.SourceJob.TypeName : mArgs.TypeName;
            PreviewParallel(this, new PreviewParallelEventArgs(typeName, mArgs.JobInsertWay, begin, end));
        }
    }
}
