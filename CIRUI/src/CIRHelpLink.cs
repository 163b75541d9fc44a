/*
 * A link button that opens a CIRHelpPopup below itself on each click. HelpCode and HelpTitle are
 * passed on to the popup, and HelpTitle also becomes the link's content when no Text is set.
 */
using System.Windows.Controls.Primitives;

namespace CIRUI
{
    /// <summary>
    /// 帮助链接：显示 Text（未设时为 HelpTitle），单击在链接下方弹出帮助提示
    /// </summary>
    public class CIRHelpLink : UserControlLinkButton
    {
        private readonly CIRHelpPopup mPopup = new CIRHelpPopup() { Header = "帮助", Placement = PlacementMode.Bottom };

        public CIRHelpLink()
        {
            mPopup.PlacementTarget = this;
            Click += (s, e) => mPopup.Open();
        }

        public int HelpCode
        {
            set { mPopup.HelpCode = value; }
        }

        public string HelpTitle
        {
            set
            {
                mPopup.HelpTitle = value;
                // The Text check happens only when HelpTitle is set.
                if (string.IsNullOrEmpty(Text))
                    Content = value;
            }
        }
    }
}
