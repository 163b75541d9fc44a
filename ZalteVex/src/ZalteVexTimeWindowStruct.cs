/*
 * Holds one flow row of the business time window: its flow and calling flow, real and expected
 * times, elapsed seconds, the calling flow's times and flags, its business, and per-state job
 * counts. Several getters derive values instead of returning a field: ends fall back to the start
 * plus elapsed seconds, the expected end exists only when the expected duration is positive, and
 * the state enum is parsed from a string. IsDrawRealBar and IsDrawExpectBar gate the tree items
 * and time bars, which read the times through .Value only when both are true.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    public class ZalteVexTimeWindowStruct
    {
        /// <summary>
        /// Flowname and Lastflow are the link keys the tree builder uses: a row whose Lastflow
        /// equals another row's Flowname is placed under that row.
        /// </summary>
        public string Flowname
        {
            get { return flowname; }
            set { flowname = value; }
        }

        public string Lastflow
        {
            get { return lastflow; }
            set { lastflow = value; }
        }

        public string Lastjobname
        { get { return lastjobname; } set { lastjobname = value; } }

        public DateTime? Begintime
        {
            get { return begintime; }
            set { begintime = value; }
        }

        public DateTime? Endtime
        {
            // A stored end wins. Otherwise a started row ends at its start plus Currcusttime
            // seconds, so a flow that began at 10:00 with 900 seconds elapsed reports 10:15. With
            // neither time set, the end is null.
            get
            {
                if (endtime.HasValue)
                {
                    return endtime;
                }
                if (begintime.HasValue)
                {
                    return begintime.Value.AddSeconds(currcusttime);
                }
                return null;
            }
            set { endtime = value; }
        }

        /// <summary>
        /// 组装后续内容，供客户端使用
        /// </summary>
        public DateTime? Lastendtime
        {
            // The calling flow uses the same fallback: the stored end, else its start plus
            // Lastcusttime seconds, else null.
            get
            {
                if (lastendtime != null)
                {
                    return lastendtime;
                }
                if (lastbegintime != null)
                {
                    return lastbegintime.Value.AddSeconds(lastcusttime);
                }
                return null;
            }
            set { lastendtime = value; }
        }

        public int Ygcusttime
        {
            get { return ygcusttime; }
            set { ygcusttime = value; }
        }

        public DateTime? Ygbegintime
        {
            get { return ygbegintime; }
            set { ygbegintime = value; }
        }

        public DateTime? Ygendtime
        {
            // The expected end exists only when Ygcusttime is positive, which keeps the later
            // progress divisions off zero. In that case Ygbegintime must be set, because .Value is
            // read without a check. Example: a start of 08:00 with 7200 seconds gives 10:00.
            get
            {
                if (ygcusttime > 0)
                {

                    return ygbegintime.Value.AddSeconds(ygcusttime);
                }
                return null;
            }
        }

        public BBussFlowState EBussState
        {
            // Bussflowstate must hold an integer string. int.Parse throws on null or on
            // non-integer text, and the parsed number is cast to the enum as is.
            get { return (BBussFlowState)int.Parse(bussflowstate); }
        }

        public string Bussflowstate
        {
            get { return bussflowstate; }
            set { bussflowstate = value; }
        }

        public ECtlBool Haserr
        {
            get { return haserr; }
            set { haserr = value; }
        }

        public ECtlBool Hasquit
        {
            get { return hasquit; }
            set { hasquit = value; }
        }

        public ECtlBool Haspause
        {
            get { return haspause; }
            set { haspause = value; }
        }

        public DateTime? Lastbegintime
        {
            get { return lastbegintime; }
            set { lastbegintime = value; }
        }

        public int Lastcusttime
        {
            get { return lastcusttime; }
            set { lastcusttime = value; }
        }

        public ECtlBool Lasthaserr
        {
            get { return lasthaserr; }
            set { lasthaserr = value; }
        }

        public ECtlBool Lasthasquit
        {
            get { return lasthasquit; }
            set { lasthasquit = value; }
        }

        public ECtlBool Lasthaspause
        {
            get { return lasthaspause; }
            set { lasthaspause = value; }
        }

        public string Bussname
        {
            get { return bussname; }
            set { bussname = value; }
        }

        public DateTime? Bussbegintime
        {
            get { return bussbegintime; }
            set { bussbegintime = value; }
        }


        public string Bussdesc
        {
            get { return bussdesc; }
            set { bussdesc = value; }
        }

        public int Currcusttime
        {
            get { return currcusttime; }
            set { currcusttime = value; }
        }

        public int Count_norun
        {
            get { return count_norun; }
            set { count_norun = value; }
        }

        public int Count_running
        {
            get { return count_running; }
            set { count_running = value; }
        }

        public int Count_error
        {
            get { return count_error; }
            set { count_error = value; }
        }

        public int Count_failed
        {
            get { return count_failed; }
            set { count_failed = value; }
        }

        public int Count_success
        {
            get { return count_success; }
            set { count_success = value; }
        }

        public int Count_foceok
        {
            get { return count_foceok; }
            set { count_foceok = value; }
        }

        public int Count_disable
        {
            get { return count_disable; }
            set { count_disable = value; }
        }

        public int Count_warning
        {
            get { return count_warning; }
            set { count_warning = value; }
        }

        public int Count_outperiod
        {
            get { return count_outperiod; }
            set { count_outperiod = value; }
        }

        public int Count_other
        {
            // Count_other is not stored: it is the sum of Count_foceok, Count_disable and
            // Count_outperiod, so 2, 1 and 0 give 3.
            get
            {
                return
                    count_foceok +
                    count_disable +
                    count_outperiod;
            }
        }

        /// <summary>
        /// 是否画实际条
        /// </summary>
        public bool IsDrawRealBar
        {
            // Compares through the Endtime getter, so a row with a start and positive elapsed
            // seconds draws a real bar even without a stored end. Zero elapsed seconds makes the
            // start equal the end, and no bar is drawn.
            get { return Begintime != null && Endtime != null && Begintime < Endtime; }
        }

        /// <summary>
        /// 是否画预估条
        /// </summary>
        public bool IsDrawExpectBar
        {
            // Checking Ygbegintime first stops the Ygendtime getter from reading .Value on a null
            // start. The result is true exactly when an expected start is set and Ygcusttime is
            // above zero, since the derived end is then always later.
            get { return Ygbegintime != null && Ygendtime != null && Ygbegintime < Ygendtime; }
        }

        /// <summary>
        /// The times are nullable, so an unset time stays null instead of taking DateTime.MinValue;
        /// the integer fields default to zero.
        /// </summary>
        private string flowname;
        private string lastflow;
        private string lastjobname;
        private DateTime? begintime;
        private DateTime? endtime;
        private int ygcusttime;
        private DateTime? ygbegintime;

        // 界面彙总数据获取字段
        private string bussflowstate;

        /// <summary>
        /// 资源是否异常
        /// </summary>
        private ECtlBool haserr;

        /// <summary>
        /// 资源是否是停止状态
        /// </summary>
        private ECtlBool hasquit;

        /// <summary>
        /// 资源是否是暂停状态
        /// </summary>
        private ECtlBool haspause;

        /// <summary>
        /// 上级Tcc的开始时间
        /// </summary>
        private DateTime? lastbegintime;

        /// <summary>
        /// 上级Tcc的结束时间
        /// </summary>
        private DateTime? lastendtime;

        /// <summary>
        /// 上级Tcc的耗时
        /// </summary>
        private int lastcusttime;

        /// <summary>
        /// 上级资源是否异常
        /// </summary>
        private ECtlBool lasthaserr;

        /// <summary>
        /// 上级资源是否是停止状态
        /// </summary>
        private ECtlBool lasthasquit;

        /// <summary>
        /// 上级资源是否是暂停状态
        /// </summary>
        private ECtlBool lasthaspause;

        /// <summary>
        /// 业务名
        /// </summary>
        private string bussname;

        /// <summary>
        /// 业务开始时间
        /// </summary>
        private DateTime? bussbegintime;

        /// <summary>
        /// 业务描述
        /// </summary>
        private string bussdesc;

        /// <summary>
        /// 已耗时间
        /// </summary>
        private int currcusttime;

        /// <summary>
        /// 流程见工作JOB详细统计
        /// </summary>
        private int count_norun;
        /// <summary>
        /// The per-state counts start at zero and are independent of each other; no getter checks
        /// that they add up to any total.
        /// </summary>
        private int count_running;
        private int count_error;
        private int count_failed;
        private int count_success;
        private int count_foceok;
        private int count_disable;
        private int count_warning;
        private int count_outperiod;

    }
}
