/*
 * Carries one node's status record: its identifiers, address, capacity counts, load figures,
 * routing hints and a state. Counts and address parts are kept as strings, while CPU, memory and
 * disk use are floats. Nothing here parses or validates any of them.
 */
using System;

namespace ZalteVex
{
    public class CDataCtlNodeTopStruct
    {
        private string id;	//cmsid ctlid agentid
        private ECtlNodeType type;
        private string agentid;
        private string ip; 	 //ctl的ip
        private string port; 	//ctl的port
        /// <summary>
        /// Runmaxnum, Currrunnum, Maxvirresval and Currvirresval are strings, so callers must parse
        /// them before any arithmetic. Compared as text, "9" sorts after "10".
        /// </summary>
        private string runmaxnum;	//ctl的灾备级别 ctl最大支持的作业数量
        private string currrunnum;   //ctl当前的作业数量
        private string maxvirresval;//资源最大值
        private string currvirresval;//当前资源值
        private float cupused;	//ctl的cpu
        private float memused;	//ctl的ram
        private float diskused;
        private string lastno;	//选址序号
        private string nextnode;  //下一个活动的节点
        private string desc;		//描述
        /// <summary>
        /// A record built without setting State reads as cnsRun. The other fields start as null or
        /// 0.
        /// </summary>
        private ECtlNodeState state=ECtlNodeState.cnsRun;			//状态
        private string statedesc;			//状态描述描述

        public string Id { get { return id; } set { id = value; } }
        public ECtlNodeType Type { get { return type; } set { type = value; } }
        public string Agentid { get { return agentid; } set { agentid = value; } }
        public string Ip { get { return ip; } set { ip = value; } }
        public string Port { get { return port; } set { port = value; } }
        public string Runmaxnum { get { return runmaxnum; } set { runmaxnum = value; } }
        public string Currrunnum { get { return currrunnum; } set { currrunnum = value; } }
        public string Maxvirresval { get { return maxvirresval; } set { maxvirresval = value; } }
        public string Currvirresval { get { return currvirresval; } set { currvirresval = value; } }
        public float Cupused { get { return cupused; } set { cupused = value; } }
        public float Memused { get { return memused; } set { memused = value; } }
        public float Diskused { get { return diskused; } set { diskused = value; } }
        public string Lastno { get { return lastno; } set { lastno = value; } }
        public string Nextnode { get { return nextnode; } set { nextnode = value; } }
        public string Desc { get { return desc; } set { desc = value; } }
        public ECtlNodeState State { get { return state; } set { state = value; } }
        public string Statedesc { get { return statedesc; } set { statedesc = value; } }
    }
}
