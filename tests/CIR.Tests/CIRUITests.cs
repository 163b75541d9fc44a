/*
 * Builds a job tree inside a module's job container and checks the lineage SmartLineage computes
 * from one job. The lineage is the list of jobs after it and before it, each with a depth, where
 * jobs in the branches of one parallel group share a depth.
 */
using System.Linq;
using CIRUI;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Only SmartLineage is reached here: the CIRUI controls, and DragJob through JobDropEventArgs
    // (a System.Windows.IDataObject in its constructor), need WPF, which cannot load under Mono.
    public class CIRUITests
    {
        private static CData_Job Job(string type, string name, EJobNodeAttr attr, EJobRunAttr run)
        {
            var job = new CData_Job { NodeAttr = attr, RunAttr = run, TypeName = type };
            job.Name = name;
            return job;
        }

        private static CTreeListNode<CData_Job> Add(CDataContainer_Job c, CTreeListNode<CData_Job> parent, string type, string name)
        {
            // serial and parallel types become group nodes with the matching run attribute. Any
            // other type becomes a plain job node.
            bool group = type == "serial" || type == "parallel";
            return c.Add(parent, Job(type, name, group ? EJobNodeAttr.jnaGroupNode : EJobNodeAttr.jnaJobNode,
                type == "serial" ? EJobRunAttr.jraSerial : type == "parallel" ? EJobRunAttr.jraParallel : EJobRunAttr.jraJobNode));
        }

        // begin b -> a -> parallel p (serial s1 (x), serial s2 (y)) -> parallel q (u, v) -> z -> end e
        private static CDataContainer_Job Module()
        {
            var c = new CData_Modul(new CDataContainer_Modul(null), "main", "<serial/>").DataContainer_Job;
            // c.Add(null, null) makes the top entry, and the serial group main hangs under it.
            var root = Add(c, c.Add(null, null), "serial", "main");
            Add(c, root, "begin", "b");
            Add(c, root, "sh", "a");
            var p = Add(c, root, "parallel", "p");
            Add(c, Add(c, p, "serial", "s1"), "sh", "x");
            Add(c, Add(c, p, "serial", "s2"), "sh", "y");
            var q = Add(c, root, "parallel", "q");
            Add(c, q, "sh", "u");
            Add(c, q, "sh", "v");
            Add(c, root, "sh", "z");
            Add(c, root, "end", "e");
            return c;
        }

        private static string Lineage(System.Collections.Generic.List<JobLineageModel> jobs)
        {
            // Renders a lineage as name:depth pairs joined by commas, so an empty list gives an
            // empty string.
            return string.Join(",", jobs.Select(j => j.Job.Name + ":" + j.Depth));
        }

        [Fact]
        public void LineageListsJobsAfterAndBeforeWithParallelBranchesSharingADepth()
        {
            var c = Module();

            var fromA = new SmartLineage(c.GetByName("a"));
            // From a, x and y in the two branches of p share depth 1, u and v in q share depth 2,
            // and z is 3. The begin job b and the end job e are not listed, so a has nothing
            // before it.
            Assert.Equal("x:1,y:1,u:2,v:2,z:3", Lineage(fromA.NextJobs));
            Assert.Equal("", Lineage(fromA.PrevJobs));

            var fromZ = new SmartLineage(c.GetByName("z"));
            // Going backwards from z, the later sibling of each parallel group comes first, so v
            // precedes u and y precedes x.
            Assert.Equal("v:1,u:1,y:2,x:2,a:3", Lineage(fromZ.PrevJobs));
            Assert.Equal("", Lineage(fromZ.NextJobs));
        }
    }
}
