/****************************************************************/
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRComm;
using CIRUI;
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRResources.SImageManager;

namespace Designer
{
    public class UserControlSearchResult : UserControl
    {
        /// <summary>
        /// Holds one item per AddString call in call order; duplicates are kept.
        /// </summary>
        private ListView mListView = new ListView();
        private CIRTextBox textBox = new CIRTextBox();



        /// <summary>
        /// Wraps the text in a new ListViewItem and appends it; nothing here ever removes items.
        /// </summary>
        public void AddString(string s)
        {
            ListViewItem i = new ListViewItem();
            i.Content = s;
            mListView.Items.Add(i);
        }

        public UserControlSearchResult()
        {
            // The outer ScrollViewer supplies both scroll bars, which appear only when the list
            // outgrows the control.
            ScrollViewer v = new ScrollViewer();
            v.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            v.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.Content = v;
            v.Content = this.mListView;
            this.Background = Brushes.White;
        }
    }//Class End
}//Namespace End
