/*
 * Carries a parallel-insert preview request: the source type name, the insert way, and the begin
 * and end jobs, all fixed at construction because the setters are private.
 */
using System;
using ZalteVex;

namespace CIRUI
{
    public class PreviewParallelEventArgs : EventArgs
    {
        public EJobInsertWay JobInsertWay { get; private set; }

        public string SourceTypeName { get; private set; }

        public CData_Job BeginJob { get; private set; }

        public CData_Job EndJob { get; private set; }

        public PreviewParallelEventArgs(string typeName,EJobInsertWay insertWay, CData_Job beginJob, CData_Job endJob)
        {
            SourceTypeName = typeName;
            JobInsertWay = insertWay;
            BeginJob = beginJob;
            EndJob = endJob;
        }
    }
}
