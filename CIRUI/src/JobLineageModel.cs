/*
 * Pairs a job with an integer depth, both set in the constructor and writable afterwards.
 */
using ZalteVex;

namespace CIRUI
{
    public class JobLineageModel
    {
        public CData_Job Job { get; set; }

        public int Depth { get; set; }

        public JobLineageModel(CData_Job job, int depth)
        {
            Job = job;
            Depth = depth;
        }
    }
}
