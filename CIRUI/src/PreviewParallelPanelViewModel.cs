/*
 * Bindable state for the parallel-placement preview panel. Each setter stores the value and raises
 * PropertyChanged with the property's name, even when the value is unchanged.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 并行放置预览框的显示状态：HidePanelRow 为不放新分支的那一行（0 上，1 下），图标为新作业的类型图标
    /// </summary>
    public class PreviewParallelPanelViewModel : INotifyPropertyChanged
    {
        private int mHidePanelRow;
        private bool mShowTopIcon, mShowBottomIcon;
        private ImageSource mIconSource;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The class summary gives 0 or 1 as the meaning of this value; the setter stores any int.
        /// </summary>
        public int HidePanelRow { get { return mHidePanelRow; } set { mHidePanelRow = value; Notify("HidePanelRow"); } }

        public bool ShowTopIcon { get { return mShowTopIcon; } set { mShowTopIcon = value; Notify("ShowTopIcon"); } }

        public bool ShowBottomIcon { get { return mShowBottomIcon; } set { mShowBottomIcon = value; Notify("ShowBottomIcon"); } }

        public ImageSource IconSource { get { return mIconSource; } set { mIconSource = value; Notify("IconSource"); } }

        private void Notify(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
