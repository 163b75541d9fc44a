/*
 * Builds the project-level command menu. Init adds three monitoring commands, then a
 * CIRMenuSplider, then the project variable and project attribute commands. Every item is created
 * with the same stored CData_App.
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
    /// 工程命令菜单
    /// </summary>
    public class AppCommandMenu : CommandMenu
    {
        /// <summary>
        /// Only the parameterised constructor sets this; after the default constructor it stays
        /// null, and null is what every item receives.
        /// </summary>
        private CData_App mApp;
        /// <summary>
        /// One variable is reused for each item in turn; each Add stores the item it currently
        /// holds.
        /// </summary>
        private CommandMenuItem item;
        void Init()
        {
            item = new CommandMenuItem("容器监控", Commands.CMDNewFlowMoni, mApp, ECommonICON.BMFlowMonitor);
            this.Items.Add(item);
            item = new CommandMenuItem("模块监控", Commands.CMDNewModulMoni, mApp, ECommonICON.BMModuleMonitor);
            this.Items.Add(item);
            item = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, mApp, ECommonICON.BMJobMonitor);
            this.Items.Add(item);
            // Separates the three monitoring commands from the two project detail commands.
            Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("工程变量", Commands.CMDShowAppVariable, mApp, ECommonICON.BMFlowVariable);
            this.Items.Add(item);
            item = new CommandMenuItem("工程属性", Commands.CMDShowAppAttribute, mApp, ECommonICON.BMAllProperty);
            this.Items.Add(item);
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public AppCommandMenu()
        {
            Init();
        }

        public AppCommandMenu(CData_App app)
        {
            // This is assigned before Init because Init reads mApp when it creates each item.
            mApp = app;
            Init();
        }
    }
}
