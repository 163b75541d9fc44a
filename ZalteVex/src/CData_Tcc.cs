/*
 * Presents one application's flows of a single kind, flows or timers, as a fresh sorted list on
 * every read.
 */
namespace ZalteVex
{
    using FensaNia;
    using System.Collections.Generic;
    using System.Linq;

    public class CData_TCC
    {
        private CData_App app;
        private ETCCType eFlowType;

        public List<CData_Flow> List
        {
            get 
            {
                if(this.eFlowType == ETCCType.Timer)
                {
                    // Open is called each time, so a closed flow container gets seeded and opened
                    // on first use. Because OrderBy is stable, main flows come before sub-flows
                    // and each group is sorted by name; timers are never sub-flows, so they sort
                    // by name alone.
                    return this.app.DataContainer_Flow.Open().Where(c => c.MFlowType == ETCCType.Timer).OrderBy(t => t.FlowName).OrderByDescending(t => !(t.IsSubFlow)).ToList();
                }
                else
                {
                    return this.app.DataContainer_Flow.Open().Where(c => c.MFlowType == ETCCType.Flow).OrderBy(t => t.FlowName).OrderByDescending(t => !(t.IsSubFlow)).ToList();
                }
            }
        }

        public CData_App App
        {
            get { return this.app; }
        }

        public ETCCType EFlowType
        {
            get { return this.eFlowType; }
        }

        public CData_TCC(ETCCType eFlowType, CData_App app)
        {
            this.eFlowType = eFlowType;
            this.app = app;
        }
    }
}
