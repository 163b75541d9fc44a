/*
 * Reply for 3230: a code, a message and a list of per-job results, each with a container name, job
 * name, return code and message. clear() empties whichever list is currently held and leaves XYM
 * and retmsg.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo3230
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;

        public void clear()
        {
            List.Clear();
        }
        private List<RecvInfo3230.Result> list = new List<RecvInfo3230.Result>();

        public List<RecvInfo3230.Result> List
        {
            get { return list; }
            // The setter swaps in another list, so a later clear() empties the new one; assigning
            // null makes clear() throw a NullReferenceException.
            set { list = value; }
        }
        /// <summary>
        /// Per-job entry whose Retmsg is separate from the reply's own retmsg.
        /// </summary>
        public class Result
        {
            private string tccname;
            private string jobname;
            private int retcode;
            private string retmsg;

            public string Tccname
            {
                get { return tccname; }
                set { tccname = value; }
            }

            public string Jobname
            {
                get { return jobname; }
                set { jobname = value; }
            }

            public string Retmsg
            {
                get { return retmsg; }
                set { retmsg = value; }
            }
            public int Retcode
            {
                get { return retcode; }
                set { retcode = value; }
            }
        }
    }
}
