/*
 * Holds one business row of the day report: business and main flow names, a business count, the
 * job total, a progress value, begin and end times, the total elapsed time and an error count.
 * Every member is a plain get/set pair, so no value is derived from another. Progress, for
 * example, is whatever the caller computed.
 */
using System;

namespace ZalteVex
{
    /// <summary>
    /// 资源
    /// </summary>
    public class ZalteVexDayReportTcc
    {
        /// <summary>
        /// 业务名
        /// </summary>
        private string bussname;
        public string Bussname
        {
            get { return bussname; }
            set { bussname = value; }
        }

        /// <summary>
        /// 主流程名
        /// </summary>
        private string mainflowname;
        public string Mainflowname
        {
            get { return mainflowname; }
            set { mainflowname = value; }
        }

        /// <summary>
        /// 接量业务笔数
        /// </summary>
        private int bccount;
        public int Bccount
        {
            get { return bccount; }
            set { bccount = value; }
        }

        /// <summary>
        /// job总数
        /// </summary>
        private int count_job;
        public int Count_job
        {
            get { return count_job; }
            set { count_job = value; }
        }



        /// <summary>
        /// 完成进度
        /// </summary>
        private float progress;
        /// <summary>
        /// Progress has no range check, so a fraction such as 0.5 and a percentage such as 50 are
        /// both stored as given.
        /// </summary>
        public float Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime begintime;
        /// <summary>
        /// Begintime and Endtime are non-nullable, so an unset time reads DateTime.MinValue.
        /// </summary>
        public DateTime Begintime
        {
            get { return begintime; }
            set { begintime = value; }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime endtime;
        public DateTime Endtime
        {
            get { return endtime; }
            set { endtime = value; }
        }

        /// <summary>
        /// 总耗时
        /// </summary>
        private int allcusttc;
        public int Allcusttc
        {
            get { return allcusttc; }
            set { allcusttc = value; }
        }

        /// <summary>
        /// 出错次数
        /// </summary>
        private int errnum;
        public int Errnum
        {
            get { return errnum; }
            set { errnum = value; }
        }
    }
}
