/*
 * Command that steps a graph monitoring view to the next job in a failed or error state within the
 * same app and flow. It wraps around at the end of the list, then selects that job and shows its
 * module.
 */
using System.Collections.Generic;
using CIRUI;
using System.Threading;
using Monitor.UI;
using ZalteVex;

namespace Monitor
{
    public class RelationAndTreeToErroItemCommand : CommandBase
    {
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

                    // Only real job nodes count, so include nodes and other node kinds are
                    // skipped. The list keeps the order that GetAllCData_Job returns.
                    List<CData_Job> alljobs = Global.ZalteVex.GetAllCData_Job().FindAll(c =>
                        (c.RunState == EJobRunState.jrsFAILED || c.RunState == EJobRunState.jrsERR || c.RunState == EJobRunState.jrsBRKERR) &&
                     c.FlowName == mFlow.FlowName && c.AppName == mFlow.AppName && c.TypeName != "include" && c.NodeAttr == EJobNodeAttr.jnaJobNode);
                    if (alljobs.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        // If the current job is not in the list, FindIndex gives -1, so index + 1
                        // picks the first entry. With three matches and the current job at index
                        // 2, the last, the step wraps to index 0.
                        int index = alljobs.FindIndex(c => c == mCurrJob);
                        if (index == alljobs.Count - 1)
                        {
                            mCurrJob = alljobs[0];
                        }
                        else
                        {
                            mCurrJob = alljobs[index + 1];
                        }

                        // The job is selected in its container and the view is switched to the
                        // job's owning module before ToSelectItem runs.
                        mCurrJob.Parent.SelectedJob = mCurrJob;
                        graphMoni.MModul = mCurrJob.Parent.Parent;
                        graphMoni.ToSelectItem();
                    }
                }
            }
        }

    }
}
