/*
 * Turns a list of job history records into rows for a ranking grid, ordered from highest to lowest
 * CostTime. Each row gets a rank starting at 1 and a Progress value giving its cost as a
 * percentage of the largest cost. A null or empty input leaves an empty List and a MaxCostTime of
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    public class TopCostGridViewModel
    {
        public double MaxCostTime
        {
            get;
            private set;
        }

        public List<TopCostGridModel> List
        {
            get;
            private set;
        }

        public TopCostGridViewModel(List<CDataJobHistory> list)
        {
            List = new List<TopCostGridModel>();
            MaxCostTime = 0;

            if((list == null) || (list.Count == 0))
            {
                return;
            }

            // Found before the loop so each row's percentage can use it. For example, with a
            // largest cost of 200, a job costing 50 gets a Progress of 25.
            MaxCostTime = list.Max(c=>c.CostTime);
            int count = 1;
            // OrderByDescending is a stable sort, so jobs with equal cost keep their input order
            // and get consecutive ranks.
            foreach(CDataJobHistory item in list.OrderByDescending(c=>c.CostTime))
            {
                TopCostGridModel model = new TopCostGridModel
                {
                    TccName = item.TccName,
                    JobName = item.JobName,
                    RunAgent = item.RunAgent,
                    BeginTime = item.BeginTime,
                    EndTime = item.EndTime,
                    CostTime = item.CostTime,
                    Progress = ((double)item.CostTime / MaxCostTime) * 100,
                    RN = count++
                };

                List.Add(model);
            }
        }
    }
}
