/*
 * An 18×18 button that flips IsUp on each click before raising Click. When IsUp is true it shows ▼
 * with the tooltip 展开; otherwise it shows ▲ with 收起.
 */
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 展开/收起按钮：单击切换 IsUp（▲ 收起，▼ 展开）后发出 Click
    /// </summary>
    public class CIRExpanderButton : Button
    {
        private bool mIsUp;

        public CIRExpanderButton()
        {
            Width = 18;
            Height = 18;
            Padding = new System.Windows.Thickness(0);
            IsUp = false;
        }

        public bool IsUp
        {
            get { return mIsUp; }
            set
            {
                mIsUp = value;
                Content = value ? "▼" : "▲";
                ToolTip = value ? "展开" : "收起";
            }
        }

        protected override void OnClick()
        {
            // IsUp is toggled before base.OnClick, so Click handlers already read the new value.
            IsUp = !IsUp;
            base.OnClick();
        }
    }
}
