/*
 * A tool button for the paging bar, with its icon chosen at construction; it adds nothing to
 * UserContrlToolButton.
 */
using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// 分页栏的图标按钮（首页、上一页、刷新……）
    /// </summary>
    public class UserContrlPageButton : UserContrlToolButton
    {
        public UserContrlPageButton(ECommonICON icon)
            : base(icon)
        {
        }
    }
}
