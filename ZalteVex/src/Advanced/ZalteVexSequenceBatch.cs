using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZalteVex.Advanced
{
    /// <summary>
    /// 批次运行信息
    /// </summary>
    public class ZalteVexSequenceTccBatch
    {
        private DateTime beginTime;

        public DateTime BeginTime
        {
            get { return beginTime; }
            set { beginTime = value; }
        }
        private DateTime endTime;

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        private int costTime;

        public int CostTime
        {
            get { return costTime; }
            set { costTime = value; }
        }

        /// <summary>
        /// 作业运行是的连续色块颜色
        /// </summary>
        public Brush BlockColor { get; private set; }

        /// <summary>
        /// 色块左边空隙长度
        /// </summary>
        public GridLength LeftPad { get; private set; }

        /// <summary>
        /// 作业运行是的连续色块长度
        /// </summary>
        public GridLength BlockWidth { get; private set; }

        /// <summary>
        /// 色块右边空隙长度
        /// </summary>
        public GridLength RightPad { get; private set; }

        public string ToolTip
        {
            get
            {
                return string.Format("运行时段:{0:HH:mm:ss}~{1:HH:mm:ss}", this.BeginTime, this.EndTime);
            }
        }
        /// <summary>
        /// Lays out a run as three star-sized columns (gap, block, gap) within the time window;
        /// because the star weights are seconds, the block's share of the row equals its share of
        /// the window. Example: window 08:00–10:00, run 08:30–09:00 gives weights 1800, 1800, 3600,
        /// so the block fills a quarter of the row.
        /// </summary>
        internal void CalcBlock(DateTime tw_begin, DateTime tw_end)
        {
            // A run that starts before the window begins would give a negative weight here, and
            // GridLength rejects negative values, so the weight is floored at zero.
            double pad_left = Math.Max(0, (beginTime - tw_begin).TotalSeconds);
            this.LeftPad = new GridLength(pad_left, GridUnitType.Star);

            // A run that ends after the window also makes this negative, so the end time must not
            // pass the window end.
            double pad_right = (tw_end - endTime).TotalSeconds;
            this.RightPad = new GridLength(pad_right, GridUnitType.Star);

            // A zero-length run gives a zero-width block that does not show; an end before the
            // begin (a run not ended yet has no end time) is floored at zero.
            double block = Math.Max(0, (endTime - beginTime).TotalSeconds);
            this.BlockWidth = new GridLength(block, GridUnitType.Star);
            return;
        }

        public ZalteVexSequenceTccBatch()
        {
            // Batch blocks always use a single fixed colour; job blocks take theirs from the run
            // state.
            this.BlockColor = (Brush)new BrushConverter().ConvertFromString("#609C7B");
        }
    }

    public class ZalteVexSequenceJob
    {
        /// <summary>
        /// 所属流程
        /// </summary>
        private string tccname;
        public string JobName
        {
            get { return this.jobName; }
            set { this.jobName = value; }
        }
        public string JobDesc
        {
            get { return this.jobDesc; }
            set { this.jobDesc = value; }
        }
        private string jobName;
        private string jobDesc;
        private List<ZalteVexSequenceJobBatch> jobBatches;
        public List<ZalteVexSequenceJobBatch> JobBatches
        {
            get { return this.jobBatches; }
            set { this.jobBatches = value; }
        }

        /// <summary>
        /// 所属流程
        /// </summary>
        public string Tccname
        {
            get { return tccname; }
            set { tccname = value; }
        }
    }

    public class ZalteVexSequenceJobBatch
    {
        private DateTime beginTime;
        public DateTime BeginTime
        {
            get { return this.beginTime; }
            set { this.beginTime = value; }
        }
        private DateTime endTime;
        public DateTime EndTime
        {
            get { return this.endTime; }
            set { this.endTime = value; }
        }

        public string ToolTip
        {
            get
            {
                return string.Format("运行时段:{0:HH:mm:ss}~{1:HH:mm:ss}", this.BeginTime, this.EndTime);
            }
        }

        private int costTime;
        public int CostTime
        {
            get { return costTime; }
            set { costTime = value; }
        }
        private EJobRunState jobRunState;
        public EJobRunState JobRunState
        {
            get { return this.jobRunState; }
            set
            {
                this.jobRunState = value;
                // The colour is set only here, so BlockColor stays null until JobRunState has been
                // assigned at least once.
                if (jobRunState == EJobRunState.jrsSUCCESS)
                    this.BlockColor = (Brush)new BrushConverter().ConvertFromString("#63CF94");
                else this.BlockColor = (Brush)new BrushConverter().ConvertFromString("#EEA569");

            }
        }
        /// <summary>
        /// 作业运行是的连续色块颜色
        /// </summary>
        public Brush BlockColor { get; private set; }

        /// <summary>
        /// 色块左边空隙长度
        /// </summary>
        public GridLength LeftPad { get; private set; }

        /// <summary>
        /// 作业运行是的连续色块长度
        /// </summary>
        public GridLength BlockWidth { get; private set; }

        /// <summary>
        /// 色块右边空隙长度
        /// </summary>
        public GridLength RightPad { get; private set; }

        /// <summary>
        /// Same layout as the batch block: star weights in seconds, negative weights floored at
        /// zero.
        /// </summary>
        internal void CalcBlock(DateTime tw_begin, DateTime tw_end)
        {
            double pad_left = Math.Max(0, (beginTime - tw_begin).TotalSeconds);
            this.LeftPad = new GridLength(pad_left, GridUnitType.Star);

            double pad_right = (tw_end - endTime).TotalSeconds;
            this.RightPad = new GridLength(pad_right, GridUnitType.Star);

            double block = Math.Max(0, (endTime - beginTime).TotalSeconds);
            this.BlockWidth = new GridLength(block, GridUnitType.Star);
            return;
        }

    }
}
