/*
 * Shows a fixed-size dialog that hosts UserControlAlterPassword and, when the user confirms, sends
 * the current user's name and the new password through the 8057 request in CommInfo. The reply
 * code decides whether the stored login password and the passwords of SocketComm, SocketCommTick
 * and SocketCommTick2 are replaced. The dialog closes after either outcome.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CIRUI;
using CIRComm;
using FensaNia;

namespace Monitor
{
    /// <summary>
    /// AlterPasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AlterPasswordWindow : Window
    {
        private UserControlAlterPassword uc1;

        public AlterPasswordWindow()
        {
            InitializeComponent();
            // Owned by the main window, so it stays in front of it.
            this.Owner = Global.MainForm;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F0F0"));
            this.FontFamily = new FontFamily("微软雅黑");
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // Sets nearest-neighbour bitmap scaling and display-mode ClearType text on this
            // window.
            this.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            this.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
            this.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);

            uc1 = new UserControlAlterPassword();
            this.mBorder.Child = uc1;

            uc1.Confirmed += new EventHandler(uc1_Confirmed);
        }

        void uc1_Confirmed(object sender, EventArgs e)
        {
            // The shared request object is cleared first, so no field left from an earlier 8057
            // send goes out with this one.
            CommInfo.mSendInfo8057.clear();
            CommInfo.mSendInfo8057.username = Global.CurrentUser.UserName;
            CommInfo.mSendInfo8057.password = uc1.Password;

            // The reply is read from mRecvInfo8057 as soon as Run returns.
            CIRAdapters.MAdapter8057.Run();

            if (CommInfo.mRecvInfo8057.XYM == ERetCode.success)
            {             
                // Only after the server accepts the change are the login and the three socket
                // clients given the new password, so a failed request leaves the one that still works.
                CIRGlobal.LoginPassword = uc1.Password;
                SocketComm.Password = uc1.Password;
                SocketCommTick.Password = uc1.Password;
                SocketCommTick2.Password = uc1.Password;
                CIRMessageBox.ShowInfo("密码修改成功!");
            }
            else
            {
                CIRMessageBox.ShowError("密码修改失败!");
            }

            // Closes on success and failure alike, so a new attempt needs a new window.
            this.Close();
        }
    }
}
