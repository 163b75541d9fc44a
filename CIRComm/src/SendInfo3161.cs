/*
 * Request for 3161 listing one model per container. Each model has a tccid defaulting to "0",
 * key-value parameters, an isquit flag defaulting to True, a run mode and a rate. The request's
 * clear() empties the list; a model's clear() empties only its parameters.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo3161
    {
        protected int JYM = 3161;

        public List<SendInfo3161Model> List = new List<SendInfo3161Model>();
        public void clear()
        {
            List.Clear();
        }

    }
    public class SendInfo3161Model
    {
        public string tccid = "0";
        /// <summary>
        /// 参数列表
        /// </summary>
        public List<KeyValuePair<string, string>> ParaList = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// 是否强制退出
        /// </summary>
        public ECtlBool isquit = ECtlBool.True;
        /// <summary>
        /// 虚拟资源控制
        /// </summary>
        public EFlowRunMode runmode;
        public float virsualrate;
        public void clear()
        {
            ParaList.Clear();
        }
    }
}
