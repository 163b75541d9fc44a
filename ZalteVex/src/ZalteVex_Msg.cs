using System.ComponentModel;

namespace ZalteVex
{
    #region
    /// <summary>
    /// 通知渠道
    /// </summary>
    public enum EMsgChannelType
    {
        /// <summary>
        /// 短信
        /// </summary>
        [Description("短信")]
        SMS = 0x0001,
        /// <summary>
        /// 邮件
        /// </summary>
        [Description("邮件")]
        Mail = 0x0002,
        /// <summary>
        /// 微信
        /// </summary>
        [Description("微信")]
        WeChat = 0x0003
    }

    /// <summary>
    /// 消息ID    
    /// </summary>
    public enum EMsgID
    {
        #region 异常信息编号
        /// <summary>
        /// 失败作业
        /// </summary>
        [Description("失败作业")]
        M_UMSG_MSGID_Excp_JobFailed = 101,
        /// <summary>
        /// fdc在运行中异常退出
        /// </summary>
        [Description("FDC异常退出")]
        M_UMSG_MSGID_Excp_FdcQuit = 102,

        /// <summary>
        /// 数据设计错误，在fdc中用于运行中异常退出的消息
        /// </summary>
        [Description("数据设计错误 在fdc中运行异常退出的消息")]
        M_UMSG_MSGID_Excp_TCCDateErr = 103,

        /// <summary>
        /// 网络异常（连续1分钟）
        /// </summary>
        [Description("网络异常（连续1分钟）")]
        M_UMSG_MSGID_Excp_NETERR = 104,
        /// <summary>
        /// SVR服务异常
        /// </summary>
        [Description("服务异常")]
        M_UMSG_MSGID_Excp_SVRERR = 105,

        /// <summary>
        /// CTL能力节点异常      
        /// </summary>
        [Description("CTL节点异常")]
        M_UMSG_MSGID_Excp_CTLNERR = 106,

        /// <summary>
        /// 代理服务异常
        /// </summary>
        [Description("代理服务兼容异常")]
        M_UMSG_MSGID_Excp_CompForCtln = 107,
        /// <summary>
        /// 高可靠备机异常
        /// </summary>
        [Description("服务高可靠备机异常")]
        M_UMSG_MSGID_Excp_MSNETERR = 108,
        #endregion

        #region 预警信息编号
        /// <summary>
        /// 超时作业，预估运行超时报警
        /// </summary>
        [Description("超时作业，预估运行超时报警")]
        M_UMSG_MSGID_Warnning_JobOutTime = 201,

        /// <summary>
        /// 发送 子流程被多个引用
        /// </summary>
        [Description("子流程被多个引用")]
        M_UMSG_MSGID_Warnning_SubFlowMuxIncl = 202,

        /// <summary>
        ///  发送 流程开始晚 [系统请求流程开始  时间 =  计划开始时间+ 业务延迟时间]
        /// </summary>
        [Description("流程开始晚")]
        M_UMSG_MSGID_Warnning_BeginDalay = 203,

        /// <summary> 
        /// 发送 流程无触发设计预警 同一流程，无 文件依赖，无系统触发器，也无定时计划
        /// </summary>
        [Description("流程无触发设计预警")]
        M_UMSG_MSGID_Warnning_FlowNoTrigePlan = 204,

        /// <summary>
        /// Ctln节点不启动
        /// </summary>
        [Description("ctl节点未启动")]
        M_UMSG_MSGID_Warnning_CTLNNOTSTART = 205,

        /// <summary>
        /// 超时作业，超过系统设置中断异常
        /// </summary>
        [Description("超时作业，超过系统设置中断异常")]
        M_UMSG_MSGID_Warnning_JobSysOutTime = 206,

        /// <summary>
        /// 警告作业
        /// </summary>
        [Description("警告通过，警告状态作业报警")]
        M_UMSG_MSGID_Warnning_JobWarnning = 207,

        /// <summary>
        /// 业务延时警告
        /// </summary>
        [Description("业务延迟警告")]
        M_UMSG_MSGID_Warnning_BussDelay = 210,

				/// <summary>
				/// 漏跑作业警告
				/// </summary>
				[Description("作业漏跑警告")]
				M_UMSG_MSGID_Warnning_JobMissing = 211,

        #endregion

        #region 预警
        /// <summary>
        /// 主机硬盘预警
        /// </summary>
        [Description("硬盘超90%")]
        M_UMSG_MSGID_Alert_Disk = 301,

        /// <summary>
        /// 主机CPU预警
        /// </summary>
        [Description("CPU超98%预警")]
        M_UMSG_MSGID_Alert_Cpu = 302,

        /// <summary>
        /// 主机内存预警
        /// </summary>
        [Description("内存超90%预警")]
        M_UMSG_MSGID_Alert_Mem = 303,
        #endregion

        #region 提醒
        /// <summary>
        /// 无依赖子流程被引用
        /// </summary>
        [Description("子流程无引用")]
        M_UMSG_MSGID_Remind_SubFlowNoIncl = 401,

        /// <summary>
        /// 流程信息发发生变化，未编译
        /// </summary>
        [Description("流程设计变化，未编译")]
        M_UMSG_MSGID_Remind_FlowInfoChanged = 402,

        /// <summary>
        /// 编译服务启动流程，但未有任何监控服务加载
        /// </summary>
        [Description("流程编译，但未加载")]
        M_UMSG_MSGID_Remind_FlowCompiled = 403,

        /// <summary>
        /// FDC工作文件流程改变通知
        /// </summary>
        [Description("监控工作区流程资源信息改变通知")]
        M_UMSG_MSGID_Remind_WorkDataChanged = 409,

        /// <summary>
        /// 主流程未初始化提示
        /// </summary>
        [Description("主流程，定时器未激活提醒")]
        M_UMSG_MSGID_Remind_TCCNoStart = 410,

        /// <summary>
        /// 主流、入口退出用户自定义消息
        /// </summary>
        [Description("入口流程开始")]
        M_UMSG_MSGID_Remind_MainBussStart = 430,
        [Description("入口流程结束")]
        M_UMSG_MSGID_Remind_MainBussEnd = 431,
        [Description("自定义消息")]
        M_UMSG_MSGID_Remind_SelfMsg = 432,


				[Description("未注册，流程或定时器自动退出提醒")]
				M_UMSG_MSGID_Remind_TccAutoQuitForNoRegist = 433,
        /// <summary>
        /// 多用户应用功能提醒
        /// 1. 作业用户应用功能
        /// 2. 监控管理用户应用功能
        /// 3. 调度设计用户应用功能
        /// 4. 流程查询用户应用功能
        /// </summary>
        [Description("多用户应用功能提醒消息")]
        M_UMSG_MSGID_Remind_TaskUserDefine = 451,

        /// <summary>
        /// 短信邮件功能应用提醒
        /// </summary>
        [Description("短信邮件功能应用提醒消息")]
        M_UMSG_MSGID_Remind_SmsFuncApp = 452,

        /// <summary>
        /// Monitor客户端高级功能体验
        /// </summary>
        [Description("Monitor客户端高级功能体验消息")]
        M_UMSG_MSGID_Remind_UseAdvance = 453,

        /// <summary>
        /// 作业日志乱码解决方案
        /// </summary>
        [Description("作业日志乱码解决方案")]
        M_UMSG_MSGID_Remind_JobLogUnicode = 454,

        /// <summary>
        /// 作业容错策略设计优化提醒
        /// </summary>
        [Description("作业容错策略设计优化提醒")]
        M_UMSG_MSGID_Remind_DesignMaxNum = 455,

        /// <summary>
        /// 需人工运行作业提醒
        /// </summary>
        [Description("需人工运行作业提醒")]
        M_UMSG_MSGID_Remind_ManRunJob = 456,      

				/// <summary>
				/// 日报
				/// </summary>
				[Description("日报通知")]
				M_UMSG_MSGID_Remind_DayReport = 470,
				/// <summary>
				/// 许可证
				/// </summary>
				[Description("")]
				M_UMSG_MSGID_Remind_Licence = 480,
				/// <summary>
				/// MA服务提醒
				/// </summary>
				[Description("MA服务到期提醒")]
				M_UMSG_MSGID_Remind_MARemind = 481,
        /// <summary>
        /// 主备交换提醒
        /// </summary>
        [Description("主备自动接管提醒")]
				M_UMSG_MSGID_Remind_MSAutoChang = 482

			#endregion
	}

	/// <summary>
	/// 消息种类    
	/// </summary>
	public enum EMsgLevel
	{
		/// <summary>
		/// 基础层
		/// </summary>
		[Description("普通")]
		Base = 0x02,

		/// <summary>
		/// 高级层
		/// </summary>
		[Description("高级")]
		Advanced = 0x01
	}

	/// <summary>
	/// 消息范围     
	/// </summary>
	public enum EMsgRange
	{
		/// <summary>
		/// 展示所有
		/// </summary>
		[Description("平台类")]
		ALL = 0x01,

		/// <summary>
		/// TCC相关消息
		/// </summary>
		[Description("调度类")]
		TCC = 0x02
	}

	/// <summary>
	/// 消息类型    
	/// </summary>
	public enum EMsgType
	{
		/// <summary>
		/// minx类型，key过滤或所有一起
		/// </summary>
		[Description("未知消息")]
		Null = 0x00,
		/// <summary>
		/// 异常报警
		/// </summary>
		[Description("异常信息")]
		Excp = 0x01,

		/// <summary>
		/// 警告通知
		/// </summary>
		[Description("警告消息")]
		Warnning = 0x02,
		/// <summary>
		/// 预警消息
		/// </summary>
		[Description("预警消息")]
		Alert = 0x03,

		/// <summary>
		/// 提醒通知
		/// </summary>
		[Description("提醒消息")]
		Remind = 0x04
	}

	#endregion
}
