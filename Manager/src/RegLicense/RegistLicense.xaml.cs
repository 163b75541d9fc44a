/*
 * Uploads a license file. RegLic lets the user pick a .lic file, reads its text with EncryFlag.yes
 * and sends that text in the shared 8042 request. On success it shows the server message and goes
 * straight to the license info page. Next is enabled only after a successful registration, and
 * Back returns through the navigation history.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Forms;
using CIRComm;
using FensaNia;

namespace Manager.RegLicense
{
    /// <summary>
    /// RegistLicense.xaml 的交互逻辑
    /// </summary>
    public partial class RegistLicense : Page
    {
        public RegistLicense()
        {
            InitializeComponent();
        }

        private void next_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Source = new Uri("/RegLicense/LicenseInfo.xaml", UriKind.Relative);
        }


        private void RegLic(object sender, RoutedEventArgs e)
        {
            var button = sender as CIRUI.CIRButton;
            // The button is disabled during the dialog and the request, and every return path
            // below re-enables it.
            button.IsEnabled = false;

            // Resets the shared 8042 request before the licence text is filled in.
            CommInfo.mSendInfo8042.clear();

            //打开窗体
            OpenFileDialog getfile = new OpenFileDialog();
            getfile.Title = "上传License文件";
            getfile.DefaultExt = ".lic";
            getfile.Filter = "CIR注册文件(*.lic)|*.lic";
            if (getfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.keyFilePath.Text = getfile.FileName;
            }

            //如果文件名为空
            if (getfile.FileName.Trim() == "")
            {
                // A cancelled dialog leaves FileName empty, so nothing is sent and Next is turned
                // off.
                button.IsEnabled = true;
                next.IsEnabled = false;
                return;
            }

            //读文件
            string licStr = LocalIODeal.ReadFile(getfile.FileName, EncryFlag.yes);

            //发往服务器进行认证
            CommInfo.mSendInfo8042.licence = licStr;

            //发送，接收处理
            CIRAdapters.MAdapter8042.Run();
            if (CommInfo.mRecvInfo8042.XYM == ERetCode.success)
            {
                // Shows the server's message followed by a prompt to log in to the client again.
                FensaNia.CIRMessageBox.ShowInfo(string.Format("{0},{1}", CommInfo.mRecvInfo8042.retmsg, "请重新登录客户端"));
                this.next.IsEnabled = true;

                // Navigates right away, so the user does not need to press Next after a success.
                this.NavigationService.Source = new Uri("/RegLicense/LicenseInfo.xaml", UriKind.Relative);
            }
            else
            {
                FensaNia.CIRMessageBox.ShowInfo("注册失败!");

                // A failed registration keeps Next disabled, so the wizard cannot reach the info
                // page.
                this.next.IsEnabled = false;
            }
            button.IsEnabled = true;

        }

        private void last_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
