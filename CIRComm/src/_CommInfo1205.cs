/*
 * Request and reply for transaction 1205. The request names the server, project, flow, group, data
 * environment and business date; the reply carries a code, a message and a list of JobInfo
 * records.
 */
using System;
using System.Collections.Generic;
using FensaNia;

      /// 
       /// 查询FLOWJOB信息
       /// 

namespace CIRComm
{
    public class SendInfo1205
    {
        protected int JYM = 1205; // 交易码
        public string srvname;
        public string appname;  // 工程名
        public string flowname; // 流程名
        public string groupname; // 组名
        public EDataEnvFlag DataEnvFlag; // 数据环境
        public String bussdate; // 业务日期

        public void clear()
        {
        }
    }

    public class RecvInfo1205
    {
        public ERetCode XYM; // 响应码
        public string retmsg; // 响应文本

        /// <summary>
        /// Private and written only by clear.
        /// </summary>
        int count; // 记录条数
        public List<JobInfo> list; // 作业列表

        public void clear()
        {
            count = 0;
            // The list is set to null, not emptied, so it must be reassigned before items are
            // added.
            list = null;
        }
    }

}
