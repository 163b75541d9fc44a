/*
 * Copies a job's upstream and downstream jobs, as computed by SmartLineage, into two observable
 * collections for data binding. Both collections are filled once, in the constructor, and nothing
 * in this class refills them later.
 */
using System.Collections.ObjectModel;
using CIRUI;
using ZalteVex;

namespace Monitor.UI
{
    /// <summary>
    /// 作业血缘查询的VIEW_MODEL
    /// </summary>
    public class JobLineageViewModel
    {

        SmartLineage smartLineage;

        /// <summary>
        /// Holds the lineage's PrevJobs, while ChildrenDG holds its NextJobs.
        /// </summary>
        public ObservableCollection<JobLineageModel> ParentDG
        {
            get;
            set;
        }

        public ObservableCollection<JobLineageModel> ChildrenDG
        {
            get;
            set;
        }

        public JobLineageViewModel(CData_Job job)
        {
            this.smartLineage = new CIRUI.SmartLineage(job);
            ParentDG = new ObservableCollection<JobLineageModel>();
            ChildrenDG = new ObservableCollection<JobLineageModel>();


            // A null or empty lineage list leaves the matching collection empty rather than null,
            // so bindings always find a collection.
            if (smartLineage.PrevJobs != null && smartLineage.PrevJobs.Count > 0)
            {
                smartLineage.PrevJobs.ForEach((c) =>
                {
                    ParentDG.Add(c);
                });
            }
            if (smartLineage.NextJobs != null && smartLineage.NextJobs.Count > 0)
            {
                smartLineage.NextJobs.ForEach((c) =>
                {
                    ChildrenDG.Add(c);
                });
            }

        }
    }
}
