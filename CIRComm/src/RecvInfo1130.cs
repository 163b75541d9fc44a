/*
 * Holds the 1130 reply: a code, a message and a list of per-node rows whose fields are all
 * strings. clear() empties the message and the list but leaves XYM as it was.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class RecvInfo1130
    {
        public ERetCode XYM;

        public string retmsg = string.Empty;
        /// <summary>
        /// Created with the object, so clear() and callers can add rows without a null check.
        /// </summary>
        public List<Class1130> data = new List<Class1130>();

        public void clear()
        {
            retmsg = string.Empty;
            data.Clear();
        }
    }
    public class Class1130
    {
        public string tccName;
        public string nodeName;
        public string typeName;
        public string ctlBatch;
        public string runState;
        public string moniState;
        public string runResult;
        public string beginTime;
        public string endTime;
        public string reNum;
        public string lastCostTime;
        public string currCostTime;
        public string avgCostTime;

    }
}
