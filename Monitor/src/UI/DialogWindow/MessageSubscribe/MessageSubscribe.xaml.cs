/*
 * Shows the current user's message subscriptions as two lists, basic and advanced, and saves or
 * resets them. Loading and saving both use the shared CommInfo request and response objects in a
 * fixed order: clear the request, fill it, run the adapter, then read the response code. The two
 * lists hold the same objects as the container, so edits in either grid change what Save sends
 * back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CIRComm;
using CIRUI;
using FensaNia;
using ZalteVex;

namespace Monitor.UI.DialogWindow.MessageSubscribe
{
    /// <summary>
    /// MessageSubscribe.xaml 的交互逻辑
    /// </summary>
    public partial class MessageSubscribe : UserControl
    {
        /// <summary>
        /// Null until a load succeeds; reset to default then does nothing.
        /// </summary>
        CDataMessageContainer mMessageContainer;

        public MessageSubscribe()
        {
            InitializeComponent();
            btnHelp1.HelpCode = (int)CIRHelpCode.System.MESSAGE_SUBSCRIBE;
            btnHelp1.HelpTitle = CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();

            LoadMessages();
        }

        private void MessageSubscribe_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 加载消息记录
        /// </summary>
        private void LoadMessages()
        {
            CommInfo.mSendInfo8064.clear();
            CommInfo.mSendInfo8064.username = Global.CurrentUser.UserName;
            CIRAdapters.MAdapter8064.Run();

            if (CommInfo.mRecvInfo8064.XYM == CIRComm.ERetCode.success)
            {
                mMessageContainer = CommInfo.mRecvInfo8064.MessageContainer;
                // FindAll builds new lists but keeps the original items, so each item edited here
                // is the one inside mMessageContainer.
                Base.DataContext = mMessageContainer.List.FindAll(c => c.Msglevel == EMsgLevel.Base);
                Advanced.DataContext = mMessageContainer.List.FindAll(c => c.Msglevel == EMsgLevel.Advanced);
            }
        }

        /// <summary>
        /// 保存当前设置
        /// </summary>
        private void SaveCurrentSet()
        {
            CommInfo.mSendInfo8065.clear();
            CommInfo.mSendInfo8065.username = Global.CurrentUser.UserName;
            CommInfo.mSendInfo8065.MessageContainer = mMessageContainer;
            CIRAdapters.MAdapter8065.Run();

            if (CommInfo.mRecvInfo8065.XYM == CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowInfo("保存消息设置成功！");
            }
            else
            {
                // The failure text shows the response code itself, not a message from the server.
                CIRMessageBox.ShowError(string.Format("保存设置失败！原因：{0}", CommInfo.mRecvInfo8065.XYM));

            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SaveCurrentSet();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Answering No stops before anything is reset.
            if (CIRMessageBox.ShowConfirm(string.Format("确定要恢复缺省设置吗？")) == MessageBoxResult.No)
            {
                return;
            }
            if (mMessageContainer == null)
            {
                return;
            }
            // Defaults are applied only in memory; they reach the server only when Save is
            // pressed.
            foreach (CDataMessageSubscribe cms in mMessageContainer.List)
            {
                cms.SetDefault();
            }


        }

        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.Close();
        }
    }
}
