/*
 * Registration window that hosts UserControlWeChatRegister and, on submit, sends the entered codes
 * as the licence field of the 8042 request. The server's retmsg is shown for either outcome, with
 * a request to log in to the client again added on success. Closing only hides the window, so the
 * same instance and its input survive.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CIRUI.CIRRegist;
using FensaNia;
using CIRComm;

namespace Monitor
{
    /// <summary>
    /// WebChatRegister.xaml 的交互逻辑
    /// </summary>
    public partial class WebChatRegister : Window
    {
        UserControlWeChatRegister uc = new UserControlWeChatRegister();
        public WebChatRegister()
        {
            InitializeComponent();

            uc.Submit += new EventHandler(Uc_Submit);

            this.Content = uc;
        }

        void Uc_Submit(object sender, EventArgs e)
        {
            CommInfo.mSendInfo8042.clear();
            CommInfo.mSendInfo8042.licence = uc.InputCodes;

            CIRAdapters.MAdapter8042.Run();

            if (CommInfo.mRecvInfo8042.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo(String.Format("{0},{1}", CommInfo.mRecvInfo8042.retmsg, "请重新登录客户端"));
            }
            else
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8042.retmsg);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps the window alive, so it can be shown again later.
            e.Cancel = true;
            this.Hide();
        }
    }
}
