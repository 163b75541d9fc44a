/*
 * Status bar holding a wait text, a progress bar, an editor caret-position item and a login line.
 * The text and progress methods go through OnUI, so they can be called from any thread. The login
 * line is rebuilt from all three fields whenever any one of them is set, and it stays hidden until
 * IsShowLoginInfo is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CIRUI
{
    /// <summary>
    /// 三个程序共用的状态栏：等待文字、通讯进度、编辑器光标位置、登录信息
    /// </summary>
    public class CIRStatusBar : StatusBar
    {
        private const string ReadyText = "就绪";
        private readonly TextBlock mWaitText = new TextBlock() { Text = ReadyText };
        private readonly ProgressBar mProgress = new ProgressBar() { Width = 120, Height = 14, Visibility = Visibility.Collapsed };
        /// <summary>
        /// The login item is collapsed by default; only IsShowLoginInfo makes it visible.
        /// </summary>
        private readonly StatusBarItem mLoginItem = new StatusBarItem() { Visibility = Visibility.Collapsed };
        private readonly TextBlock mLoginText = new TextBlock();
        private string mVersion, mUserName, mIpAndPort;

        /// <summary>
        /// 代码编辑器的光标位置栏
        /// </summary>
        public EditorStatusBarItem MEditorStatusBarItem { get; private set; }

        public CIRStatusBar()
        {
            // StatusBar 的条目排在 DockPanel 中：右侧依次为登录信息、光标位置、进度，其余给等待文字
            MEditorStatusBarItem = new EditorStatusBarItem();
            mLoginItem.Content = mLoginText;
            StatusBarItem progressItem = new StatusBarItem() { Content = mProgress };
            DockPanel.SetDock(mLoginItem, Dock.Right);
            DockPanel.SetDock(MEditorStatusBarItem, Dock.Right);
            DockPanel.SetDock(progressItem, Dock.Right);
            Items.Add(mLoginItem);
            Items.Add(MEditorStatusBarItem);
            Items.Add(progressItem);
            Items.Add(new StatusBarItem() { Content = mWaitText });
        }

        public bool IsShowLoginInfo
        {
            get { return mLoginItem.Visibility == Visibility.Visible; }
            set { mLoginItem.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Each setter rebuilds the whole line, so fields not yet set show as empty.
        /// </summary>
        public string Login_Version { get { return mVersion; } set { mVersion = value; ShowLogin(); } }
        public string Login_UserName { get { return mUserName; } set { mUserName = value; ShowLogin(); } }
        public string Login_IpAndPort { get { return mIpAndPort; } set { mIpAndPort = value; ShowLogin(); } }

        private void ShowLogin()
        {
            mLoginText.Text = string.Format("版本：{0}    用户：{1}    服务器：{2}", mVersion, mUserName, mIpAndPort);
        }

        /// <summary>
        /// 显示等待文字（可在后台线程调用）
        /// </summary>
        public void SetWaitText(string text)
        {
            OnUI(() => { mWaitText.Text = text; FensaNia.CIRApplication.DoEvents(); });
        }

        /// <summary>
        /// 通讯进度（0-100）；100 时隐藏进度条（可在后台线程调用）
        /// </summary>
        public void SetProgress(int p)
        {
            OnUI(() =>
            {
                // The value is clamped to 0..100. For example, 150 becomes 100 and -5 becomes 0.
                mProgress.Value = Math.Max(0, Math.Min(100, p));
                // Visibility is tested on the unclamped p, so 150 hides the bar, while a negative
                // value shows it at 0.
                mProgress.Visibility = p >= 100 ? Visibility.Collapsed : Visibility.Visible;
            });
        }

        /// <summary>
        /// 恢复为就绪状态
        /// </summary>
        public void Reset()
        {
            // Puts the wait text, progress value and bar visibility back to their constructed
            // state.
            OnUI(() => { mWaitText.Text = ReadyText; mProgress.Value = 0; mProgress.Visibility = Visibility.Collapsed; });
        }

        private void OnUI(Action a)
        {
            // On the UI thread the action runs at once. From another thread it is queued with
            // BeginInvoke, so the caller returns before the change appears.
            if (Dispatcher.CheckAccess()) a();
            else Dispatcher.BeginInvoke(a);
        }
    }

    /// <summary>
    /// 状态栏上编辑器的行、列、字符位置与插入/改写状态（首次设置后才显示）
    /// </summary>
    public class EditorStatusBarItem : StatusBarItem
    {
        private readonly TextBlock mText = new TextBlock();
        /// <summary>
        /// These values are shown as 1 until a setter is used.
        /// </summary>
        private int mRowNum = 1, mColNum = 1, mCharLocal = 1;
        private bool mInsOrOVR = true;

        public EditorStatusBarItem() { Content = mText; Visibility = Visibility.Collapsed; }

        public int RowNum { get { return mRowNum; } set { mRowNum = value; Show(); } }
        public int ColNum { get { return mColNum; } set { mColNum = value; Show(); } }
        public int CharLocal { get { return mCharLocal; } set { mCharLocal = value; Show(); } }
        /// <summary>
        /// true 为插入，false 为改写
        /// </summary>
        public bool InsOrOVR { get { return mInsOrOVR; } set { mInsOrOVR = value; Show(); } }

        private void Show()
        {
            // The first use of any setter makes the item visible; until then it stays collapsed.
            Visibility = Visibility.Visible;
            // Example: "行 3    列 5    字符 42    INS".
            mText.Text = string.Format("行 {0}    列 {1}    字符 {2}    {3}", mRowNum, mColNum, mCharLocal, mInsOrOVR ? "INS" : "OVR");
        }
    }
}
