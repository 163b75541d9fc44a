/*
 * Message list panel that makes a MessageViewModel its DataContext and forwards every UI action to
 * it. Refresh calls and the refresh button reload data. Selecting a list item loads that message's
 * details by its number. The four reading handlers each call the matching view-model method, and
 * the link button runs the message-subscribe command.
 */
using System;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message
{
    /// <summary>
    /// Message.xaml 的交互逻辑
    /// </summary>
    public partial class Message : UserControl
    {
        /// <summary>
        /// Created once per control and shared by every handler, so reloads and selections all work
        /// on the same bound state.
        /// </summary>
        private MessageViewModel vm = new MessageViewModel();
        public Message()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            this.DataContext = vm;

        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            vm.LoadData();
        }

        /// <summary>
        /// 选中状态改变 - 加载消息详细信息
        /// </summary>
        private void MessageItem_SelectedChanged(object sender, EventArgs e)
        {
            ListView lv = sender as ListView;
            // Returns quietly when the sender is not a ListView.
            if (lv == null) return;
            ZalteVex.CDataMessageInfo selected = lv.SelectedItem as ZalteVex.CDataMessageInfo;
            // A cleared selection, or an item of another type, arrives as null and is ignored, so
            // no detail load happens.
            if (selected == null) return;

            vm.SelectedByNo(selected.Msgno);
        }        

        /// <summary>
        /// 显示或修改消息订阅表
        /// </summary>
        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            Commands.CMDOpenMessageSubscribe.RunWithReport();
        }

        /// <summary>
        /// 刷新按钮
        /// </summary>
        private void UserControlLinkButton_Click_1(object sender, EventArgs e)
        {
            vm.LoadData();
        }

        private void MessageItem_ReadingExcp(object sender, EventArgs e)
        {
            vm.ReadingExcp();
        }

        private void MessageItem_ReadingAlert(object sender, EventArgs e)
        {
            vm.ReadingAlert();
        }

        private void MessageItem_ReadingWarnning(object sender, EventArgs e)
        {
            vm.ReadingWarnning();
        }

        private void MessageItem_ReadingRemind(object sender, EventArgs e)
        {
            vm.ReadingRemind();
        }
    }
}
