/*
 * Command that moves a graph monitoring view to the previous module of its current one. It is
 * enabled only while the top MDI child is such a view and that view is not showing its flow's
 * start module.
 */
using CIRUI;
using ZalteVex;
using Monitor.UI;
namespace Monitor
{
    public class GraphMoniLastModulCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (mCurrGraphMoni != null && mCurrGraphMoni.MModul != null)
            {
                // MModul.Parent.Parent is the owning flow; when it has no start module, nothing is
                // changed.
                if (mCurrGraphMoni.MModul.Parent.Parent.StartModul == null)
                {
                    return;
                }
                mCurrGraphMoni.MModul = mCurrGraphMoni.MModul.LastModul;
            }
        }

        public override bool CanExecute(object parameter)
        {
            return mCurrGraphMoni != null && mCurrGraphMoni.MModul != mCurrGraphMoni.MModul.Parent.Parent.StartModul;
        }

        /// <summary>
        /// Re-read on every access from the topmost MDI child, and null unless that child is a
        /// graph view.
        /// </summary>
        private UserControlGraphMoni mCurrGraphMoni
        {
            get
            {
                WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
                if (child == null)
                {
                    return null;
                }

                MoniWindowBase UC = child.Content as MoniWindowBase;
                if (UC == null)
                {
                    return null;
                }
                if (UC.PageType != EMoniWindowsType.MoniGraph)
                {
                    return null;
                }
                return UC as UserControlGraphMoni;
            }
        }
    }
}
