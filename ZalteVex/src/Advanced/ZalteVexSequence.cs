/*
 * Builds an in-memory tree from a received text buffer: a list of Tcc entries, each with its own
 * batches and a list of jobs that carry their own batches. The constructor splits the buffer into
 * Tcc records. makeTcc splits each record into a header, a batch part and a job part, and the
 * make* helpers parse counted, delimited lists. While parsing, every parsed batch time can widen
 * the shared tw_begin/tw_end window. Once parsing is done, the window is snapped to whole days and
 * calcBatchBlock hands it to each batch's CalcBlock.
 */
using System;
using System.Collections.Generic;
using FensaNia;
namespace ZalteVex.Advanced {
    public class ZalteVexSequence {

        DateTime tw_begin = DateTime.MaxValue;
        DateTime tw_end = DateTime.MinValue;
        List<ZalteVexSequenceTcc> tccList = new List<ZalteVexSequenceTcc>();
        public List<ZalteVexSequenceTcc> TccList {
            get { return tccList; }
        }

        /// <summary>
        /// Expects the buffer to start with a Tcc count before the first '|', followed by Tcc
        /// records split by the separator string used below. Exceptions from int.Parse in the
        /// helpers are not caught here and leave the constructor.
        /// </summary>
        public ZalteVexSequence(string RecvBuff) {
            int tccCount = 0;
            // A count that is missing, non-numeric or not above zero yields an empty TccList, but
            // the window snapping and calcBatchBlock below still run.
            if (int.TryParse(PubBase.base_GetValue(RecvBuff, '|', 1), out tccCount) && tccCount > 0) {
                string strTccs = RecvBuff.Substring(PubBase.base_GetCharPos(RecvBuff, '|', 1) + 1);
                // The count drives the loop, so records beyond it are ignored and empty records
                // are skipped; TccList can end up shorter than tccCount.
                for (int i = 0; i < tccCount; i++) {
                    string strTcc = PubBase.base_GetValue(strTccs, "0B57E56505C1", i + 1);
                    if (!string.IsNullOrEmpty(strTcc)) {
                        ZalteVexSequenceTcc tcc = makeTcc(strTcc);
                        TccList.Add(tcc);
                        
                    }
                }
            }
            
            // Widens the window to whole days. The earliest begin drops to midnight of its own
            // day, and a latest end of 14:30 becomes midnight of the next day; an end at exactly
            // 00:00 still moves a full day later. If no batch gave a parsable time, tw_begin stays
            // at DateTime.MaxValue's date and tw_end becomes one day after DateTime.MinValue, so
            // begin lies after end.
            tw_begin = tw_begin.Date;
            tw_end = tw_end.AddDays(1).Date;
            // Must run last, because the batch helpers keep widening tw_begin and tw_end until
            // every Tcc has been parsed.
            calcBatchBlock();
        }


        /// <summary>
        /// 处理批次块映射
        /// </summary>
        void calcBatchBlock(){
            // Tcc-level batches and the batches of each job all receive the same snapped window
            // pair.
            foreach (ZalteVexSequenceTcc tccItem in TccList) {
                tccItem.TccBatches.ForEach(c => c.CalcBlock(tw_begin, tw_end));
                tccItem.Jobs.ForEach(c => {
                    c.JobBatches.ForEach(d => d.CalcBlock(tw_begin, tw_end));
                 });

            }
        }

        /// <summary>
        /// Splits one Tcc record by its separator into three parts. Part 1 holds name, description,
        /// flow state and sub-flow flag as '|' fields, part 2 the Tcc batches and part 3 the jobs.
        /// An empty part 2 or 3 keeps the empty lists that ZalteVexSequenceTcc starts with.
        /// </summary>
        ZalteVexSequenceTcc makeTcc(string strTcc) {
            ZalteVexSequenceTcc tcc = new ZalteVexSequenceTcc();
            string p1 = PubBase.base_GetValue(strTcc, "0B57E56505C2", 1);
            tcc.TccName = PubBase.base_GetValue(p1, '|', 1);
            tcc.TccDesc = PubBase.base_GetValue(p1, '|', 2);
            // int.Parse throws on a non-numeric field, and the cast accepts any integer, including
            // ones with no named EFlowState member.
            tcc.FlowState = (EFlowState)int.Parse(PubBase.base_GetValue(p1, '|', 3));
            tcc.IssubFlow = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(p1, '|', 4));
            string p2 = PubBase.base_GetValue(strTcc, "0B57E56505C2", 2);
            if (!string.IsNullOrEmpty(p2)) {
                tcc.TccBatches = makeTccBatches(p2);
            }
            
            string p3 = PubBase.base_GetValue(strTcc, "0B57E56505C2", 3);
            if (!string.IsNullOrEmpty(p3)) {
                tcc.Jobs = makeJobs(p3, tcc.TccName);
            }
            return tcc;
        }


        /// <summary>
        /// Reads 'count|batch&amp;batch...', where each batch is 'begin|end|cost'. Besides building
        /// the list it moves the shared tw_begin/tw_end fields, so the window is only complete when
        /// every call happens during construction, before calcBatchBlock.
        /// </summary>
        List<ZalteVexSequenceTccBatch> makeTccBatches(string strTccBatch) {
            DateTime _date=new DateTime();
            List<ZalteVexSequenceTccBatch> batches = new List<ZalteVexSequenceTccBatch>();
            int batchCount = 0;
            if (int.TryParse(PubBase.base_GetValue(strTccBatch, '|', 1), out batchCount) && batchCount > 0) {
                string strBatches = strTccBatch.Substring(PubBase.base_GetCharPos(strTccBatch, '|', 1) + 1);
                for (int i = 0; i < batchCount; i++) {
                    string strBatch = PubBase.base_GetValue(strBatches, '&', i + 1);
                    if (!string.IsNullOrEmpty(strBatch)) {
                        ZalteVexSequenceTccBatch item = new ZalteVexSequenceTccBatch();
                        batches.Add(item);
                        // A time that fails to parse leaves the batch property at its default and
                        // does not touch the window; a parsed one can only pull tw_begin earlier
                        // or push tw_end later.
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(strBatch, '|', 1), out _date)) {
                            item.BeginTime = _date;
                            if (tw_begin > item.BeginTime) {
                                tw_begin = item.BeginTime;
                            }
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(strBatch, '|', 2), out _date)) {
                            item.EndTime = _date;
                            if (tw_end < item.EndTime) {
                                tw_end = item.EndTime;
                            }
                        }
                        // Unlike the times, cost is required: a missing or non-numeric third field
                        // throws.
                        item.CostTime = int.Parse(PubBase.base_GetValue(strBatch, '|', 3));

                    }
                }
            }
            return batches;
        }

        /// <summary>
        /// Reads 'count|job...', with jobs split by their own separator. Each job is 'name|desc|'
        /// followed by its batch list, and every job is stamped with the owning Tcc name.
        /// </summary>
        List<ZalteVexSequenceJob> makeJobs(string strJobs,string tccName) {
            List<ZalteVexSequenceJob> jobs = new List<ZalteVexSequenceJob>();
            int jobCount = 0;
            if (int.TryParse(PubBase.base_GetValue(strJobs, '|', 1), out jobCount) && jobCount > 0) {
                string strJobItems = strJobs.Substring(PubBase.base_GetCharPos(strJobs, '|', 1) + 1);
                for (int i = 0; i < jobCount; i++) {
                    string strJob = PubBase.base_GetValue(strJobItems, "0B57E56505C3", i + 1);
                    if (!string.IsNullOrEmpty(strJob)) {
                        ZalteVexSequenceJob item = new ZalteVexSequenceJob();
                        jobs.Add(item);
                        item.Tccname = tccName;
                        item.JobName = PubBase.base_GetValue(strJob, '|', 1);
                        item.JobDesc = PubBase.base_GetValue(strJob, '|', 2);
                        // Everything after the second '|' is passed on whole, so the job's batch
                        // count and batch fields keep their own '|' delimiters.
                        string jobBatchValue = strJob.Substring(PubBase.base_GetCharPos(strJob, '|', 2) + 1);
                        item.JobBatches = makeJobBatches(jobBatchValue);
                    }
                }
            }
            return jobs;
        }

        /// <summary>
        /// Same layout and window widening as makeTccBatches, plus a required fourth field holding
        /// the run state as an integer.
        /// </summary>
        List<ZalteVexSequenceJobBatch> makeJobBatches(string strJobBatch) {
            DateTime _date = new DateTime();
            List<ZalteVexSequenceJobBatch> batches = new List<ZalteVexSequenceJobBatch>();
            int batchCount = 0;
            if (int.TryParse(PubBase.base_GetValue(strJobBatch, '|', 1), out batchCount) && batchCount > 0) {
                string strBatches = strJobBatch.Substring(PubBase.base_GetCharPos(strJobBatch, '|', 1) + 1);
                for (int i = 0; i < batchCount; i++) {
                    string strBatch = PubBase.base_GetValue(strBatches, '&', i + 1);
                    if (!string.IsNullOrEmpty(strBatch)) {
                        ZalteVexSequenceJobBatch item = new ZalteVexSequenceJobBatch();
                        batches.Add(item);
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(strBatch, '|', 1), out _date)) {
                            item.BeginTime = _date;
                            if (tw_begin > item.BeginTime) {
                                tw_begin = item.BeginTime;
                            }
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(strBatch, '|', 2), out _date)) {
                            item.EndTime = _date;
                            if (tw_end < item.EndTime) {
                                tw_end = item.EndTime;
                            }
                        }
                        item.CostTime = int.Parse(PubBase.base_GetValue(strBatch, '|', 3));
                        item.JobRunState = (EJobRunState)int.Parse(PubBase.base_GetValue(strBatch, '|', 4));
                    }
                }
            }
            return batches;
        }
    }

    /// <summary>
    /// One parsed Tcc record. Its batch and job lists start empty, so calcBatchBlock can iterate
    /// them even when the record had no batch or job part.
    /// </summary>
    public class ZalteVexSequenceTcc {
        string tccName;
        /// <summary>
        /// 名称
        /// </summary>
        public string TccName {
            get { return tccName; }
            set { tccName = value; }
        }
        string tccDesc;
        /// <summary>
        /// 描述
        /// </summary>
        public string TccDesc {
            get { return tccDesc; }
            set { tccDesc = value; }
        }

        EFlowState flowState;
        /// <summary>
        /// 工作流状态
        /// </summary>
        public EFlowState FlowState {
            get { return flowState; }
            set { flowState = value; }
        }

        FensaNia.ECtlBool issubFlow;
        /// <summary>
        /// 是否是子工作流
        /// </summary>
        public FensaNia.ECtlBool IssubFlow {
            get { return issubFlow; }
            set { issubFlow = value; }
        }
        List<ZalteVexSequenceTccBatch> tccBatches = new List<ZalteVexSequenceTccBatch>();
        public List<ZalteVexSequenceTccBatch> TccBatches {
            get { return tccBatches; }
            set { tccBatches = value; }
        }

        List<ZalteVexSequenceJob> jobs = new List<ZalteVexSequenceJob>();
        public List<ZalteVexSequenceJob> Jobs {
            get { return jobs; }
            set { jobs = value; }
        }
    }
}
