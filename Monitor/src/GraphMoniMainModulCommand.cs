/*
 * Command that sends a graph monitoring view back to the start module of the flow that owns its
 * current module. It is enabled while the top MDI child is such a view and that view is not
 * already at that module.
 */
using CIRUI;
using ZalteVex;
using Monitor.UI;
namespace Monitor
{
    public class GraphMoniMainModulCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (mCurrGraphMoni != null && mCurrGraphMoni.MModul != null)
            {
                CData_Flow dataFlow = mCurrGraphMoni.MModul.Parent.Parent;
                // A flow without a start module leaves the view as it is, so MModul is never set
                // to null here.
                if (dataFlow.StartModul == null)
                {
                    return;
                }
                mCurrGraphMoni.MModul = dataFlow.StartModul;
            }
        }

        public override bool CanExecute(object parameter)
        {
            return mCurrGraphMoni != null && mCurrGraphMoni.MModul != mCurrGraphMoni.MModul.Parent.Parent.StartModul;
        }

        /// <summary>
        /// Resolved from the topmost MDI child on each access, and null for any other window type.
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
