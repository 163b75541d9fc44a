/*
 * Request for 3310 carrying a flow id and a job name; clear() resets neither field.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo3310
    {
        protected int JYM = 3310;
        /// <summary>
        /// 作业流编号
        /// </summary>
        public int flowid;
        /// <summary>
        /// 作业名称
        /// </summary>
        public string jobname;
        public void clear()
        {


        }
    }

}
