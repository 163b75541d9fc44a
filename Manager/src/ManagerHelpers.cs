/*
 * Provides two small WPF helpers for the Manager side: a row object for an import/export preview
 * table, whose Status change notifies the bound grid, and a user control that draws a caption
 * followed by a horizontal rule.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;

namespace Manager
{
    /// <summary>
    /// 导入导出预览表的一行
    /// </summary>
    public class DataClassPreviewGrid : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Status. Only Status raises PropertyChanged, so changes to No, Flow or
        /// IsSelected made after binding are not pushed to the grid.
        /// </summary>
        private string mStatus;
        public int No { get; set; }
        public CData_Flow Flow { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// 导入/导出结果，运行中逐行填写，通知表格刷新
        /// </summary>
        public string Status
        {
            get { return mStatus; }
            set
            {
                mStatus = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Status"));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 带标题的水平分隔线
    /// </summary>
    public class HorizontalSeparator : UserControl
    {
        private readonly TextBlock mHeader = new TextBlock() { Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
        private readonly Separator mLine = new Separator() { VerticalAlignment = VerticalAlignment.Center };

        public HorizontalSeparator()
        {
            DockPanel panel = new DockPanel();
            // The caption docks left, and the separator, added last, fills the rest of the
            // DockPanel's width.
            DockPanel.SetDock(mHeader, Dock.Left);
            panel.Children.Add(mHeader);
            panel.Children.Add(mLine);
            Content = panel;
        }

        public string Header
        {
            get { return mHeader.Text; }
            set { mHeader.Text = value; }
        }

        public bool IsShowLine
        {
            get { return mLine.Visibility == Visibility.Visible; }
            // Hidden rather than Collapsed, so hiding the line keeps its space and the caption
            // does not move.
            set { mLine.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }
    }
}
