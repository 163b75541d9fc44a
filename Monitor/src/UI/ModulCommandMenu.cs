/*
 * Builds the module command menu and a context-menu wrapper for it. Init adds view monitoring, job
 * monitoring, module code and module attribute commands, with CIRMenuSplider entries between the
 * groups, and binds every item to one CData_Modul. ModulCommandContextMenu merges a newly built
 * ModulCommandMenu into itself, so both menus offer the same commands.
 */
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using WPF.MDI;
using Monitor.UI;
using CIRResources;
namespace Monitor.UI
{
    /// <summary>
    /// 模块命令菜单
    /// </summary>
    public class ModulCommandMenu : CommandMenu
    {
        /// <summary>
        /// This is null when the default constructor is used, and every item is then created with
        /// null.
        /// </summary>
        private CData_Modul mModul;
        private CommandMenuItem item;
        void Init()
        {
            item = new CommandMenuItem("视图监控", Commands.CMDNewGraphMoni, mModul, ECommonICON.BMRelationMonitor);
            this.Items.Add(item);
            Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, mModul, ECommonICON.BMJobMonitor);
            this.Items.Add(item);
            Items.Add(new CIRMenuSplider());
            // This item gets its own variable so its initializer can set InputGestureText; in WPF
            // that text only labels the item with F12 and does not bind the key.
            var item1 = new CommandMenuItem("模块代码", Commands.CMDShowModulCode, mModul, ECommonICON.BMAllProperty) { InputGestureText = "F12" };
            this.Items.Add(item1);
            item = new CommandMenuItem("模块属性", Commands.CMDShowModulAttribute, mModul, ECommonICON.BMAllProperty);
            this.Items.Add(item);
        }
        
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ModulCommandMenu()
        {
            Init();
        }
        public ModulCommandMenu(CData_Modul modul)
        {
            // This is assigned before Init, which passes mModul to each item as it is created.
            mModul = modul;
            Init();
        }
    }

    /// <summary>
    /// 模块ContextMenu命令
    /// </summary>
    public class ModulCommandContextMenu : CommandContextMenu
    {
        /// <summary>
        /// 模块ContextMenu命令
        /// </summary>
        public ModulCommandContextMenu()
        {
            this.Merge(new ModulCommandMenu());
        }
        public ModulCommandContextMenu(CData_Modul modul)
        {
            // A new ModulCommandMenu is built for each context menu, so its items carry the module
            // passed in here.
            this.Merge(new ModulCommandMenu(modul));
        }
    }
}
