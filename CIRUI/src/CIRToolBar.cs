/*
 * Toolbar with builder methods that append icon buttons, spacers and arbitrary controls in call
 * order. AddCMDButton buttons run an ICIRCommand through Run, which calls
 * CIRApplication.SetWait(true) before the command and SetWait(false) after it. The overload that
 * takes a CommandBinding also sends that binding's shortcut to Run and its enablement to
 * cmd.CanExecute. AddCommand… buttons instead wrap a WPF ICommand in a CommandToolButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CIRResources;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 横向工具栏：图标按钮（执行 CIR 命令或 WPF 命令）、分隔线、空白与任意控件
    /// </summary>
    public class CIRToolBar : ToolBar
    {
        public CIRToolBar()
        {
            Background = new SolidColorBrush(PubBase.base_SOLROLINToolBarColor());
        }

        public void AddChild(UIElement element)
        {
            Items.Add(element);
        }

        /// <summary>
        /// 空白
        /// </summary>
        public void AddBlank(int width)
        {
            // The spacer is an empty Border, so it only takes up width.
            Items.Add(new Border() { Width = width });
        }

        /// <summary>
        /// 单击执行 cmd 的按钮（cmd 可为 null，由调用方处理 Click）
        /// </summary>
        public UserContrlToolButton AddCMDButton(ICIRCommand cmd, ECommonICON icon, string toolTip)
        {
            UserContrlToolButton btn = new UserContrlToolButton(icon) { ToolTip = toolTip };
            if (cmd != null)
                btn.Click += (s, e) => Run(cmd, btn);
            AddChild(btn);
            return btn;
        }

        /// <summary>
        /// 同上；binding 为该命令的快捷键绑定，按快捷键也执行 cmd
        /// </summary>
        public UserContrlToolButton AddCMDButton(ICIRCommand cmd, ECommonICON icon, string toolTip, CommandBinding binding)
        {
            UserContrlToolButton btn = AddCMDButton(cmd, icon, toolTip);
            // Bind returns without doing anything if cmd or binding is null, so this overload then
            // behaves like the first one.
            Bind(cmd, binding, btn);
            return btn;
        }

        /// <summary>
        /// 可选中的按钮，单击切换选中并执行 cmd；提示随选中状态变化
        /// </summary>
        public UserContrlToolButton AddCMDSelectButton(ICIRCommand cmd, ECommonICON icon, string selectedToolTip, string unselectedToolTip)
        {
            UserContrlToolButton btn = AddCMDButton(cmd, icon, selectedToolTip);
            btn.SetSelectToolTip(selectedToolTip, unselectedToolTip);
            return btn;
        }

        /// <summary>
        /// 单击执行 WPF 命令 cmd 的按钮（cmd 不可执行时变灰）
        /// </summary>
        public CommandToolButton AddCommandToolButton(ICommand cmd, ECommonICON icon, string toolTip)
        {
            CommandToolButton btn = new CommandToolButton(icon, cmd) { ToolTip = toolTip };
            AddChild(btn);
            return btn;
        }

        public CommandToolButton AddCommandSelectButton(ICommand cmd, ECommonICON icon, string selectedToolTip, string unselectedToolTip)
        {
            CommandToolButton btn = AddCommandToolButton(cmd, icon, selectedToolTip);
            btn.SetSelectToolTip(selectedToolTip, unselectedToolTip);
            return btn;
        }

        /// <summary>
        /// 放入调用方建好的按钮并设置图标
        /// </summary>
        public void AddCMDButton(CommandToolButton btn, ECommonICON icon)
        {
            btn.MECommonICON = icon;
            AddChild(btn);
        }

        internal static void Run(ICIRCommand cmd, object sender)
        {
            // The command runs synchronously on the caller's thread between the two SetWait calls,
            // which both receive the same sender.
            CIRApplication.SetWait(true, sender);
            cmd.Run();
            CIRApplication.SetWait(false, sender);
        }

        /// <summary>
        /// 快捷键绑定执行 cmd，并按 cmd.CanExecute 判定可否执行（绑定须已加入窗口的 CommandBindings）
        /// </summary>
        internal static void Bind(ICIRCommand cmd, CommandBinding binding, object sender)
        {
            if (cmd == null || binding == null)
                return;
            // cmd.CanExecute is read again each time WPF requeries the binding, not just once.
            binding.CanExecute += (s, e) => e.CanExecute = cmd.CanExecute;
            // Sender is the button, so a shortcut passes SetWait the same sender that a click
            // would.
            binding.Executed += (s, e) => Run(cmd, sender);
        }
    }
}
