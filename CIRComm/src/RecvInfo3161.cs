/*
 * Reply for 3161 holding one result per container in Results. clear() empties that list and leaves
 * XYM and retmsg as they were.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;
namespace CIRComm
{
    public class RecvInfo3161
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

        public List<RecvInfo3161Model> Results = new List<RecvInfo3161Model>();
    }

    public class RecvInfo3161Model
    {
        public int retcode { get; set; }
        public ECtlResult result
        {
            get
            {
                // result has no setter and follows retcode: 0 gives Success, and any other value,
                // such as -1 or 5, gives Failed.
                if (retcode != 0)
                    return ECtlResult.Failed;
                else
                    return ECtlResult.Success;
            }
        }
        public string retmsg { get; set; }
        public string tccname { get; set; }
    }
}
