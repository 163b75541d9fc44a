using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Forms;


using CIRComm;
using CIRComm.Command;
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
            this.AddCIRMenuItem("密码修改", Commands.CMDShowAlterPassword,ECommonICON.CIRICON_PAGE, MainWindowCommandBinding.Common);

            this.AddSeparator();

            // The licensing entry is added only for administrator logins. The check runs once, at
            // construction, so this menu must be built after CIRGlobal.LoginType is set.
            if (CIRGlobal.LoginType == ELoginType.ADMINISTRATOR)
            {
                this.AddCIRMenuItem("软件授权", Commands.CMDShowWeChatRegister, ECommonICON.CIRICON_PAGE);
                this.AddSeparator();
            }

            mAboutMenuItem = this.AddCIRMenuItem("关于", Commands.CMDShowSysAboutCommand, ECommonICON.CIRICON_PAGE);
        }

        public HelpMenu() :
            base("其他(H)")
        {
            InitMenu();
        }
    }
}
