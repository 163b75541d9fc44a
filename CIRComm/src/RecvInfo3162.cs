/*
 * Reply for 3162 with one result per container; clear() empties Results only.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;
namespace CIRComm
{
    public class RecvInfo3162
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
            Results.Clear();
        }

        public List<RecvInfo3162Model> Results = new List<RecvInfo3162Model>();
    }
    public class RecvInfo3162Model
    {
        public int retcode { get; set; }
        /// <summary>
        /// Unlike the 3161 and 3169 models, result here is a settable property with no link to
        /// retcode, so the two can disagree unless both are set.
        /// </summary>
        public ECtlResult result { get; set; }
        public string retmsg { get; set; }

        public string tccname { get; set; }
    }
}
