/*
 * A titled message section whose Title and ItemsSource are dependency properties, with Title
 * defaulting to 无标题 when unset. Clicking a row's link button selects that row's data context in
 * listView before raising ReadingAll. A left-button release on the grid raises Select with
 * listView as sender, so handlers can read its SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;
using System;
using System.Windows.Input;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message
{
    /// <summary> 消息区 </summary>
    public partial class MessageItem : global::System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(MessageItem), new PropertyMetadata("无标题"));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(global::System.Object), typeof(MessageItem), new PropertyMetadata(null));

        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public event EventHandler Select;
        public MessageItem()
        {
            InitializeComponent();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public event EventHandler ReadingAll;
        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            // A sender of any other type makes this cast throw, so the handler only suits
            // UserControlLinkButton clicks.
            var linkButton = (UserControlLinkButton)sender;
            if (linkButton != null)
            {
                listView.SelectedItem = linkButton.DataContext;
            }
            if (ReadingAll != null)
                ReadingAll(sender, e);
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Select != null)
                Select(listView, e);
        }
    }
}
