using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// 工具栏图标按钮（CIR 命令由工具栏在单击时执行）
    /// </summary>
    public class UserContrlToolButton : CommandToolButton
    {
        /// <summary>
        /// XAML 中使用（图标用 MECommonICON 设置）
        /// </summary>
        public UserContrlToolButton()
        {
        }

        public UserContrlToolButton(ECommonICON icon)
        {
            MECommonICON = icon;
        }
    }
}
