/*
 * Groups one day report: a summary object plus lists of TCC rows, failed jobs and job exceptions.
 * Every part is created up front, so the getters of a new report return no null unless a caller
 * assigns null through a setter.
 */
using System.Collections.Generic;

namespace ZalteVex
{
    public class ZalteVexDayReport
    {
        /// <summary>
        /// 汇总项
        /// </summary>
        private ZalteVexDayReportMain main = new ZalteVexDayReportMain();

        /// <summary>
        /// 业务列表
        /// </summary>
        private List<ZalteVexDayReportTcc> tcclist = new List<ZalteVexDayReportTcc>();

        /// <summary>
        /// job错误列表
        /// </summary>
        private List<ZalteVexDayReportErr> errlist = new List<ZalteVexDayReportErr>();

        /// <summary>
        /// 异常列表
        /// </summary>
        private List<ZalteVexDayReportExp> explist = new List<ZalteVexDayReportExp>();


        public ZalteVexDayReportMain Main
        {
            get { return main; }
            set { main = value; }
        }

        public List<ZalteVexDayReportTcc> Tcclist
        {
            get { return tcclist; }
            set { tcclist = value; }
        }

        public List<ZalteVexDayReportErr> Errlist
        {
            get { return errlist; }
            set { errlist = value; }
        }

        public List<ZalteVexDayReportExp> Explist
        {
            get { return explist; }
            set { explist = value; }
        }

        /// <summary>
        /// Main is replaced with a fresh object, but the three lists are emptied in place. A view
        /// bound to the old Main keeps showing it, while any holder of a list reference sees that
        /// list become empty.
        /// </summary>
        public void Clear()
        {
            main = new ZalteVexDayReportMain();

            tcclist.Clear();

            errlist.Clear();

            explist.Clear();
        }
    }
}
