/*
 * Menu item that runs an ICIRCommand, either on Click or through a WPF CommandBinding for shortcut
 * keys, and shows an icon looked up by ECommonICON. Assigning MCommand makes the item the
 * command's owner and hooks Click. Assigning MCommandBinding after that swaps the Click hook for
 * the binding's Executed and CanExecute handlers. Both paths wrap Run between
 * CIRApplication.SetWait(true) and SetWait(false), and every constructor first applies the
 * MyMenuItemStyle resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRResources;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Markup;

namespace CIRUI
{
    public class CIRMenuItem : MenuItem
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

        /// <summary>
        /// Because both icons are dependency properties, a style or template can bind to them or
        /// use them in triggers.
        /// </summary>
        public static readonly DependencyProperty IconEnabledProperty =
            DependencyProperty.Register("IconEnabled", typeof(ImageSource), typeof(CIRMenuItem));

        public static readonly DependencyProperty IconDisabledProperty =
            DependencyProperty.Register("IconDisabled", typeof(ImageSource), typeof(CIRMenuItem));

        private Color color = Colors.Black;

        public CIRResources.ECommonICON MECommonICON
        {
            set
            {
                // NULLICON leaves Icon, IconEnabled and IconDisabled as they were; any other value
                // replaces all three.
                if (value != ECommonICON.NULLICON)
                {
                    //从 cir_resources.dll 获取到对应的图片
                    ImageSource iconBasic = CIRResources.SImageManager.ImageManager.CommonICON(value).Source;
                    ImageSource iconDisabled = CIRResources.SImageManager.ImageManager.DisabledCommonICON(value).Source;

                    // Icon gets a fixed 16 by 16 Image that shows the enabled picture; the
                    // disabled picture is only stored in IconDisabled.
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


        private void item_click(object sender, RoutedEventArgs e)
        {
            if (this.mCommand != null)
            {
                // SetWait is called with true before Run and with false after it, and the clicked
                // element is passed as sender.
                FensaNia.CIRApplication.SetWait(true, sender);
                this.mCommand.Run();
                FensaNia.CIRApplication.SetWait(false, sender);
            }

        }

        private ICIRCommand mCommand = null;

        public ICIRCommand MCommand
        {
            set
            {
                // A null value is ignored and keeps any earlier command. Each non-null assignment
                // adds one more Click handler, so assigning commands twice makes a click run the
                // current command twice.
                if (value != null)
                {
                    mCommand = value;
                    // When the command is an AbstractCommand, this raises its OwnerChanged event
                    // with this item as the new owner.
                    mCommand.Owner = this;
                    this.Click += new RoutedEventHandler(item_click);
                }
            }
        }


        void commandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.mCommand != null)
            {
                FensaNia.CIRApplication.SetWait(true, this);
                this.mCommand.Run();
                FensaNia.CIRApplication.SetWait(false, this);
            }
        }


        public CommandBinding MCommandBinding
        {
            set
            {
                // The binding is ignored unless a command is already set, which is why the
                // constructors assign MCommand before MCommandBinding.
                if (value != null && this.mCommand != null)
                {
                    // Removing the Click handler that MCommand added stops a click from running
                    // the command twice, once through Click and once through the routed command.
                    this.Click -= new RoutedEventHandler(item_click);
                    // With MenuItem.Command set, a click raises the routed command. The handlers
                    // added below fire only when this binding is in the CommandBindings of an
                    // element on that command's route.
                    this.Command = value.Command;
                    value.CanExecute += delegate(object sender, CanExecuteRoutedEventArgs e)
                    {
                        // The item's enabled state follows the ICIRCommand's CanExecute each time
                        // WPF queries the binding.
                        e.CanExecute = this.mCommand.CanExecute;
                    };

                    value.Executed += new ExecutedRoutedEventHandler(commandBinding_Executed);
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
                // Each assignment replaces Header with a new TextBlock that uses a fixed font
                // family and has no padding.
                TextBlock tb = new TextBlock();
                tb.FontFamily = new FontFamily("微软雅黑");
                tb.Padding = new Thickness(0, 0, 0, 0);
                tb.Text = value;
                this.Header = tb;
            }
        }



        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        public CIRMenuItem AddCIRMenuItem(string name, ICIRCommand command, ECommonICON icon)
        {
            CIRMenuItem item = new CIRMenuItem(name, command);
            item.MECommonICON = icon;
            this.Items.Add(item);
            return item;
        }


        public CIRMenuItem AddCIRMenuItem(string name, ICIRCommand command, ECommonICON icon, CommandBinding commandBinding)
        {
            // Goes through the binding constructor, so the command runs through the CommandBinding
            // rather than through Click.
            CIRMenuItem item = new CIRMenuItem(name, command, commandBinding);
            item.MECommonICON = icon;
            this.Items.Add(item);
            return item;
        }
        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        public CIRMenuItem InsertCIRMenuItem(int insertIndex, string name, ICIRCommand command, ECommonICON icon)
        {
            CIRMenuItem item = new CIRMenuItem(name, command);
            item.MECommonICON = icon;
            // insertIndex must lie between 0 and the current item count, or ItemCollection throws.
            this.Items.Insert(insertIndex, item);
            return item;
        }
        /// <summary>
        /// 添加分割线
        /// </summary>
        public void AddSeparator()
        {
            // The separator is a plain CIRMenuItem with no header or command, disabled and
            // invisible to hit testing, so its look comes from MyMenuItemStyle rather than from
            // CIRMenuSplider.
            CIRMenuItem mymenuSplider = new CIRMenuItem();
            mymenuSplider.IsHitTestVisible = false;
            mymenuSplider.IsEnabled = false;
            this.Items.Add(mymenuSplider);
        }

        /// <summary>
        /// 构造函数
        /// </summary>

        public CIRMenuItem()
        {
            // FindResource throws if the key cannot be found; the as-cast gives null only when the
            // resource under that key is not a Style.
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
        }


        public CIRMenuItem(string name)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            ItemHeader = name;
        }

        public CIRMenuItem(ICIRCommand cmd)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            MCommand = cmd;
        }

        public CIRMenuItem(string name, ICIRCommand cmd)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            ItemHeader = name;
            MCommand = cmd;
        }

        public CIRMenuItem(string name, ICIRCommand cmd, ECommonICON icon)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            ItemHeader = name;
            MECommonICON = icon;
            MCommand = cmd;
        }

        public CIRMenuItem(string name, ICIRCommand cmd, CommandBinding commandBinding)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            ItemHeader = name;
            MCommand = cmd;
            MCommandBinding = commandBinding;
        }


        public CIRMenuItem(string name, ICIRCommand cmd, ECommonICON icon, CommandBinding commandBinding)
        {
            this.Style = this.FindResource("MyMenuItemStyle") as Style;
            ItemHeader = name;
            MECommonICON = icon;
            MCommand = cmd;
            MCommandBinding = commandBinding;
        }

    }
}
