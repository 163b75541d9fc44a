/*
 * Toolbar icon button bound to a WPF ICommand. A click runs the command only if CanExecute(null)
 * allows it. IsEnabled follows CanExecute each time the command raises CanExecuteChanged, and once
 * when the button is loaded. IsAnimation starts or stops an endless opacity blink on the icon, and
 * SetSelectToolTip picks the tooltip from the selection state each time it opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// 工具栏图标按钮：单击执行绑定的命令（命令不可执行时按钮变灰）；IsAnimation 时图标闪烁提示
    /// </summary>
    public class CommandToolButton : UserControlButtonBase
    {
        private readonly Image mImage = new Image() { Width = 16, Height = 16, Margin = new Thickness(3) };
        private ICommand mCommand;
        // CommandManager.RequerySuggested 只弱引用处理器，这里保留一份
        private EventHandler mCanExecuteChanged;

        public CommandToolButton()
        {
            Child = mImage;
            Click += (s, e) =>
            {
                // CanExecute is checked again at click time rather than relying on IsEnabled
                // alone.
                if (mCommand != null && mCommand.CanExecute(null))
                    mCommand.Execute(null);
            };
        }

        public CommandToolButton(ECommonICON icon, ICommand command)
            : this()
        {
            MECommonICON = icon;
            mCommand = command;
            if (command == null)
                return;
            // The handler ignores its arguments and queries mCommand directly, so it can serve
            // both as the CanExecuteChanged handler and as the Loaded handler.
            mCanExecuteChanged = (s, e) => IsEnabled = mCommand.CanExecute(null);
            command.CanExecuteChanged += mCanExecuteChanged;
            // 主窗口建好之后再问命令可否执行
            Loaded += mCanExecuteChanged.Invoke;
        }

        public ECommonICON MECommonICON
        {
            // This is write-only; the image source is looked up from SImageManager each time it is
            // set.
            set { mImage.Source = CIRResources.SImageManager.ImageManager.CommonICON(value).Source; }
        }

        /// <summary>
        /// 图标闪烁（如有未读消息）
        /// </summary>
        public bool IsAnimation
        {
            set
            {
                // When true, the icon fades from 1 to 0.2 over 500 ms and back again, forever.
                // When false, passing null to BeginAnimation removes the animation.
                DoubleAnimation blink = value ? new DoubleAnimation(1, 0.2, TimeSpan.FromMilliseconds(500)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever } : null;
                mImage.BeginAnimation(OpacityProperty, blink);
            }
        }

        /// <summary>
        /// 选中与未选中时显示不同的提示
        /// </summary>
        internal void SetSelectToolTip(string selectedToolTip, string unselectedToolTip)
        {
            HasSelect = true;
            ToolTip = selectedToolTip;
            // The choice is made when the tooltip opens, so it follows IsSelect at that moment
            // rather than at the time of the call.
            ToolTipOpening += (s, e) => ToolTip = IsSelect ? selectedToolTip : unselectedToolTip;
        }
    }
}
