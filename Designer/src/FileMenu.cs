/*
 * Builds the Start menu, where each entry pairs a caption with a shared command, an icon and a key
 * binding. Separators group the creation, tool switching, closing, saving and session entries, and
 * a nested submenu holds the three container types. A KeyUp handler opens that nested submenu when
 * N is released.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Forms;

using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;
using System.Windows.Input;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace Designer
{
    public class FileMenu : CIRMenuItem
    {
        #region constructors
        public FileMenu()
            : base("开始(F)")
        {
            //新建作业
            CIRMenuItem newItem = this.AddCIRMenuItem("新建控制容器(N)", null, ECommonICON.BMNewFlow);
            // The last argument picks the key binding for the entry; entries such as 主流程 pass
            // Common instead of a specific key combination.
            newItem.AddCIRMenuItem("子流程", Commands.CMDNewItemSubFlow, ECommonICON.BMResourceNodeSubFlow, MainWindowCommandBinding.CTRL_L);
            newItem.AddCIRMenuItem("主流程", Commands.CMDNewItemFlow, ECommonICON.BMResourceNodeFlow, MainWindowCommandBinding.Common);
            newItem.AddCIRMenuItem("定时器", Commands.CMDNewItemTimer, ECommonICON.BMResourceNodeTimer, MainWindowCommandBinding.CTRL_T);
            this.AddCIRMenuItem("新建模块(N)", Commands.CMDNewItemModul, ECommonICON.BMNewModul, MainWindowCommandBinding.CTRL_M);
            this.AddCIRMenuItem("AI-智能创建作业(J)", Commands.CMDNewItemJob, ECommonICON.BMNewItem, MainWindowCommandBinding.CTRL_J);
            this.AddCIRMenuItem("批量转换excel", Commands.CMDImportJobCommand, ECommonICON.BMInput, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("导入Excel", Commands.CMDInputExcelCommand, ECommonICON.BMInput, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("导出Excel", Commands.CMDOutputExcelCommand, ECommonICON.BMOutput, MainWindowCommandBinding.Common);

            this.AddSeparator();

            this.AddCIRMenuItem("打开 Admin【管理员】", Commands.CMDDesignerToAdmin, ECommonICON.BMAdmin, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("打开 Monitor", Commands.CMDDesignerToMonitor, ECommonICON.BMMonitor, MainWindowCommandBinding.Common);
            this.AddSeparator();


            this.AddCIRMenuItem("关闭", Commands.CMDCloseOneDocument, ECommonICON.BMClose, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("关闭所有", Commands.CMDCloseAllDocument, ECommonICON.BMCloseAll, MainWindowCommandBinding.Common);

            this.AddSeparator();


            this.AddCIRMenuItem("保存", Commands.CMDSaveDocument, ECommonICON.BMSave, MainWindowCommandBinding.CTRL_S);
            this.AddCIRMenuItem("保存所有", Commands.CMDSaveAllDocument, ECommonICON.BMSaveAll, MainWindowCommandBinding.CTRL_SHIFT_S);
          
            this.AddSeparator();           

            this.AddCIRMenuItem("重新登录", Commands.CMDDesignerRelogin, ECommonICON.BMRelogin, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("注销", Commands.CMDDesignerLoginOff, ECommonICON.BMLoginout, MainWindowCommandBinding.Common);
            this.AddCIRMenuItem("退出系统", Commands.CMDDesignerQuit, ECommonICON.BMSysQuit, MainWindowCommandBinding.ALT_F4);


            //快捷键
            this.KeyUp += (sender, e) =>
            {
                // Both the container and module headers carry (N), so this handler decides that N
                // opens the container submenu. Focus goes to its first entry, 子流程, or to the
                // header if it had no entries. Other keys are ignored here.
                if (e.Key == Key.N)
                {
                    newItem.IsSubmenuOpen = true;
                    if (newItem.Items.Count > 0)
                    {
                        (newItem.Items[0] as CIRMenuItem).Focus();
                    }
                    else
                    {
                        newItem.Focus();
                    }
                }
            };
        }
        #endregion constructors
    }
}
