/****************************************************************/
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRComm;
using CIRUI;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using CIRResources.SImageManager;
using System.Collections.Generic;
using ZalteVex;
using System.Threading;
using FensaNia;
using System.Linq;

namespace Designer
{
    public class UserControlFlowCompileInfo : UserControl
    {
        /// <summary>
        /// Combo box of flow names; choosing an entry filters the text area, and ListClear empties
        /// it.
        /// </summary>
        private CIRToolBarComboBox comboBox;
        /// <summary>
        /// While true, AddCompileInfo events are appended to the text box; otherwise they are
        /// ignored.
        /// </summary>
        private bool mIsCompileBegin;
        /// <summary>
        /// Write-only switch driven around a compile run.
        /// </summary>
        public bool IsCompileBegin
        {
            set
            {
                // True clears the output and lowers the error pane's IsShowForm flag. False raises
                // the flag and, only when the compile error list has at least one entry, switches
                // the error pane from its placeholder to the error list and shows it; with zero
                // errors the pane keeps whatever it showed.
                mIsCompileBegin = value;
                if (value)
                {
                    //编译开始时关闭输出窗口
                    Global.MainForm.MAvalonDockCtl.MDockableContentErrMsg.IsShowForm = false;
                    ListClear();
                }
                else
                {
                    Global.MainForm.MAvalonDockCtl.MDockableContentErrMsg.IsShowForm = true;

                    if (Global.ZalteVex.DataContainer_CompileErrInfo.List.Count > 0)
                    {
                        Global.MainForm.MAvalonDockCtl.MDockableContentErrMsg.IsShowNull = false;
                        Global.MainForm.MAvalonDockCtl.MDockableContentErrMsg.Show();
                    }
                }
            }
        }

        public CIRToolBarComboBox ComboBox
        {
            get { return comboBox; }
        }
        private ListView mListView = new ListView();
        private Grid grid = new Grid();
        /// <summary>
        /// Read-only output area filling row 1, with scroll bars that appear only as needed.
        /// </summary>
        private TextBox mTextBox = new TextBox()
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            IsReadOnly = true, FontWeight = FontWeights.Thin, BorderThickness = new Thickness(0), Padding = new Thickness(10, 5, 0, 10), FontFamily = new FontFamily("宋体 Arial ")
        };
        /// <summary>
        /// Empties the combo and the text, then DoEvents lets the cleared state repaint before
        /// further work continues.
        /// </summary>
        public void ListClear()
        {
            comboBox.Items.Clear();
            mTextBox.Text = "";
            CIRApplication.DoEvents();


        }

        /// <summary>
        /// Subscribes to the shared compile info source once per instance; the handler ignores
        /// events until IsCompileBegin is set true.
        /// </summary>
        public UserControlFlowCompileInfo()
        {
            Content = grid;
            Background = Brushes.White;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(26) });
            grid.RowDefinitions.Add(new RowDefinition());
            LayoutToolBar();
            mTextBox.SetValue(Grid.RowProperty, 1);
            grid.Children.Add(mTextBox);
            mIsCompileBegin = false;
            Global.ZalteVex.MCompileInfo.AddCompileInfo += new EventHandler(MCompileInfo_AddCompileInfo);
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            // Each click flips between wrapped and unwrapped text.
            mTextBox.TextWrapping = mTextBox.TextWrapping == TextWrapping.Wrap ? TextWrapping.NoWrap : TextWrapping.Wrap;
        }

        private void btn1_Click(object sender, EventArgs e)
        {
            ListClear();
        }

        /// <summary>
        /// From left to right the toolbar holds a 10 px gap, a 70 px label, a 5 px gap, the 230 px
        /// combo, a 3 px gap, a separator, the clear button, a separator and the wrap button.
        /// </summary>
        private void LayoutToolBar()
        {
            CIRToolBar toolBar = new CIRToolBar();
            TextBlock tb31 = new TextBlock();
            tb31.Text = "控制容器: ";
            tb31.VerticalAlignment = VerticalAlignment.Center;
            tb31.TextTrimming = TextTrimming.CharacterEllipsis;
            tb31.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tb31.TextAlignment = System.Windows.TextAlignment.Left;
            tb31.Width = 70;
            toolBar.AddBlank(10);
            toolBar.AddChild(tb31);
            toolBar.AddBlank(5);
            comboBox = new CIRToolBarComboBox() { IsReadOnly = true };
            comboBox.IsReadOnly = true;
            comboBox.Width = 230;
            comboBox.Height = 20;
            toolBar.AddChild(comboBox);
            toolBar.AddBlank(3);
            toolBar.AddChild(new UserControlSeparator());
            comboBox.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
            // The clear button runs ListClear, the same reset used when a compile starts.
            toolBar.AddCMDButton(null, ECommonICON.MsgMsgClear, "清除").Click += new EventHandler(btn1_Click);                //添加控制按钮
            toolBar.AddChild(new UserControlSeparator());
            toolBar.AddCMDButton(null, ECommonICON.MsgAutoNewLine, "自动换行").Click += new EventHandler(btn2_Click);                //添加控制按钮
            toolBar.SetValue(Grid.RowProperty, 0);
            grid.Children.Add(toolBar);


        }

        /// <summary>
        /// Rebuilds the whole text from mInfoList rather than from the current text, so messages
        /// cleared from the box reappear if they are still in the list.
        /// </summary>
        void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mTextBox.Clear();
            List<FlowCompileInfo> li;
            // The literal "全部" selects every entry. Any other text keeps only entries whose
            // flowname matches it exactly; for example, choosing "A" with entries from flows A, B,
            // A shows the two A messages in list order.
            if (comboBox.SelectedText == "全部")
                li = Global.ZalteVex.MCompileInfo.mInfoList;
            else
            {
                li = Global.ZalteVex.MCompileInfo.mInfoList.Where(j => j.flowname == comboBox.SelectedText).ToList();

            }
            StringBuilder strb = new StringBuilder();

            // One AppendLine per entry, so each message ends with a line break.
            foreach (FlowCompileInfo f in li)
            {

                strb.AppendLine(f.msg);
            }
            mTextBox.Text = strb.ToString();
        }

        /// <summary>
        /// Only EventAddCompileInfoArgs carry a message, and other argument types are dropped by
        /// the null check.
        /// </summary>
        void MCompileInfo_AddCompileInfo(object sender, EventArgs e)
        {
            EventAddCompileInfoArgs a = e as EventAddCompileInfoArgs;

            if (a != null)
            {
                if (mIsCompileBegin)
                {
                    mTextBox.Focus();
                    // Appends the message plus CRLF, then puts the caret at the end and scrolls so
                    // the newest line stays visible.
                    mTextBox.Text = mTextBox.Text + a.msg + "\r\n";
                    
                    mTextBox.Select(mTextBox.Text.Length, 0);
                    mTextBox.ScrollToEnd();
                    // Pauses for a.delay * 10 milliseconds (a delay of 5 gives 50 ms), then
                    // DoEvents lets the box repaint so messages appear one by one.
                    System.Threading.Thread.Sleep(a.delay * 10);

                    CIRApplication.DoEvents();
                }
            }
        }
    }



    public class DockableContentSearchResult : AvalonDock.DockableContent
    {
        /// <summary>
        /// Receives AddString calls and is created in both constructors.
        /// </summary>
        private UserControlSearchResult mUserControlSearchResult;
        private bool mIsShowNull = true;
        private UserControl nullUserControl = new UserControl() { Background = Brushes.White };

        public bool IsShowNull
        {
            get { return mIsShowNull; }
            set
            {
                mIsShowNull = false;
                if (mIsShowNull)
                {
                    this.Content = nullUserControl;
                }
                else
                {
                    this.Content = mUserControlSearchResult;
                }
            }
        }

        public void Refresh()
        {

        }

        /// <summary>
        /// Forwards straight to the result list, which exists from construction whichever content
        /// is currently displayed.
        /// </summary>
        public void AddString(string s)
        {
            mUserControlSearchResult.AddString(s);

        }
        public DockableContentSearchResult()
        {

            this.mUserControlSearchResult = new UserControlSearchResult();

            System.Windows.Controls.RichTextBox rtb = new System.Windows.Controls.RichTextBox();
            rtb.IsReadOnly = true;
            rtb.AppendText("       此状态无内容可显。");
            this.nullUserControl.Content = rtb;

            this.Title = "查询结果";
            this.Icon = SImageManager.ImageManager.CommonICON(ECommonICON.BMCompile).Source;

            this.IsShowNull = true;
        }
        public DockableContentSearchResult(ZalteVex.ZalteVex mZalteVex)
        {

            this.mUserControlSearchResult = new UserControlSearchResult();

            System.Windows.Controls.RichTextBox rtb = new System.Windows.Controls.RichTextBox();
            rtb.AppendText("       此状态无内容可显。");
            this.nullUserControl.Content = rtb;

            this.Title = "查询结果";
            this.Icon = SImageManager.ImageManager.CommonICON(ECommonICON.BMCompile).Source;

            this.IsShowNull = true;
        }
    } //Class End

}
