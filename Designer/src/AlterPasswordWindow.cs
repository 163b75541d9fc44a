/*
 * Hosts the shared password-change control in a fixed-size dialog owned by the main window. When
 * the user confirms, it sends the new password for the current user through the 8057 adapter,
 * reports success or failure, and then closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRUI;
using CIRComm;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// AlterPasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AlterPasswordWindow : Window
    {
        /// <summary>
        /// Created in the constructor and kept so that the confirm handler can read the entered
        /// Password.
        /// </summary>
        CIRUI.UserControlAlterPassword uc1;

        public AlterPasswordWindow()
        {
            InitializeComponent();
            Owner = Global.MainForm;

            ResizeMode = ResizeMode.NoResize;

            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F0F0"));
            this.FontFamily = new FontFamily("微软雅黑");
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            this.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
            this.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);

            uc1 = new CIRUI.UserControlAlterPassword();
            mBorder.Child = uc1;

            uc1.Confirmed += new EventHandler(uc1_Confirmed);
        }

        /// <summary>
        /// Calls clear() on the shared 8057 send buffer, fills in the user name and password, runs
        /// the adapter, and reads the reply code from the matching receive buffer right after Run
        /// returns. Global.CurrentUser must be set before this runs. The window closes whether or
        /// not the change succeeded.
        /// </summary>
        void uc1_Confirmed(object sender, EventArgs e)
        {
            CommInfo.mSendInfo8057.clear();
            CommInfo.mSendInfo8057.username = Global.CurrentUser.UserName;
            CommInfo.mSendInfo8057.password = uc1.Password;

            CIRAdapters.MAdapter8057.Run();
            if (CommInfo.mRecvInfo8057.XYM == ERetCode.success)
            {
                // The login and socket passwords are updated only on success, so later connections
                // and the next change use the new password.
                CIRGlobal.LoginPassword = uc1.Password;
                SocketComm.Password = uc1.Password;
                FensaNia.CIRMessageBox.ShowInfo("密码修改成功!");
            }
            else
                CIRMessageBox.ShowError("密码修改失败!");

            this.Close();
        }
    }
}
