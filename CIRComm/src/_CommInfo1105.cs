/*
 * Request and reply shapes for transaction 1105, a flow query. The request names the server,
 * project, flow, group, data environment and business date. The reply carries a code, a message
 * and a list of JobInfo records giving each job's project, flow, module, run state and times.
 */
using System;
using System.Collections.Generic;
using FensaNia;

///
/// 查询FLOW信息
/// 

namespace CIRComm
{
    public class SendInfo1105
    {
        /// <summary>
        /// Set at construction and visible only to subclasses; each message class carries its own
        /// code this way.
        /// </summary>
        protected int JYM = 1105; // 交易码
        public int svrid;
        public int appid; // 工程id
        public int flowid; // 流程ID
        public string srvname;
        public string appname; // 工程名
        public string flowname; // 流程名
        public string groupname; // 组名
        public EDataEnvFlag DataEnvFlag; // 数据环境
        public String bussdate; // 业务日期

        /// <summary>
        /// Leaves every field as it was.
        /// </summary>
        public void clear()
        {
        }
    }

    public class JobInfo
    {
        public string srvname; // 服务名
        public string appname; // 所属工程
        public string flowname; // 所属流程名
        public string modulename; // 所属模块名
        public int jobid; // 作业ID
        public string jobname; // 作业名称
        public string lastjobname; // 作业名称
        public string jobattr; // 作业全属性
        public string jobtype; // 作业类型
        public ZalteVex.EJobRunState runstate; // 运行状态
        public int retvalue; // 返回值
        public DateTime inquetime; // 开始排队时间
        public DateTime starttime; // 开始运行时间
        public DateTime endtime; // 运行终止时间
        public TimeSpan lasttc;
        public TimeSpan avgtc;
        public string jobdesc; // 作业描述
    }

    public class RecvInfo1105
    {
        public ERetCode XYM; // 响应码
        public string retmsg; // 响应文本

        /// <summary>
        /// Private and written only by clear, so outside code can neither read nor set it.
        /// </summary>
        int count; // 记录条数
        public List<JobInfo> list; // 信息文件集合

        public void clear()
        {
            count = 0;
            // clear drops the list rather than emptying it, so whatever fills the reply must first
            // assign a new list.
            list = null;
        }

    }

}
