/*
 * Window that hosts the WeChat registration control. On Submit the entered codes are sent as the
 * licence through adapter 8042, and the returned message is shown. On success it also asks the
 * user to log in again. Closing is cancelled and the window is hidden instead, so the single
 * instance kept in Global.LicForm can be shown again.
 */
using CIRComm;
using FensaNia;
using CIRResources;
using CIRUI.CIRRegist;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Manager
{
    /// <summary>
    /// WebChatRegister.xaml 的交互逻辑
    /// </summary>
    public partial class WebChatRegister : Window
    {
        CIRUI.CIRRegist.UserControlWeChatRegister uc = new CIRUI.CIRRegist.UserControlWeChatRegister();
        public WebChatRegister()
        {
            InitializeComponent();
            uc.Submit += new EventHandler(Uc_Submit);
            this.Content = uc;
        }

        private void Uc_Submit(object sender, EventArgs e)
        {
            // The shared send slot is cleared so that no field from an earlier request goes out.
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
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }
    }
}
