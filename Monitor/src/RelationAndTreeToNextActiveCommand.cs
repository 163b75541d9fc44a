/*
 * Command that cycles a graph monitoring view through the jobs of the same app and flow that are
 * running or in the busy state. It selects the match after the current selection and shows that
 * job's module.
 */
using System.Collections.Generic;
using CIRUI;
using System.Threading;
using Monitor.UI;
using ZalteVex;

namespace Monitor
{
    public class RelationAndTreeToNextActiveCommand : CommandBase
    {
        public RelationAndTreeToNextActiveCommand()
        {
            // Both texts are set, so the status bar shows this loading text during the search and
            // the end text afterwards.
            BeginText = "正在加载...";
            EndText = "就绪";
        }
        public override void RunWithReport(object param)
        {
            WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
            if (child != null)
            {
                MoniWindowBase UC = child.Content as MoniWindowBase;
                if (UC == null)
                {
                    return;
                }

                if (UC.PageType == EMoniWindowsType.MoniGraph)
                {
                    UserControlGraphMoni graphMoni = UC as UserControlGraphMoni;
                    CData_Flow mFlow = graphMoni.MModul.Parent.Parent;
                    CData_Job mCurrJob = graphMoni.MModul.DataContainer_Job.SelectedJob;

                    List<CData_Job> alljobs = Global.ZalteVex.GetAllCData_Job().FindAll(c =>
                        (c.RunState == EJobRunState.jrsSYSBUSS || c.RunState == EJobRunState.jrsRUNNING) &&
                     c.FlowName == mFlow.FlowName && c.AppName == mFlow.AppName && c.TypeName != "include" && c.NodeAttr == EJobNodeAttr.jnaJobNode);
                    if (alljobs.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        // A current job outside the list gives -1 and therefore the first match;
                        // from the last match the step wraps to the first.
                        int index = alljobs.FindIndex(c => c == mCurrJob);
                        if (index == alljobs.Count - 1)
                        {
                            mCurrJob = alljobs[0];
                        }
                        else
                        {
                            mCurrJob = alljobs[index + 1];
                        }

                        // Selecting the job in its container and switching the view to its module
                        // come first, so ToSelectItem acts on the new module and its selection.
                        mCurrJob.Parent.SelectedJob = mCurrJob;
                        graphMoni.MModul = mCurrJob.Parent.Parent;
                        graphMoni.ToSelectItem();
                    }
                }
            }
        }

    }
}
