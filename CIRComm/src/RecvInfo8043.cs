/*
 * Reply for 8043 with a code, a message and typed figures. The two dates are nullable, so "no
 * date" is distinct from a default date. clear() resets nothing.
 */
using System;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo8043
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;
        public int type;
        public System.Nullable<DateTime> begindate;
        public int years;
        public int servnum;
        public int magentnum;
        public int sagentnum;
        public int ysdays;
        public System.Nullable<DateTime> enddate;
        public void clear()
        {
        }
    }
}
