/*
 * Split button built from a control template. An image button in the template executes an ICommand
 * and raises Click, and an arrow button drops down a ContextMenu. The template parts are only
 * found in OnApplyTemplate, so Command, CommandParameter and ToolTip are held in fields and copied
 * onto the image button there; Command and ToolTip also forward directly once that button exists.
 * MenuIsOpen links the two halves: the arrow sets it true to open Menu under the template's
 * contentBorder, and the menu's Closed event sets it back to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CIRResources;

namespace CIRUI
{
    public class CommandMenuButton : UserControl
    {
        /// <summary>
        /// 按钮点击后的事件
        /// </summary>
        public event EventHandler Click;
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

        private object tooltip;

        /// <summary>
        /// This property has the same name as FrameworkElement.ToolTip and hides it, so the value
        /// goes to the inner image button and not to this control.
        /// </summary>
        public object ToolTip
        {
            get { return tooltip; }
            set
            {
                tooltip = value;
                if (mImageButton != null)
                {
                    mImageButton.ToolTip = value;
                }
            }
        }

        public CIRResources.ECommonICON MECommonICON
        {
            set
            {
                // NULLICON leaves both icon properties unchanged.
                if (value != ECommonICON.NULLICON)
                {
                    //从 cir_resources.dll 获取到对应的图片
                    ImageSource iconBasic = CIRResources.SImageManager.ImageManager.CommonICON(value).Source;
                    ImageSource iconDisabled = CIRResources.SImageManager.ImageManager.DisabledCommonICON(value).Source;

                    Image img = new Image();
                    img.Height = 16;
                    img.Width = 16;
                    img.Source = iconBasic;

                    this.IconDisabled = iconDisabled;
                    this.IconEnabled = iconBasic;
                }
            }
        }

        /// <summary>
        /// 菜单
        /// </summary>
        public ContextMenu Menu
        {
            get { return (ContextMenu)base.GetValue(MenuProperty); }
            set { base.SetValue(MenuProperty, value); }
        }

        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register("Menu", typeof(ContextMenu), typeof(CommandMenuButton));

        /// <summary>
        /// 菜单状态
        /// </summary>
        public bool MenuIsOpen
        {
            get { return (bool)base.GetValue(IsMenuOpenProperty); }
            // Only this wrapper opens the menu: bindings and styles that set IsMenuOpenProperty
            // directly skip this code. Writing false does not close a menu that is already open.
            set
            {
                base.SetValue(IsMenuOpenProperty, value);
                if (value)
                {
                    // Opening needs a Border named contentBorder in the applied template and a
                    // Menu already set. Before the template is applied, or without that part, the
                    // value is stored but no menu opens.
                    Border contentBorder = this.GetTemplateChild("contentBorder") as Border;

                    if (contentBorder != null)
                    {
                        this.Menu.PlacementTarget = contentBorder;
                        this.Menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        this.Menu.IsOpen = true;
                    }
                }

            }
        }

        public static readonly DependencyProperty IsMenuOpenProperty =
            DependencyProperty.Register("MenuIsOpen", typeof(bool), typeof(CommandMenuButton));

        private Button mImageButton;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must provide Buttons named ArrowButton and ImageButton, and Menu must
            // be set before the template is applied, or the handler hookups below throw.
            Button mArrowButton = this.GetTemplateChild("ArrowButton") as Button;
            mArrowButton.Click += new RoutedEventHandler(mArrowButton_Click);

            mImageButton = this.GetTemplateChild("ImageButton") as Button;
            mImageButton.Click += new RoutedEventHandler(mImageButton_Click);
            // The arrow button copies the image button's enabled state, so when the command cannot
            // execute the drop-down is disabled too.
            mImageButton.IsEnabledChanged += delegate(object sender, DependencyPropertyChangedEventArgs e)
            {
                mArrowButton.IsEnabled = (bool)e.NewValue;
            };
            // CommandParameter is copied onto the image button only here, so it must be set before
            // the template is applied.
            mImageButton.Command = this.Command;
            mImageButton.CommandParameter = this.CommandParameter;
            mImageButton.ToolTip = this.ToolTip;
            Menu.Closed += new RoutedEventHandler(Menu_Closed);
        }

        public CommandMenuButton()
        {
            // Starts the dependency property at false; the setter opens nothing for false.
            MenuIsOpen = false;
        }

        public CommandMenuButton(string toolTip, ICommand cmd, ECommonICON icon)
            : this()
        {
            ToolTip = toolTip;
            Command = cmd;
            MECommonICON = icon;
        }

        public CommandMenuButton(string toolTip, ICommand cmd, ECommonICON icon, object cmdparam)
            : this(toolTip, cmd, icon)
        {
            CommandParameter = cmdparam;
        }

        void mImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Click != null)
            {
                // Click handlers run between SetWait(true) and SetWait(false), with the image
                // button as sender; if no handler is attached, nothing is called.
                FensaNia.CIRApplication.SetWait(true, sender);
                this.Click(this, EventArgs.Empty);
                FensaNia.CIRApplication.SetWait(false, sender);
            }
        }

        void mArrowButton_Click(object sender, RoutedEventArgs e)
        {
            this.MenuIsOpen = true;
        }
        void Menu_Closed(object sender, RoutedEventArgs e)
        {
            this.MenuIsOpen = false;
        }

        /// <summary>
        /// 命令：
        /// </summary>
        private ICommand command;

        public ICommand Command
        {
            get { return this.command; }
            set
            {
                // Before OnApplyTemplate the field alone holds the command, and OnApplyTemplate
                // copies it across later.
                if (this.mImageButton != null)
                {
                    this.mImageButton.Command = value;
                }
                this.command = value;
            }
        }


        private object CommandParameter { get; set; }

        public static readonly DependencyProperty IconEnabledProperty =
            DependencyProperty.Register("IconEnabled", typeof(ImageSource), typeof(CommandMenuButton));

        public static readonly DependencyProperty IconDisabledProperty =
            DependencyProperty.Register("IconDisabled", typeof(ImageSource), typeof(CommandMenuButton));
    }
}
