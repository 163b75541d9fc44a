/*
 * Menu item driven by a WPF ICommand, so the routed command and its key bindings decide when it
 * runs and whether it is enabled; there is no click handler. Constructors chain through the
 * parameterless one, which applies CommandMenuItemStyle, and then set the header, command,
 * parameter and icon in turn. The Add and Insert helpers build children the same way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRResources;
using System.Windows.Input;
using System.Windows.Markup;

namespace CIRUI
{
    /// <summary>
    /// 命令菜单项(用于绑定命令(快捷键))
    /// </summary>
    public class CommandMenuItem : MenuItem
    {
        /// <summary>
        /// 按钮可用状态下的图样
        /// </summary>
        public ImageSource IconEnabled
        {
            get { return (ImageSource)base.GetValue(IconEnabledProperty); }
            set { base.SetValue(IconEnabledProperty, value); }
        }
        /// <summary>
        /// 按钮不可用状态下的图样
        /// </summary>
        public ImageSource IconDisabled
        {
            get { return (ImageSource)base.GetValue(IconDisabledProperty); }
            set { base.SetValue(IconDisabledProperty, value); }
        }

        public static readonly DependencyProperty IconEnabledProperty =
            DependencyProperty.Register("IconEnabled", typeof(ImageSource), typeof(CommandMenuItem));

        public static readonly DependencyProperty IconDisabledProperty =
            DependencyProperty.Register("IconDisabled", typeof(ImageSource), typeof(CommandMenuItem));

        private Color color = Colors.Black;

        public CIRResources.ECommonICON MECommonICON
        {
            set
            {
                // NULLICON changes nothing. Any other value sets Icon to a 16 by 16 image of the
                // enabled picture and stores both pictures in the dependency properties.
                if (value != ECommonICON.NULLICON)
                {
                    //从 cir_resources.dll 获取到对应的图片
                    ImageSource iconBasic = CIRResources.SImageManager.ImageManager.CommonICON(value).Source;
                    ImageSource iconDisabled = CIRResources.SImageManager.ImageManager.DisabledCommonICON(value).Source;

                    Image img = new Image();
                    img.Height = 16;
                    img.Width = 16;
                    img.Source = iconBasic;

                    this.Icon = img;
                    this.IconDisabled = iconDisabled;
                    this.IconEnabled = iconBasic;
                }
            }
        }

        /// <summary>
        /// 标题内容
        /// </summary>
        public string ItemHeader
        {
            set
            {
                // Each assignment builds a new TextBlock with a fixed font family and no padding
                // and makes it the Header.
                TextBlock tb = new TextBlock();
                tb.FontFamily = new FontFamily("微软雅黑");
                tb.Padding = new Thickness(0, 0, 0, 0);
                tb.Text = value;
                this.Header = tb;
            }
        }

        public CommandMenuItem()
        {
            // FindResource throws if CommandMenuItemStyle cannot be found from this element or the
            // application.
            this.Style = this.FindResource("CommandMenuItemStyle") as Style;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CommandMenuItem(string name) : this() { ItemHeader = name; }
        public CommandMenuItem(ICommand cmd) : this() { this.Command = cmd; }
        public CommandMenuItem(string name, ICommand cmd) : this(name) { this.Command = cmd; }

        /// <summary>
        /// Chains to (name, cmd), so the parameter is set after Command.
        /// </summary>
        public CommandMenuItem(string name, ICommand cmd, object cmdparam) : this(name, cmd) { this.CommandParameter = cmdparam; }

        public CommandMenuItem(string name, ICommand cmd, ECommonICON icon) : this(name, cmd) { MECommonICON = icon; }
        /// <summary>
        /// Goes through the parameter constructor and sets the icon last.
        /// </summary>
        public CommandMenuItem(string name, ICommand cmd, object cmdparam, ECommonICON icon) : this(name, cmd, cmdparam) { MECommonICON = icon; }

        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        public CommandMenuItem AddCommandMenuItem(string name, ICommand command, ECommonICON icon)
        {
            // Children built here have no command parameter; call the constructors directly when
            // one is needed.
            CommandMenuItem item = new CommandMenuItem(name, command);
            item.MECommonICON = icon;
            this.Items.Add(item);
            return item;
        }
        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        public CommandMenuItem InsertCommandMenuItem(int insertIndex, string name, ICommand command, ECommonICON icon)
        {
            CommandMenuItem item = new CommandMenuItem(name, command);
            item.MECommonICON = icon;
            // insertIndex must be between 0 and the current item count, or ItemCollection throws.
            this.Items.Insert(insertIndex, item);
            return item;
        }
        /// <summary>
        /// 添加分割线
        /// </summary>
        public void AddSeparator()
        {
            // The separator is a disabled, non-hit-testable CommandMenuItem with no header, styled
            // like the other items, rather than a CommandMenuSplider.
            CommandMenuItem mymenuSplider = new CommandMenuItem();
            mymenuSplider.IsHitTestVisible = false;
            mymenuSplider.IsEnabled = false;
            this.Items.Add(mymenuSplider);
        }
    }
}
