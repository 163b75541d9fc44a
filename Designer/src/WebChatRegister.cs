/*
 * Registration window: when the user control raises Submit, it sends the entered codes as the
 * licence in request 8042 and shows the server's message. On a success reply it adds a prompt to
 * log in again. Closing only hides the window, so the same instance and its control state can be
 * shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CIRUI.CIRRegist;
using ICSharpCode.TextEditor.Util;
using System.ComponentModel;
using CIRComm;
using FensaNia;

namespace Designer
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
            uc.Submit += Uc_Submit;
            Content = uc;
        }

        private void Uc_Submit(object sender, EventArgs e)
        {
            CommInfo.mSendInfo8042.clear();
            CommInfo.mSendInfo8042.licence = uc.InputCodes;
            CIRAdapters.MAdapter8042.Run();
            if (CommInfo.mRecvInfo8042.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo(string.Format("{0},{1}", CommInfo.mRecvInfo8042.retmsg, "请重新登录客户端"));
            }
            else
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo8042.retmsg);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }


}
