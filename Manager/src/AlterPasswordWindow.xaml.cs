/*
 * Dialog that changes the logged-in user's password through request 8057.
 */
using System;
using System.Windows;
using CIRUI;
using CIRComm;
using FensaNia;

namespace Manager
{
    /// <summary>
    /// 修改当前登录用户的密码（8057），成功后通讯改用新密码
    /// </summary>
    public partial class AlterPasswordWindow : Window
    {
        private UserControlAlterPassword uc1 = new UserControlAlterPassword();

        public AlterPasswordWindow()
        {
            InitializeComponent();
            Owner = Global.MainForm;
            mBorder.Child = uc1;
            uc1.Confirmed += new EventHandler(uc1_Confirmed);
        }

        void uc1_Confirmed(object sender, EventArgs e)
        {
            // The shared request object is cleared first so no fields from an earlier request are
            // sent.
            CommInfo.mSendInfo8057.clear();
            CommInfo.mSendInfo8057.username = CIRGlobal.LoginUser;
            CommInfo.mSendInfo8057.password = uc1.Password;
            CIRAdapters.MAdapter8057.Run();
            if (CommInfo.mRecvInfo8057.XYM == ERetCode.success)
            {
                // Both the socket layer and the session copy take the new password, so later
                // requests and sessions passed to other clients use it.
                SocketComm.Password = uc1.Password;
                CIRGlobal.LoginPassword = uc1.Password;
                CIRMessageBox.ShowInfo("密码修改成功!");
            }
            else
                CIRMessageBox.ShowError("密码修改失败!");
            // The window closes whether or not the change succeeded.
            Close();
        }
    }
}
