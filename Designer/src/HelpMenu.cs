using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Forms;


using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace Designer
{
    public class HelpMenu : CIRMenuItem
    {
        private CIRMenuItem mAboutMenuItem;

        private void InitMenu()
        {
            this.AddCIRMenuItem("密码修改", Commands.CMDShowAlterPassword,ECommonICON.BMUserList, MainWindowCommandBinding.Common);

            this.AddSeparator();

            // The licensing entry is added only for server logins. The check runs once, at
            // construction, so this menu must be built after CIRGlobal.LoginType is set.
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                this.AddCIRMenuItem("软件授权", Commands.CMDShowWeChatRegister, ECommonICON.BMSysLoginin);
                this.AddSeparator();
            }

            mAboutMenuItem = this.AddCIRMenuItem("关于", Commands.CMDShowSysAboutCommand, ECommonICON.BMSysAbout);
        }

        public HelpMenu() :
            base("其他(H)")
        {
            InitMenu();
        }
    }
}
