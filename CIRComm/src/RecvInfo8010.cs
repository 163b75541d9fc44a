/*
 * Reply for 8010: a code, a message and a list of C8010 rows, each describing one node with its
 * address, limits, neighbouring node ids, state and load figures. The constructor creates the list
 * so clear() works on a fresh instance; clear() empties the list and leaves XYM and retmsg.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;
using System.Xml.Serialization;

namespace CIRComm
{
    public class RecvInfo8010
    {
        private List<C8010> infoList;
        public ERetCode XYM;
        public string retmsg;

        /// <summary>
        /// 8010 实体类
        /// </summary>
        public class C8010
        {
            public int id;
            public int svrid;
            public string type;
            public string name;
            public string nodemem;
            public string ip;
            public int port;
            public int runmaxnum;
            public int plugmaxnum;
            public string errdelay;
            public string msgcommlog;
            public string msgscancel;
            public string logsavedays;
            public string vjobflag;
            public string vjobrtime;
            public int lastnode;
            public int nextnode;
            public ECtlNodeState state;
            public int currrunnum;
            public string maxvirresval;
            public string currvirresval;
            public float cpu_user;
            public float diskused;
            public string statedesc;
        }

        /// <summary>
        /// Assigning null here makes a later clear() throw, since clear() calls Clear on this list.
        /// </summary>
        public List<C8010> InfoList { get { return infoList; } set { infoList = value; } }

        public void clear()
        {
            InfoList.Clear();
        }
        public RecvInfo8010()
        {
            infoList = new List<C8010>();
        }
    }
}
