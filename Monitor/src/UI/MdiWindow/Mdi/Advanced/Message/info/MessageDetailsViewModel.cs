/*
 * Builds the display data for one message details view from a CDataMessageInfo: which index labels
 * apply, an optional help document code and title, and a list of captioned commands shown as
 * links. The constructor stores the message and, when it is not null, calls Adapter. Adapter
 * switches on Info.Msgid and assigns only the values that kind of message uses. Each setter for an
 * index name, the help values and Links also sets its IsShow flag to true, so a view can test the
 * flag instead of checking for empty text. The class raises no change notifications, so all its
 * values are settled inside the constructor.
 */
using CIRComm;
using ZalteVex;
using ZalteVex.Advanced;
using Monitor.Control;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FensaNia;
using CIRUI;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message.info
{
    public class MessageDetailsViewModel
    {
        /// <summary>
        /// Assigned once in the constructor and may be null; Adapter runs only when it is not null.
        /// </summary>
        public CDataMessageInfo Info { get;private set; }
        public CIRObject ObjectType { get; set; }

        /// <summary>
        /// Backing list for Links. The constructor creates it before Adapter adds to it, and its
        /// order is the order of the Add calls.
        /// </summary>
        private List<KeyValuePair<string, CommandBase>> mLinks;
        /// <summary>
        /// These fields start as empty strings rather than null, so a message kind that never sets
        /// a name or help value still gives readers "".
        /// </summary>
        private string mHelpNo=string.Empty;
        private string mHelpTitle=string.Empty;
        private string mIndex1Name=string.Empty;
        private string mIndex2Name=string.Empty;
        private string mIndex3Name=string.Empty;

        /// <summary>
        /// 相关的帮助文档的编号
        /// </summary>
        public string HelpCode
        {
            get
            {
                return mHelpNo;
            }
            // Any assignment, even an empty string, sets IsShowHelp; after the constructor nothing
            // in this class sets it back to false.
            private set
            {
                // HelpCode and HelpTitle share IsShowHelp, so assigning either one turns it on.
                // Every case in Adapter assigns both together.
                IsShowHelp = true;
                mHelpNo = value;
            }
        }
        /// <summary>
        /// 相关的帮助文档的标题
        /// </summary>
        public string HelpTitle
        {
            get
            {
                return mHelpTitle;
            }
            private set
            {
                IsShowHelp = true;
                mHelpTitle = value;
            }
        }
        /// <summary>
        /// 主索引的名称
        /// </summary>
        public string Index1Name
        {
            get
            {
                return mIndex1Name;
            }
            // Assigning this sets IsShowIndex1. The Index2 and Index3 setters follow the same
            // pattern, each with its own flag, independent of the others.
            private set
            {
                IsShowIndex1 = true;
                mIndex1Name = value;
            }
        }
        /// <summary>
        /// 二级索引的名称
        /// </summary>
        public string Index2Name
        {
            get
            {
                return mIndex2Name;
            }
            private set
            {
                IsShowIndex2 = true;
                mIndex2Name = value;
            }
        }
        /// <summary>
        /// 索引三的名称
        /// </summary>
        public string Index3Name
        {
            get
            {
                return mIndex3Name;
            }
            private set
            {
                IsShowIndex3 = true;
                mIndex3Name = value;
            }
        }

        /// <summary>
        /// These flags start false and become true only through the matching setters above.
        /// </summary>
        public bool IsShowLinks { get; private set; }
        public bool IsShowHelp { get; private set; }
        public bool IsShowIndex1 { get; private set; }
        public bool IsShowIndex2 { get; private set; }
        public bool IsShowIndex3 { get; private set; }
        public List<KeyValuePair<string, CommandBase>> Links
        {
            get
            {
                return mLinks;
            }
            private set
            {
                // Only replacing the whole list sets the flag; adding items with Links.Add does
                // not touch it.
                IsShowLinks = true;
                mLinks = value;
            }
        }

        /// <summary>
        /// 带参数的构造函数
        /// </summary>
        /// <param name="msginfo">消息对象</param>
        public MessageDetailsViewModel(CDataMessageInfo msginfo)
        {
            // A null message is accepted: Adapter is skipped, the names and help values stay
            // empty, and Links stays an empty list.
            Info = msginfo;
            IsShowLinks = false;
            IsShowHelp = false;
            // This must come before Adapter, because every case that offers a link calls Links.Add
            // on this list.
            this.Links = new List<KeyValuePair<string, CommandBase>>();
            //检测
            if (Info !=null)
            {
                //处理快捷方式
                Adapter();
            }
        }

        /// <summary>
        /// 基于不同的消息对象，提供不同的连接功能。
        /// </summary>
        private void Adapter()
        {
            //根据EMsgID定义来构建内容
            switch (Info.Msgid)
            {
                // 流程监控相关的的消息Json
                case EMsgID.M_UMSG_MSGID_Warnning_JobOutTime:////开始执行后超时警告
                    // Job-level messages set both the container and the job index labels, and pair
                    // the flow-graph command with the job-log command. The same pattern recurs in
                    // the later job warnings.
                    Index1Name = "容器名称";
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看该作业近期调度日志", Commands.CMDShowJobLog));
                    break;
                case EMsgID.M_UMSG_MSGID_Excp_FdcQuit:////后台取消运行
                    // Flow-level failures name only the container and offer the flow graph plus
                    // the dispatching log, so IsShowIndex2 stays false.
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看调度日志", Commands.CMDShowDispatchingLog));
                    break;
                case EMsgID.M_UMSG_MSGID_Excp_JobFailed: ////执行失败
                    // JobFailed gives exactly the same labels and links as FdcQuit.
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看调度日志", Commands.CMDShowDispatchingLog));
                    break;

               // 系统节点管理的消息Json
                case EMsgID.M_UMSG_MSGID_Excp_CTLNERR:///代理节点断线
                    // Agent-node events use Index1 for the agent name and offer only the network
                    // topology command. The four node cases that follow give the same result.
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_MSAutoChang:///代理节点上线
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Excp_MSNETERR:///代理节点可用
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Warnning_CTLNNOTSTART:///代理节点不可用
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    break;
                   // 资源预警消息
                case EMsgID.M_UMSG_MSGID_Alert_Disk:///磁盘剩余空间预警
                    // The disk, CPU and memory alerts share one help entry. HelpCode is the
                    // integer value of MESSAGE_SUBSCRIBE written as text, so a member value of 7
                    // becomes "7". HelpTitle is a fixed question prefix followed by that member's
                    // description.
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    HelpTitle = "怎么设置磁盘、CPU、内存的预警阀值，以及" + CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.MESSAGE_SUBSCRIBE).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Alert_Cpu:///CPU占用空间预警
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    HelpTitle = "怎么设置磁盘、CPU、内存的预警阀值，以及" + CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.MESSAGE_SUBSCRIBE).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Alert_Mem:///内存占用空间预警
                    Index1Name = "代理名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    HelpTitle = "怎么设置磁盘、CPU、内存的预警阀值，以及" + CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.MESSAGE_SUBSCRIBE).ToString();
                    break;

                   //监控处理的跳转
                case EMsgID.M_UMSG_MSGID_Warnning_FlowNoTrigePlan:///由于该作业未设置计划时间，系统将无法为此作业加载依赖
                    // From here on, each message kind takes its help entry from the job-attribute
                    // or message help codes that match it, and the link stays the flow graph.
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    HelpTitle = CIRHelpCode.JobAttr.TIMINGPLAN.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.TIMINGPLAN).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Warnning_JobMissing:///由于监控参数设置的“加载作业进入的天数范围”扩展天数内，该作业没有安排，系统将无法为此作业加载依赖
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    HelpTitle = CIRHelpCode.JobAttr.PERIOD_DATETYPE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.PERIOD_DATETYPE).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_FlowCompiled:///加载时发现该流程已经运行在监控器内，本次动作只提起该实例以供监视。
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    HelpTitle = CIRHelpCode.Message.M_UMSG_MSGID_Remind_FlowCompiled.GetDescription();
                    HelpCode = ((int)CIRHelpCode.Message.M_UMSG_MSGID_Remind_FlowCompiled).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_TCCNoStart:///因占用了流程包未运行成功，导致该流程未能激活
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    // This is the only case that adds the flow-start command; it comes after the
                    // flow-graph link.
                    Links.Add(new KeyValuePair<string, CommandBase>("激活相应流程或定时器", Commands.CMDFlowStart));
                    HelpTitle = CIRHelpCode.Message.M_UMSG_MSGID_Remind_TCCNoStart.GetDescription();
                    HelpCode = ((int)CIRHelpCode.Message.M_UMSG_MSGID_Remind_TCCNoStart).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_MainBussStart:///流程成功启动
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_FlowInfoChanged:///流程已经成功重启
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_MainBussEnd:///流程手工停止监控
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    break;
                case EMsgID.M_UMSG_MSGID_Excp_SVRERR: ///流程继续监控
                    // Here the help values are assigned before the index and the links. Each
                    // setter touches only its own value and flag, so this order does not change
                    // the result.
                    HelpTitle = CIRHelpCode.System.SVRNODE_NOT_CONN.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.SVRNODE_NOT_CONN).ToString();
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看调度日志", Commands.CMDShowDispatchingLog));
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_WorkDataChanged:///流程包再刷新
                    // No index label is set, so IsShowIndex1 stays false and the view gets only
                    // the reload command.
                    Links.Add(new KeyValuePair<string, CommandBase>("立即与后台工作区资源同步", Commands.CMDFlowAllReload));
                    break;

                // License相关消息
                case EMsgID.M_UMSG_MSGID_Remind_Licence:///监控软件License限制
                    // License reminders carry a help entry only, with no index label and no links.
                    HelpTitle = CIRHelpCode.Message.M_UMSG_MSGID_Remind_Licence.GetDescription();
                    HelpCode = ((int)CIRHelpCode.Message.M_UMSG_MSGID_Remind_Licence).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_UseAdvance:///（功能点未开通）监控软件License提醒通知
                    HelpTitle = CIRHelpCode.Message.M_UMSG_MSGID_Remind_UseAdvance.GetDescription();
                    HelpCode = ((int)CIRHelpCode.Message.M_UMSG_MSGID_Remind_UseAdvance).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_MARemind:///（功能点未开通）功能介绍说明
                    HelpTitle = CIRHelpCode.System.LICENSE_NOTIFY.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.LICENSE_NOTIFY).ToString();
                    // Adds the apply-advanced command next to the license help entry.
                    Links.Add(new KeyValuePair<string, CommandBase>("立即开通Monitor高级功能！", Commands.CMDApplyAdvanced));
                    break;

                // 对 [消息提醒] 设置的消息提醒
                case EMsgID.M_UMSG_MSGID_Excp_TCCDateErr:///从前端系统获取的作业有不合理的调度信息，可能导致未知错误。
                    Index1Name = "容器名称";
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看该作业近期调度日志", Commands.CMDShowJobLog));
                    // Same labels and links as the job timeout case, plus the LEAN job-attribute
                    // help entry.
                    HelpTitle = CIRHelpCode.JobAttr.LEAN.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.LEAN).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Warnning_BeginDalay:///作业开始运行被等待资源提醒
                    Index1Name = "容器名称";
                    // Same labels and links as the case above; only the help entry differs, here
                    // VIRRESOURCE.
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看该作业近期调度日志", Commands.CMDShowJobLog));
                    HelpTitle = CIRHelpCode.JobAttr.VIRRESOURCE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.VIRRESOURCE).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_SelfMsg:///作业运行状态变化提示
                    Index1Name = "容器名称";
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    // Offers an immediate rerun of the job in place of the job-log link.
                    Links.Add(new KeyValuePair<string, CommandBase>("立即运行该作业", Commands.CMDJobReRun));
                    break;

                //无限期超时事件 
                case EMsgID.M_UMSG_MSGID_Warnning_JobSysOutTime:///监控到达无限期超时时间但仍未结束
                    Index1Name = "容器名称";
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看该作业近期调度日志", Commands.CMDShowJobLog));
                    // Uses the same message-subscription help code as the resource alerts, with
                    // its own title prefix. The next case does the same.
                    HelpTitle = "怎么设置平台作业预估运行超时报警，以及" + CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.MESSAGE_SUBSCRIBE).ToString();
                    break;

                //超时批量处理 
                case EMsgID.M_UMSG_MSGID_Warnning_BussDelay:
                    Index1Name = "容器名称";
                    Index2Name = "作业名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    Links.Add(new KeyValuePair<string, CommandBase>("查看该作业近期调度日志", Commands.CMDShowJobLog));
                    HelpTitle = "怎么设置平台作业超时中断的阀值，以及" + CIRHelpCode.System.MESSAGE_SUBSCRIBE.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.MESSAGE_SUBSCRIBE).ToString();
                    break;

                ///连续批量预警处理
                case EMsgID.M_UMSG_MSGID_Warnning_JobWarnning:
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    // This caption is paired with CMDShowDispatchingLog, the command that other
                    // cases label as the dispatching log.
                    Links.Add(new KeyValuePair<string, CommandBase>("查看流程的引用关系", Commands.CMDShowDispatchingLog));
                    // Both batch-limit cases share the MAXNUM_IGNOREERR_ERRDELAY help entry; only
                    // this one adds a second link.
                    HelpTitle = CIRHelpCode.JobAttr.MAXNUM_IGNOREERR_ERRDELAY.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.MAXNUM_IGNOREERR_ERRDELAY).ToString();
                    break;
                case EMsgID.M_UMSG_MSGID_Remind_DesignMaxNum:
                    Index1Name = "容器名称";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看此流程图", Commands.CMDNewGraphMoni));
                    HelpTitle = CIRHelpCode.JobAttr.MAXNUM_IGNOREERR_ERRDELAY.GetDescription();
                    HelpCode = ((int)CIRHelpCode.JobAttr.MAXNUM_IGNOREERR_ERRDELAY).ToString();
                    break;
                //系统系统消息
                case EMsgID.M_UMSG_MSGID_Excp_CompForCtln:///代理磁盘无空间，流程包中断加载
                    Index1Name = "代理名称";
                    // Handled like the agent-node events: the agent label plus the topology
                    // command.
                    Links.Add(new KeyValuePair<string, CommandBase>("查看网络拓扑图", Commands.CMDShowCtlNodeMoni));
                    break;
				
                // 相关报表类的消息
                case EMsgID.M_UMSG_MSGID_Remind_DayReport:///平台调度日报查阅通知
                    // Here Index1 labels a report date, not a container or an agent.
                    Index1Name = "报表日期";
                    Links.Add(new KeyValuePair<string, CommandBase>("查看日报", Commands.CMDShowDayReport));
                    break;

                // 相关的网络错误消息处理
                case EMsgID.M_UMSG_MSGID_Excp_NETERR:///网络连接异常
                    // Same help entry as the SVRERR case, but with no index label and no links.
                    HelpTitle = CIRHelpCode.System.SVRNODE_NOT_CONN.GetDescription();
                    HelpCode = ((int)CIRHelpCode.System.SVRNODE_NOT_CONN).ToString();
                    break;

                // 相关的消息类型
                case EMsgID.M_UMSG_MSGID_Remind_TccAutoQuitForNoRegist:///监控端本次登录过程中，平台License被修改。
                    // Adds only the link to the register view, with no index or help.
                    Links.Add(new KeyValuePair<string, CommandBase>("查看license", Commands.CMDShowRegister));
                    break;
                // Any other message ID leaves the names and help values empty, so their flags stay
                // false.
                default:
                    break;
            }
        }

    }
}
